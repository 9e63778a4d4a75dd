/*
 * Checks the route engine's paths and closest-node search, and the reachability of buildings
 * behind obstacles. Graph resets the host, the route engine and the element factory, then hands
 * WAYPOINT and CONNECTION dictionaries to LevelElementFactory as a level file's elements would be,
 * so each test builds its own small graph. Ids joins a path's identifiers with commas for
 * comparison. The obstacle tests load real levels through CharacterTests.StartLevel and destroy an
 * obstacle to open the road behind it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Route = RouteEngine.RouteEngine;

public class RouteTests
{
	/// <summary>
	/// Builds the graph from WAYPOINT and CONNECTION elements, as a level file does.
	/// </summary>
	private static void Graph(string[] waypoints, string[] connections)
	{
		Host.Reset();
		// The route engine and the factory are both reset before any element is created, so
		// waypoints from an earlier test do not remain.
		Route.OnLevelWasLoaded(-1);
		LevelElementFactory.ResetFactory();
		foreach (string waypoint in waypoints)
		{
			// Each waypoint string is "id x y", split on spaces: "M 3 3" gives id M at 3,3.
			string[] w = waypoint.Split(' ');
			Dictionary<string, Node> element = new Dictionary<string, Node>();
			element["TYPE"] = new StringNode("TYPE", "WAYPOINT");
			element["ID"] = new StringNode("ID", w[0]);
			element["POSX"] = new IntNode("POSX", int.Parse(w[1]));
			element["POSY"] = new IntNode("POSY", int.Parse(w[2]));
			LevelElementFactory.CreateLevelElement(element);
		}
		foreach (string connection in connections)
		{
			Dictionary<string, Node> element = new Dictionary<string, Node>();
			element["TYPE"] = new StringNode("TYPE", "CONNECTION");
			// A connection such as "A-M" is split on '-', so identifiers must not contain one.
			element["LOCATION_1"] = new StringNode("LOCATION_1", connection.Split('-')[0]);
			element["LOCATION_2"] = new StringNode("LOCATION_2", connection.Split('-')[1]);
			LevelElementFactory.CreateLevelElement(element);
		}
	}

	private static string Ids(List<RouteEngine.Location> path)
	{
		return string.Join(",", path.ConvertAll(delegate(RouteEngine.Location l) { return l.Identifier; }));
	}

	[Fact]
	public void ThePathTakesTheShortestOfSeveralRoutes()
	{
		// Around the square A-B-C-D, through its middle M, or by the long way A-F-C.
		Graph(new string[] { "A 0 0", "B 4 0", "C 4 4", "D 0 4", "M 3 3", "F 8 8" },
			new string[] { "A-B", "B-C", "A-D", "D-C", "A-M", "M-C", "A-F", "F-C" });
		// In grid units A(0,0) to M(3,3) is about 4.24 and M to C(4,4) about 1.41, about 5.66 in
		// all, against 8 by B or D and about 17 by F.
		Assert.Equal("A,M,C", Ids(Route.CalculatePath(Route.FindLocation("A"), Route.FindLocation("C"))));
		// D(0,4) to C is 4 and C to M about 1.41, about 5.41, against 4 plus 4.24 by A.
		Assert.Equal("D,C,M", Ids(Route.CalculatePath(Route.FindLocation("D"), Route.FindLocation("M"))));
		// M lies on the straight line from A to C, so the straight distance and the path length
		// through M agree here.
		Assert.Equal(Route.Distance(Route.FindLocation("A"), Route.FindLocation("M")) + Route.Distance(Route.FindLocation("M"), Route.FindLocation("C")), Route.Distance(Route.FindLocation("A"), Route.FindLocation("C")));
	}

	[Fact]
	public void TheClosestNodeIsLookedForOnTheSideAsked()
	{
		Graph(new string[] { "Up 5 4", "Down 5 7", "Far 20 20" }, new string[] { "Up-Down", "Down-Far" });
		// The point at grid 5,5 lies between Up at y 4 and Down at y 7.
		Vector2 point = Grid.Instance().GetScreenCenterPosition(5, 5);
		// Bottom gives Down and Top gives Up, though Up is nearer in grid terms (1 against 2), so
		// the side asked decides.
		Assert.Equal("Down", Route.FindClosestNode(point, RouteEngine.Direction.Bottom).Identifier);
		Assert.Equal("Up", Route.FindClosestNode(point, RouteEngine.Direction.Top).Identifier);
		// Nothing lies below the far node: the closest one overall is taken.
		Assert.Equal("Far", Route.FindClosestNode(Grid.Instance().GetScreenCenterPosition(21, 21), RouteEngine.Direction.Bottom).Identifier);
	}

	[Fact]
	public void ARockCutsTheRoadBeyondItUntilItIsDemolished()
	{
		// Level 2: the rock stands on the top road, before the embellishment site.
		CharacterTests.StartLevel(2);
		Building rock = BuildingManager.Instance().GetBuildingsOfType(BuildingTypeID.Rock_Obstacle, false)[0];
		Building site = BuildingManager.Instance().GetBuildingsOfType(BuildingTypeID.Embelish_Site, false)[0];
		// Before demolition the site behind the rock is unreachable, while the rock itself and the
		// house are reachable.
		Assert.False(site.IsAccessible());
		Assert.True(rock.IsAccessible());
		Assert.True(BuildingManager.Instance().GetBuildingsOfType(BuildingTypeID.House01_State1, false)[0].IsAccessible());

		(rock.BuildingFunctionnality as Building.ObstacleFunctionnality).DestroyObstacle(false, false);
		Assert.True(site.IsAccessible());
		Assert.NotEmpty(Route.CalculatePath(BuildingManager.GetBigCavernLocation(), site.GetLocation()));
	}

	[Fact]
	public void AnObstacleBeyondAnotherIsReachedOnlyOnceThatOneIsRemoved()
	{
		// Level 3: the bridge stands on the top road beyond the nomad.
		CharacterTests.StartLevel(3);
		Building nomad = BuildingManager.Instance().GetBuildingsOfType(BuildingTypeID.Nomad_Obstacle, false)[0];
		Building bridge = BuildingManager.Instance().GetBuildingsOfType(BuildingTypeID.Bridge_Obstacle, false)[0];
		Assert.True(nomad.IsAccessible());
		// The bridge beyond the nomad stays unreachable until the nomad is destroyed.
		Assert.False(bridge.IsAccessible());

		(nomad.BuildingFunctionnality as Building.ObstacleFunctionnality).DestroyObstacle(false, false);
		Assert.True(bridge.IsAccessible());
	}
}
