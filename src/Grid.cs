using UnityEngine;

/// <summary>
/// The sheared building grid. Grid space counts cells along the two grid axes; screen space is the
/// sprite space (pixels, y grows downward), where the routes also live. Going one cell along x moves
/// (32,16) on screen and one cell along y moves (-16,32), so walking along either axis is a diagonal
/// on screen. ShearCoordinate takes a screen vector onto the grid axes, UnshearCoordinate takes a
/// grid-axis vector back to the screen.
/// </summary>
public class Grid
{
	public const float CELL_SIZE = 32f;
	private const float SHEAR = 0.5f;
	private const int MAX_BOUND_X = 63;
	private const int MAX_BOUND_Y = 63;

	private static Grid mInstance;

	public static Grid Instance()
	{
		if (mInstance == null)
		{
			mInstance = new Grid();
		}
		return mInstance;
	}

	public static int GetMaxBoundX()
	{
		return MAX_BOUND_X;
	}

	public static int GetMaxBoundY()
	{
		return MAX_BOUND_Y;
	}

	public static Vector2 UnshearCoordinate(Vector2 coord)
	{
		return new Vector2(coord.x - SHEAR * coord.y, coord.y + SHEAR * coord.x);
	}

	public static Vector2 ShearCoordinate(Vector2 coord)
	{
		float det = 1f + SHEAR * SHEAR;
		return new Vector2((coord.x + SHEAR * coord.y) / det, (coord.y - SHEAR * coord.x) / det);
	}

	/// <summary>
	/// Grid coordinates (cells, fractions allowed) to the screen position of that point.
	/// </summary>
	public static Vector2 ToScreenSpace(Vector2 gridCoord)
	{
		return UnshearCoordinate(gridCoord * CELL_SIZE);
	}

	/// <summary>
	/// Screen position to grid coordinates; the inverse of ToScreenSpace.
	/// </summary>
	public static Vector2 ToGridSpace(Vector2 screenPos)
	{
		return ShearCoordinate(screenPos) / CELL_SIZE;
	}

	public Vector2 GetScreenCenterPosition(int gridX, int gridY)
	{
		return ToScreenSpace(new Vector2(gridX, gridY));
	}

	/// <summary>
	/// The top-left corner of the box around the cell.
	/// </summary>
	public Vector2 GetScreenTopLeftPosition(int gridX, int gridY)
	{
		float half = (1f + SHEAR) * CELL_SIZE / 2f;
		return GetScreenCenterPosition(gridX, gridY) - new Vector2(half, half);
	}
}
