/*
 * Checks GPS routing over the demo road grid: the path found between two nodes, how it is drawn as
 * a ribbon mesh, what happens when no route exists, and the point-to-segment distance the
 * calculator uses. Each test builds its own scene through Scene.
 */
using System.Linq;
using Game.GPS;
using Game.Traffic;
using UnityEngine;
using Xunit;

// The engine's scene is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GpsTests
{
	private static DemoScene Scene()
	{
		DemoScene scene = new DemoScene();
		scene.AddGps();
		return scene;
	}

	[Fact]
	public void RouteGoesRoundTheMissingRoadAndIsDrawnAsARibbon()
	{
		DemoScene scene = Scene();
		DemoScene.Frames(1);

		Vector3[] route = scene.GpsLine.PathArray;
		// The direct road between the ends is missing, so the path detours over (17,-8), (17,12)
		// and (-3,12), and its first and last points each appear twice. Vector3 equality here is
		// the stub's, within 1e-5.
		Assert.Equal(new[] { new Vector3(37, 0, -8), new Vector3(37, 0, -8), new Vector3(17, 0, -8), new Vector3(17, 0, 12),
			new Vector3(-3, 0, 12), new Vector3(-3, 0, -8), new Vector3(-3, 0, -8) }, route);
		Mesh mesh = scene.Ribbon.GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		// There are two vertices per route point, so seven points give fourteen vertices and the
		// highest triangle index is 13.
		Assert.Equal(2 * route.Length, mesh.triangles.Max() + 1);
		// The end points are skipped; each inner pair must lie at the ribbon's height and one
		// width apart, to three decimals.
		for (int i = 1; i < route.Length - 1; i++)
		{
			Assert.Equal(scene.Ribbon.Y, vertices[2 * i].y);
			Assert.Equal(scene.Ribbon.Y, vertices[2 * i + 1].y);
			Assert.Equal(scene.Ribbon.Width, Vector3.Distance(vertices[2 * i], vertices[2 * i + 1]), 3);
		}
		Assert.True(scene.Ribbon.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void NoRouteGivesANullPathAndHidesTheRibbon()
	{
		DemoScene scene = Scene();
		DemoScene.Frames(1);
		// A target beside the node that has no links leaves no route, so the path is null and the
		// renderer is turned off.
		scene.GpsLine.TargetPos = scene.Unlinked.Point + new Vector3(3, 0, -2);
		DemoScene.Frames(1);

		Assert.Null(scene.GpsLine.PathArray);
		Assert.False(scene.Ribbon.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void TargetInAnEmptyEdgeSectorGetsTheNearestNodeNotOneAcrossTheGrid()
	{
		DemoScene scene = Scene();
		// The nearest node to (75,0,-8) is (37,0,-8), on the same row, and the path must start
		// there.
		scene.GpsLine.TargetPos = new Vector3(75, 0, -8);
		DemoScene.Frames(1);

		Assert.Equal(new Vector3(37, 0, -8), scene.GpsLine.PathArray[0]);
	}

	[Fact]
	public void ANewSceneRoutesOverItsOwnRoadsOnly()
	{
		// The first scene is built, run and then replaced. Shifting the second scene's nodes 40
		// along z must move the path start to (37,0,32), so no node of the first scene is used.
		Scene();
		DemoScene.Frames(1);
		DemoScene scene = Scene();
		foreach (RoadPoint point in TrafficManager.Instance.RoadPoints)
			point.Point += new Vector3(0, 0, 40);
		DemoScene.Frames(1);

		Assert.Equal(new Vector3(37, 0, 32), scene.GpsLine.PathArray[0]);
	}

	[Fact]
	public void AdvancedLogicEndsAtTheNearestPointsOnTheRoad()
	{
		DemoScene scene = Scene();
		// AdvancedLogic adds points on the road itself: the route starts at (37,0,-4), before its
		// first node, and ends on (-3,0,0), given twice.
		scene.Gps.AdvancedLogic = true;
		DemoScene.Frames(1);

		Vector3[] route = scene.GpsLine.PathArray;
		Assert.Equal(new Vector3(37, 0, -4), route[0]);
		Assert.Equal(new Vector3(37, 0, -8), route[1]);
		Assert.Equal(new Vector3(-3, 0, 0), route[route.Length - 2]);
		Assert.Equal(new Vector3(-3, 0, 0), route[route.Length - 1]);
	}

	[Fact]
	public void DistanceToASegmentIsToItsLineWithinAndToTheNearEndBeyond()
	{
		Vector3 a = Vector3.zero, b = new Vector3(10, 0, 0);

		// (5,0,3) lies over the segment, so the distance is its 3 from the line. (13,0,4) is past
		// b, giving sqrt(3*3 + 4*4) = 5 to b, and (-3,0,-4) is before a, giving 5 to a. The last
		// argument is decimal places.
		Assert.Equal(3f, GPSCalculator.DistanceBetweenPointAndSegment(new Vector3(5, 0, 3), a, b), 4);
		Assert.Equal(5f, GPSCalculator.DistanceBetweenPointAndSegment(new Vector3(13, 0, 4), a, b), 4);
		Assert.Equal(5f, GPSCalculator.DistanceBetweenPointAndSegment(new Vector3(-3, 0, -4), a, b), 4);
	}
}
