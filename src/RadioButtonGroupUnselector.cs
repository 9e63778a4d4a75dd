/*
 * When nbHits is 1, clears every child radio button by broadcasting a selection from itself, then
 * sends OnUnselect.
 */
using UnityEngine;

public class RadioButtonGroupUnselector : MonoBehaviour
{
	void Start ()
	{	
		BoxCollider c = GetComponent<BoxCollider>();
		if(c == null)
		{
			c = gameObject.AddComponent<BoxCollider>();
			// Only a collider added here is doubled; an existing collider keeps its size.
			c.size = new Vector3(c.size.x * 2, c.size.y * 2, c.size.z);
		}
	}

	void OnHitByRayCast(int nbHits)
	{
		if (nbHits == 1)
		{
			BroadcastMessage("RadioButtonIsSelected", (object)this, SendMessageOptions.DontRequireReceiver);
			SendMessage("OnUnselect", SendMessageOptions.DontRequireReceiver);
		}
	}
}
