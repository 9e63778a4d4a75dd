/*
 * On start, shifts the object once away from its docked edge when PlatformConfig.IsiPhoneiPod is
 * true, then removes the component.
 */
using UnityEngine;

public class iPhoneiPodDock : MonoBehaviour
{
	public enum DockType
	{
		Top,
		Bottom,
		Left,
		Right
	}
	public DockType dockType;
	
	private void Start()
	{
		Vector3 translate = new Vector3(0.0f, 0.0f, 0.0f);
		
		if (PlatformConfig.IsiPhoneiPod)
		{
			switch (dockType)
			{
				case DockType.Top:
					// Top and Bottom move 32 units (16 * 2) vertically, Left and Right 64 units
					// (16 * 4) horizontally, in local space since Translate defaults to
					// Space.Self.
					translate = Vector3.down * 16f * 2;
					break;
				case DockType.Bottom:
					translate = Vector3.up * 16f * 2;
					break;
				case DockType.Left:
					translate = Vector3.right * 16f * 4;
					break;
				case DockType.Right:
					translate = Vector3.left * 16f * 4;
					break;
				default:
					break;
			}
			transform.Translate(translate);
		}
		
		Destroy(this);
	}
}
