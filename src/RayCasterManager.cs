using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns a mouse press into "OnHitByRayCast" messages: a ray from the cameras through the
/// pointer, sent with the number of hits to every object it crosses (a building counts a click
/// only when the ground under it is the one other hit). While paused only the pause menu's
/// buttons are hit; buttons that do their own raycasting are left to themselves.
/// </summary>
public class RayCasterManager
{
	private static RayCasterManager mInstance;

	public bool mRaycasting = true;

	public static RayCasterManager Instance()
	{
		if (mInstance == null)
		{
			mInstance = new RayCasterManager();
		}
		return mInstance;
	}

	/// <summary>
	/// A new scene starts with a fresh manager, so raycasting is on again.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		mInstance = null;
	}

	public void Update()
	{
		if (!mRaycasting || !Input.GetMouseButtonDown(0))
		{
			return;
		}
		// Each camera sees its own layers (the world map's menu bar has its own camera), so the ray
		// goes through every camera and an object counts once.
		List<GameObject> hits = new List<GameObject>();
		foreach (Camera camera in Camera.allCameras)
		{
			foreach (RaycastHit hit in Physics.RaycastAll(camera.ScreenPointToRay(Input.mousePosition), camera.farClipPlane, camera.cullingMask))
			{
				if (!hits.Contains(hit.collider.gameObject))
				{
					hits.Add(hit.collider.gameObject);
				}
			}
		}
		bool paused = PauseManager.Instance().IsPauseActivated();
		foreach (GameObject other in hits)
		{
			Button button = other.GetComponent<Button>();
			if ((button != null && button.DoesItsOwnRaycasting) || (paused && !PauseManager.IsPauseMenuContains(other)))
			{
				continue;
			}
			other.SendMessage("OnHitByRayCast", hits.Count, SendMessageOptions.DontRequireReceiver);
		}
	}
}
