using UnityEngine;

/// <summary>
/// The IMGUI is laid out for a 1024x768 screen; this matrix scales it to the real screen size.
/// </summary>
public static class FullScreenHandler
{
	public static Matrix4x4 GuiMatrix
	{
		get
		{
			return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((float)Screen.width / 1024f, (float)Screen.height / 768f, 1f));
		}
	}
}
