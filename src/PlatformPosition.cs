using UnityEngine;

public class PlatformPosition : MonoBehaviour
{
	/// <summary>
	/// Defaults to no offset.
	/// </summary>
	public Vector3 iPhoneOffset = Vector3.zero;
	
	// Use this for initialization
	void Start ()
	{	
	}
}
