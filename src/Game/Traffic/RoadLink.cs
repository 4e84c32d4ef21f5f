namespace Game.Traffic
{
	/// <summary>
	/// A road from one node to another.
	/// </summary>
	public class RoadLink
	{
		public RoadPoint Link;
	}
}
