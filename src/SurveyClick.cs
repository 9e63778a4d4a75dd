/*
 * Quits the application whenever OnHitByRayCast reaches this collider-bearing object.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))] 
public class SurveyClick : MonoBehaviour {
	
	private void OnHitByRayCast(int hits)
	{
		Application.Quit();
	}
}
