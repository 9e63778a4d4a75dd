using System.Collections.Generic;

namespace RouteEngine
{
	/// <summary>
	/// The links an obstacle cuts, each with A at the obstacle's node. They stay cut until
	/// RouteEngine.Remove(Obstacle).
	/// </summary>
	public class Obstacle
	{
		public Obstacle(IList<Connection> pairs)
		{
			Pairs = pairs;
		}

		public IList<Connection> Pairs { get; private set; }

		public bool Cuts(Connection connection)
		{
			foreach (Connection pair in Pairs)
			{
				if ((pair.A == connection.A && pair.B == connection.B) || (pair.A == connection.B && pair.B == connection.A))
				{
					return true;
				}
			}
			return false;
		}
	}
}
