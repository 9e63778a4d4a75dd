namespace RouteEngine
{
	/// <summary>
	/// The side of a position, on screen, where a node is looked for.
	/// </summary>
	public enum Direction
	{
		Top,
		Bottom,
		Left,
		Right
	}
}
