using UnityEngine;

namespace RouteEngine
{
	/// <summary>
	/// A point of the route graph, or a loose point of a path. Position is in screen space.
	/// </summary>
	public class Location
	{
		public Location(string identifier, Vector2 position)
		{
			Identifier = identifier;
			Position = position;
		}

		public string Identifier { get; private set; }

		public Vector2 Position { get; set; }

		public Vector2 GridCoord
		{
			get { return Grid.ToGridSpace(Position); }
		}

		public int GridPosX
		{
			get { return Mathf.RoundToInt(GridCoord.x); }
		}

		public int GridPosY
		{
			get { return Mathf.RoundToInt(GridCoord.y); }
		}
	}
}
