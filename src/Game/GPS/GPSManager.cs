using System.Collections.Generic;
using Game.Character.CharacterController;
using Game.Traffic;
using UnityEngine;

namespace Game.GPS
{
	/// <summary>
	/// Keeps each GPS line's route from the player to its target and hands it to the line's renderer.
	/// </summary>
	public class GPSManager : MonoBehaviour
	{
		public List<GPSLine> Lines = new List<GPSLine>();

		/// <summary>
		/// Ends the lines at the nearest points on the road, at more cost.
		/// </summary>
		public bool AdvancedLogic;

		private void Start()
		{
			GPSCalculator.Init(TrafficManager.Instance.RoadPoints);
		}

		private void Update()
		{
			Vector3 playerPos = PlayerInteractionsManager.Instance.Player.transform.position;
			foreach(GPSLine line in Lines)
			{
				GPSCalculator.CalculatePath(playerPos, line, AdvancedLogic);
				line.Renderer.SetPositions(line.PathArray);
			}
		}

		public class GPSLine
		{
			public Vector3 TargetPos;
			public Vector3[] PathArray;
			public PathFinderAlgorithm PathFinderForLine = new PathFinderAlgorithm();
			public IGPSRenderer Renderer;
		}
	}
}
