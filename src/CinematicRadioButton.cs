/*
 * Radio-style button that plays a cinematic. While it is not selected, a click plays a click sound
 * and starts a looping bob-and-grow tween on the RadioButton's down sprite. A click while it is
 * selected locks the button, turns raycasting off and starts a coroutine that waits one second,
 * plays the cinematic for Level and turns raycasting back on. OnButtonUnselected has the name that
 * RadioButtonGeneric sends by SendMessage. Update pushes the tweened values onto the sprite each
 * frame while the button is selected.
 */
using UnityEngine;

public class CinematicRadioButton : MonoBehaviour
{
	#region locals

	/// <summary>
	/// Receives Level on every accepted click, both the selecting click and the starting click.
	/// </summary>
	public delegate void CinematicSelectedDelegate(int level);
	public CinematicSelectedDelegate OnClickedDelegate;
	public bool selected = false;
	/// <summary>
	/// Set by the starting click; after that every click returns early, so the cinematic cannot be
	/// started twice.
	/// </summary>
	private bool clicked = false;
	/// <summary>
	/// Cached by OnButtonSelected; until the first selection it is null, and Update and
	/// OnButtonUnselected then do nothing with it.
	/// </summary>
	private RadioButton radio = null;
	public int Level = 1;
	bool mEnabled = true;
	#endregion

	/// <summary>
	/// Raycasting was switched off by the starting click and is switched back on only here, after
	/// the one-second wait and the cinematic call.
	/// </summary>
	System.Collections.IEnumerator startLevel()
	{
		yield return new WaitForSeconds(1.0f);
		PlayCinematic();
		RayCasterManager.Instance().mRaycasting = true;
	}

	void PlayCinematic()
	{
		LoadLevelHelper.PlayCinematic(Level);
	}

	void OnButtonClicked()
	{
		if (!mEnabled)
		{
			return;
		}
		if (clicked)
		{
			return;
		}

		if (OnClickedDelegate != null)
		{
			OnClickedDelegate(Level);
		}

		if (!selected)
		{
			AudioManager.PlaySFX("001_menu_button_click");
			OnButtonSelected();
		} 
		else 
		{
			clicked = true;
			AudioManager.PlaySFX("006_worldmap_start_level");
			RayCasterManager.Instance().mRaycasting = false;
			StartCoroutine(startLevel());
		}

	}

	void OnButtonUnselected()
	{
		selected = false;

		if(radio != null)
		{
			// Removes the looping tween added by OnButtonSelected, then restores unit scale and
			// the sprite's rest position.
			UnityEngine.MonoBehaviour.Destroy(radio.DownButtonSprite.GetGameObject().GetComponent<UnityTween>());
			radio.DownButtonSprite.clientTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			radio.ResetDownSpritePosition();
		}

	}

	void OnButtonSelected()
	{
		float posY = 8.0f;
		float scale = 1.0f;
		float t = 0.65f;
		selected = true;
		// If no RadioButton is found, only the selected flag changes and no tween is added.
		radio = this.GetComponent<RadioButton>();
		if (radio == null)
		{
			return;
		}
		// Worked example: with a centre of (100, 50), the sprite moves to (100, -42, -720) and
		// scales to 1.2 over 0.65 s. After a 0.65 s delay it returns to (100, -50, -720) at scale
		// 1, and loopArray repeats the pair.
		Vector3 pos = (Vector3)radio.DownButtonSprite.GetCenterPosition();
		radio.DownButtonSprite.clientTransform.localScale = new Vector3(scale, scale, 1);

		UnityTween buttonDownTween = radio.DownButtonSprite.GetGameObject().AddComponent<UnityTween>();

		buttonDownTween.scales = new TweenScaleObject[2];
		buttonDownTween.positions = new TweenPositionObject[2];
		
		TweenPositionObject pos1 = new TweenPositionObject();
		pos1.delay = 0.0f;
		pos1.totalTime = t;
		pos1.ease = Ease.EaseOutSine;
		pos1.tweenValue = new Vector3(pos.x, -pos.y + posY, -720.0f);
		buttonDownTween.positions[0] = pos1;

		TweenScaleObject sca1 = new TweenScaleObject();
		sca1.delay = 0.0f;
		sca1.ease = Ease.EaseOutSine;
		sca1.totalTime = t;
		sca1.tweenValue.x = 1.2f;
		sca1.tweenValue.y = 1.2f;
		sca1.tweenValue.z = 0.0f;
		buttonDownTween.scales[0] = sca1;

		TweenPositionObject pos2 = new TweenPositionObject();
		pos2.delay = t;
		pos2.totalTime = t;
		pos2.ease = Ease.EaseOutSine;
		pos2.tweenValue = new Vector3(pos.x, -pos.y, -720.0f);
		buttonDownTween.positions[1] = pos2;

		sca1 = new TweenScaleObject();
		sca1.delay = t;
		sca1.ease = Ease.EaseOutSine;
		sca1.totalTime = t;
		sca1.tweenValue.x = scale;
		sca1.tweenValue.y = scale;
		sca1.tweenValue.z = 0.0f;
		buttonDownTween.scales[1] = sca1;

		buttonDownTween.loopArray = true;
	}

	void Update()
	{
		if(selected && radio != null)
		{
			radio.DownButtonSprite.Transform();
		}
	}

	/// <summary>
	/// Names the instance after its level, so level 3 becomes "CinematicRadioButton3";
	/// OnClickedDelegate is replaced rather than added to.
	/// </summary>
	public static GameObject CreateLoadLevelButton(int level, CinematicSelectedDelegate function)
	{
		GameObject go = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/CinematicRadioButton")) as GameObject;
		go.GetComponent<CinematicRadioButton>().Level = level;
		go.GetComponent<CinematicRadioButton>().OnClickedDelegate = function;
		go.name = "CinematicRadioButton" + level.ToString();
		return go;
	}

	public void SetEnabled(bool value)
	{
		mEnabled = value;
	}

}
