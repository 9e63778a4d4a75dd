/*
 * Holds an Euler vector set in the Inspector; Init does nothing.
 */
using UnityEngine;

public class iPhoneCameraAutoRotator : MonoBehaviour
{
	public Vector3 Euler = new Vector3(0.0f, 0.0f, 0.0f);	
	
	public void Init()
	{
	}
}
