using System.Collections.Generic;
using Game.Traffic;
using UnityEngine;

namespace Game.GPS
{
	/// <summary>
	/// Finds the shortest route by distance over the road links (Dijkstra's search).
	/// </summary>
	public class PathFinderAlgorithm
	{
		/// <summary>
		/// The route's nodes from end to start; null where an end is null or no route joins them.
		/// </summary>
		public List<RoadPoint> GetPath(RoadPoint start, RoadPoint end)
		{
			if(start == null || end == null)
				return null;

			Dictionary<RoadPoint, float> distances = new Dictionary<RoadPoint, float> { { start, 0f } };
			Dictionary<RoadPoint, RoadPoint> previous = new Dictionary<RoadPoint, RoadPoint>();
			List<RoadPoint> open = new List<RoadPoint> { start };

			while(open.Count > 0)
			{
				RoadPoint current = open[0];
				foreach(RoadPoint point in open)
					if(distances[point] < distances[current])
						current = point;

				if(current == end)
					break;

				open.Remove(current);
				foreach(RoadLink roadLink in current.RoadLinks)
				{
					float distance = distances[current] + Vector3.Distance(current.Point, roadLink.Link.Point);
					float known;
					if(distances.TryGetValue(roadLink.Link, out known) && known <= distance)
						continue;

					distances[roadLink.Link] = distance;
					previous[roadLink.Link] = current;
					if(!open.Contains(roadLink.Link))
						open.Add(roadLink.Link);
				}
			}

			if(!distances.ContainsKey(end))
				return null;

			List<RoadPoint> path = new List<RoadPoint> { end };
			while(path[path.Count - 1] != start)
				path.Add(previous[path[path.Count - 1]]);

			return path;
		}

		/// <summary>
		/// GetPath's list runs from end to start.
		/// </summary>
		public bool PathIsInverted()
		{
			return true;
		}
	}
}
