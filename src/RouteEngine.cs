using System;
using System.Collections.Generic;
using UnityEngine;

namespace RouteEngine
{
	/// <summary>
	/// The route graph of the level: waypoints joined by connections whose cost is their length.
	/// Buildings get their own entry node "B_" + name, linked to the waypoint they stand by.
	/// Obstacles cut the links at their node until they are removed. Paths are shortest paths
	/// (Dijkstra) over the links that are not cut.
	/// </summary>
	public static class RouteEngine
	{
		private const string ENTRY_PREFIX = "B_";

		private static Dictionary<string, Location> mLocations = new Dictionary<string, Location>();
		private static List<Connection> mConnections = new List<Connection>();
		private static List<Obstacle> mObstacles = new List<Obstacle>();

		public static IEnumerable<Connection> Connections
		{
			get { return mConnections; }
		}

		public static void OnLevelWasLoaded(int level)
		{
			mLocations.Clear();
			mConnections.Clear();
			mObstacles.Clear();
		}

		public static void Add(Location location)
		{
			mLocations[location.Identifier] = location;
		}

		public static void Add(Connection connection)
		{
			mConnections.Add(connection);
		}

		public static Location FindLocation(string identifier)
		{
			Location location;
			mLocations.TryGetValue(identifier, out location);
			return location;
		}

		public static bool Contains(Location location)
		{
			return location != null && mLocations.ContainsKey(location.Identifier);
		}

		/// <summary>
		/// Cuts every link at the road node under the position (within one cell) and returns the
		/// obstacle holding them, or null when no road node is there.
		/// </summary>
		public static Obstacle AddObstacle(Vector2 position)
		{
			Location node = Closest(position, delegate(Location l) { return IsOnRoad(l, false); });
			if (node == null || (node.Position - position).magnitude > Grid.CELL_SIZE)
			{
				Debug.LogWarning("No route node under the obstacle at " + position);
				return null;
			}
			List<Connection> pairs = new List<Connection>();
			foreach (Connection connection in mConnections)
			{
				if (connection.A == node || connection.B == node)
				{
					pairs.Add(new Connection(node, connection.A == node ? connection.B : connection.A, connection.Cost));
				}
			}
			Obstacle obstacle = new Obstacle(pairs);
			mObstacles.Add(obstacle);
			return obstacle;
		}

		/// <summary>
		/// Opens the links the obstacle cut. A null obstacle is ignored.
		/// </summary>
		public static void Remove(Obstacle obstacle)
		{
			mObstacles.Remove(obstacle);
		}

		/// <summary>
		/// Sets the entry node named identifier to the location's position, creating it (linked to
		/// the node the location stands for) on first use. The location becomes the entry node.
		/// </summary>
		public static void ModifyLocation(string identifier, ref Location location)
		{
			Location entry = FindLocation(identifier);
			if (entry == null)
			{
				Location anchor = Resolve(location);
				entry = new Location(identifier, location.Position);
				Add(entry);
				if (anchor != null)
				{
					Add(new Connection(anchor, entry, 0));
				}
			}
			entry.Position = location.Position;
			foreach (Connection connection in mConnections)
			{
				if (connection.A == entry || connection.B == entry)
				{
					connection.Cost = (int)(connection.A.Position - connection.B.Position).magnitude;
				}
			}
			location = entry;
		}

		/// <summary>
		/// The shortest path from one location to another, both included; empty when no path
		/// exists. A location standing for a graph node (same identifier) takes that node's place,
		/// so its own position is kept; any other location is joined through its closest node.
		/// </summary>
		public static List<Location> CalculatePath(Location from, Location to)
		{
			List<Location> path = new List<Location>();
			Location start = Resolve(from);
			Location end = Resolve(to);
			if (start == null || end == null)
			{
				return path;
			}
			Dictionary<Location, Location> previous = new Dictionary<Location, Location>();
			if (!Search(start, previous).ContainsKey(end))
			{
				return path;
			}
			for (Location location = end; location != start; location = previous[location])
			{
				path.Insert(0, location);
			}
			path.Insert(0, start);

			if (Contains(from))
			{
				path[0] = from;
			}
			else
			{
				path.Insert(0, from);
			}
			if (Contains(to) && path.Count > 1)
			{
				path[path.Count - 1] = to;
			}
			else if (to != from)
			{
				path.Add(to);
			}
			return path;
		}

		/// <summary>
		/// The cost of the shortest path, or int.MaxValue when there is none.
		/// </summary>
		public static int Distance(Location from, Location to)
		{
			Location start = Resolve(from);
			Location end = Resolve(to);
			int distance;
			if (start == null || end == null || !Search(start, null).TryGetValue(end, out distance))
			{
				return int.MaxValue;
			}
			return distance;
		}

