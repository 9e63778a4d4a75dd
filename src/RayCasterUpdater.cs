/*
 * Drives the RayCasterManager singleton by calling its Update once per frame.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;

public class RayCasterUpdater : MonoBehaviour
{
	[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
	void Update ()
	{
		RayCasterManager.Instance().Update();
	}
}
