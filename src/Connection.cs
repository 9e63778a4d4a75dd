namespace RouteEngine
{
	/// <summary>
	/// An undirected link between two locations.
	/// </summary>
	public class Connection
	{
		public Connection(Location a, Location b, int cost)
		{
			A = a;
			B = b;
			Cost = cost;
		}

		public Location A { get; private set; }

		public Location B { get; private set; }

		public int Cost { get; set; }
	}
}