		/// <summary>
		/// A copy of the road node closest to the position on the given side of it (screen y grows
		/// downward), or of the closest one when none is on that side; null for an empty graph.
		/// </summary>
		public static Location FindClosestNode(Vector2 position, Direction direction)
		{
			Location node = Closest(position, delegate(Location l) { return IsOnRoad(l, false) && IsOnSide(l.Position - position, direction); });
			if (node == null)
			{
				node = Closest(position, delegate(Location l) { return IsOnRoad(l, false); });
			}
			return Copy(node);
		}

		/// <summary>
		/// The node closest to the location among those with an open link.
		/// </summary>
		public static Location FindClosestNodeOnRoad(Location location)
		{
			return Closest(location.Position, delegate(Location l) { return IsOnRoad(l, true); });
		}

		/// <summary>
		/// A copy of the road node closest to the position, or of one linked to it, that the target
		/// can reach and that lies at least minDistance from the position (so the blocked node under
		/// an obstacle is passed by); null when the target reaches none of them.
		/// </summary>
		public static Location FindClosestAvailableNode(Vector2 position, Location target, float minDistance)
		{
			Location start = Resolve(target);
			if (start == null)
			{
				return null;
			}
			Dictionary<Location, int> reachable = Search(start, null);
			Location node = Closest(position, delegate(Location l) { return IsOnRoad(l, false); });
			return Copy(Closest(position, delegate(Location l) { return reachable.ContainsKey(l) && (l.Position - position).magnitude >= minDistance && (l == node || mConnections.Exists(delegate(Connection c) { return (c.A == l && c.B == node) || (c.A == node && c.B == l); })); }));
		}

		private static Location Copy(Location location)
		{
			return location == null ? null : new Location(location.Identifier, location.Position);
		}

		/// <summary>
		/// The graph node a location stands for: the node with its identifier, else the closest one.
		/// </summary>
		private static Location Resolve(Location location)
		{
			if (location == null)
			{
				return null;
			}
			Location node = FindLocation(location.Identifier);
			if (node == null)
			{
				node = FindClosestNodeOnRoad(location);
			}
			return node;
		}

		/// <summary>
		/// The closest waypoint (entry nodes excluded) that passes the test.
		/// </summary>
		private static Location Closest(Vector2 position, Predicate<Location> accept)
		{
			Location best = null;
			float bestDistance = float.MaxValue;
			foreach (Location location in mLocations.Values)
			{
				if (location.Identifier.StartsWith(ENTRY_PREFIX) || !accept(location))
				{
					continue;
				}
				float distance = (location.Position - position).sqrMagnitude;
				if (distance < bestDistance)
				{
					best = location;
					bestDistance = distance;
				}
			}
			return best;
		}

		private static bool IsOnSide(Vector2 offset, Direction direction)
		{
			switch (direction)
			{
				case Direction.Top: return offset.y <= 0f;
				case Direction.Bottom: return offset.y >= 0f;
				case Direction.Left: return offset.x <= 0f;
				default: return offset.x >= 0f;
			}
		}

		private static bool IsOnRoad(Location location, bool openOnly)
		{
			foreach (Connection connection in mConnections)
			{
				if ((connection.A == location || connection.B == location) && !(openOnly && IsCut(connection)))
				{
					return true;
				}
			}
			return false;
		}

		private static bool IsCut(Connection connection)
		{
			foreach (Obstacle obstacle in mObstacles)
			{
				if (obstacle.Cuts(connection))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Dijkstra from the start over the open links: the cost to every reachable node, and for
		/// each the node it is reached from when previous is given.
		/// </summary>
		private static Dictionary<Location, int> Search(Location start, Dictionary<Location, Location> previous)
		{
			Dictionary<Location, List<Connection>> links = new Dictionary<Location, List<Connection>>();
			foreach (Connection connection in mConnections)
			{
				if (!IsCut(connection))
				{
					AddLink(links, connection.A, connection);
					AddLink(links, connection.B, connection);
				}
			}

			Dictionary<Location, int> distances = new Dictionary<Location, int>();
			distances[start] = 0;
			List<Location> open = new List<Location>();
			open.Add(start);
			while (open.Count > 0)
			{
				Location current = open[0];
				foreach (Location location in open)
				{
					if (distances[location] < distances[current])
					{
						current = location;
					}
				}
				open.Remove(current);

				List<Connection> currentLinks;
				if (!links.TryGetValue(current, out currentLinks))
				{
					continue;
				}
				foreach (Connection connection in currentLinks)
				{
					Location next = connection.A == current ? connection.B : connection.A;
					int distance = distances[current] + connection.Cost;
					int known;
					if (!distances.TryGetValue(next, out known) || distance < known)
					{
						distances[next] = distance;
						if (previous != null)
						{
							previous[next] = current;
						}
						if (!open.Contains(next))
						{
							open.Add(next);
						}
					}
				}
			}
			return distances;
		}

		private static void AddLink(Dictionary<Location, List<Connection>> links, Location location, Connection connection)
		{
			List<Connection> list;
			if (!links.TryGetValue(location, out list))
			{
				list = new List<Connection>();
				links[location] = list;
			}
			list.Add(connection);
		}
	}
}
