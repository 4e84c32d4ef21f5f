using UnityEngine;

namespace Game.GPS
{
	/// <summary>
	/// Draws a GPS line through the given positions; null hides it.
	/// </summary>
	public interface IGPSRenderer
	{
		void SetPositions(Vector3[] positions);
	}
}
