using UnityEngine;

namespace Game.Traffic
{
	public class TrafficManager : MonoBehaviour
	{
		/// <summary>
		/// The farthest apart that two linked nodes stand, in metres.
		/// </summary>
		public const float NodesMaxDistance = 50f;

		public static TrafficManager Instance;

		/// <summary>
		/// The scene's road network.
		/// </summary>
		public RoadPoint[] RoadPoints;

		private void Awake()
		{
			Instance = this;
		}
	}
}
