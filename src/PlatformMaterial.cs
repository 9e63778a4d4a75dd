/*
 * A component that only stores a material resource name in a public field; its Awake does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlatformMaterial : MonoBehaviour
{
	private static readonly IDictionary<string,string> ReplacementMap = new Dictionary<string,string>()
		{
			{ " (Instance)", string.Empty }
		};
	
	public string ResourceMaterial = string.Empty;
	
	public void Awake()
	{
	}
}
