using UnityEngine;

namespace Game.Traffic
{
	/// <summary>
	/// A node of the road network.
	/// </summary>
	public class RoadPoint
	{
		public Vector3 Point;
		public RoadLink[] RoadLinks = new RoadLink[0];
	}
}
