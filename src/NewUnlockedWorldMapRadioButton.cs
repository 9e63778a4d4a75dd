/*
 * Appear animation for a newly unlocked world-map button. On Start, the down sprite, the normal
 * sprite and this object are each shrunk to zero and given a one-shot bounce tween back to scale
 * 1, starting after one second and lasting one second. An unlock sound plays after the same
 * one-second delay. TweenIsDone, which LevelRadioButton polls, is set by whichever of the three
 * tweens completes first.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(RadioButton))]
public class NewUnlockedWorldMapRadioButton : MonoBehaviour
{
	const float delay = 1.0f;
	public bool TweenIsDone = false ;
	RadioButton button ;

	void OnTweenFinished()
	{
		TweenIsDone = true ;
	}

	void AddTween(Transform transform)
	{
		// The zero scale keeps the element invisible during the one-second delay before the tween.
		transform.localScale = new Vector3(0.0f ,0.0f, 0.0f);
		UnityTween newTween = transform.gameObject.AddComponent<UnityTween>();
		
		newTween.scales = new TweenScaleObject[1] ;
		TweenScaleObject scaleTween = new TweenScaleObject() ;
		
		scaleTween.delay = delay ;
		scaleTween.ease = Ease.EaseOutBounce;
		scaleTween.totalTime =  delay;
		scaleTween.tweenValue.x = 1.0f ;
		scaleTween.tweenValue.y = 1.0f ;
		scaleTween.tweenValue.z = 0.0f ;
		scaleTween.SetTweenCompleteDelegate(OnTweenFinished);
		newTween.scales[0] = scaleTween ;
		
		newTween.loopArray = false;
		newTween.Start();
	}

	static IEnumerator playDelayedSound()
	{
		yield return new WaitForSeconds(delay);
		AudioManager.PlaySFX("005_worldmap_unlock_level");
	}

	void Start()
	{
		button = GetComponent<RadioButton>();

		StartCoroutine(playDelayedSound());

		AddTween(button.DownButtonSprite.clientTransform);
		AddTween(button.NormalButtonSprite.clientTransform);
		AddTween(transform);
	}

	void Update()
	{
		button.UpdateTransform();
	}
}
