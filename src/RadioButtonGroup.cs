/*
 * Relays a child's RadioButtonIsSelected to every descendant; isBroadcasting keeps the broadcast,
 * which also reaches this object, from re-entering.
 */
using UnityEngine;

public class RadioButtonGroup : MonoBehaviour
{
	bool isBroadcasting = false;
	
	void RadioButtonIsSelected (object obj)
	{
		if (!isBroadcasting) {
			isBroadcasting = true;
			BroadcastMessage("RadioButtonIsSelected", obj, SendMessageOptions.DontRequireReceiver);
			isBroadcasting = false;
		}
	}
}
