using UnityEngine;

/// <summary>
/// Lets the editor drag a sprite with the mouse: a press over the sprite's collider grabs it, and
/// it follows the mouse until the button is released.
/// </summary>
public class DragComponent : MonoBehaviour
{
	private Sprite mSprite;
	private bool mDragging = false;
	private Vector3 mGrabOffset;

	public void Init(Sprite sprite)
	{
		mSprite = sprite;
	}

	public void DestroyComponent()
	{
		Destroy(this);
	}

	private static Vector3 MouseWorldPosition()
	{
		return Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
	}

	void Update()
	{
		if (mSprite == null)
		{
			return;
		}
		Transform spriteTransform = mSprite.GetGameObject().transform;
		if (Input.GetMouseButtonDown(0))
		{
			foreach (RaycastHit hit in Physics.RaycastAll(Camera.mainCamera.ScreenPointToRay(Input.mousePosition)))
			{
				if (hit.collider.gameObject == gameObject)
				{
					mDragging = true;
					mGrabOffset = spriteTransform.position - MouseWorldPosition();
				}
			}
		}
		if (!Input.GetMouseButton(0))
		{
			mDragging = false;
		}
		if (mDragging)
		{
			// Only x and y follow the mouse; the depth stays as the editor set it.
			Vector3 position = MouseWorldPosition() + mGrabOffset;
			position.z = spriteTransform.position.z;
			spriteTransform.position = position;
		}
	}
}
