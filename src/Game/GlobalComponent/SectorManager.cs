using UnityEngine;

namespace Game.GlobalComponent
{
	/// <summary>
	/// A square grid of SectorLineCount by SectorLineCount sectors, its corner at the object's
	/// position. Sector index = column (from x) + row (from z) * SectorLineCount.
	/// </summary>
	public class SectorManager : MonoBehaviour
	{
		public static SectorManager Instance;

		public float SectorSize = 100f;
		public int SectorLineCount = 10;

		private void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// The sector that holds the position, the nearest edge sector for one off the grid.
		/// </summary>
		public int GetSector(Vector3 position)
		{
			Vector3 offset = position - transform.position;
			int column = Mathf.Clamp((int)System.Math.Floor(offset.x / SectorSize), 0, SectorLineCount - 1);
			int row = Mathf.Clamp((int)System.Math.Floor(offset.z / SectorSize), 0, SectorLineCount - 1);
			return column + row * SectorLineCount;
		}

		public Vector3 GetSectorCenter(int sector)
		{
			return transform.position + new Vector3((sector % SectorLineCount + 0.5f) * SectorSize, 0f,
				(sector / SectorLineCount + 0.5f) * SectorSize);
		}
	}
}
