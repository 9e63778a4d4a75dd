using UnityEngine;
using System.Collections.Generic;

public class TutorialAnimation : MonoBehaviour {
	
	#region Var
	
	private struct SpriteAnimation {
		public Sprite sprite;
		public UnityTween tweenAnimator;
	};
	
	List<SpriteAnimation> mCurrentAnimations = new List<SpriteAnimation>();
	
	#endregion
	
	#region Methodes
	
	void Start() {
		ScenarioManager.RegisterEndEvent(this.OnScenarioEvent);
	}
	
	public void OnScenarioEvent(ScenarioManager.ScenarioEvent message) {
		RemoveTutorialAnimations();
	}

	public void RemoveTutorialAnimations() {
		for (int i = 0; i < mCurrentAnimations.Count; ++ i) {
			mCurrentAnimations[i].sprite.hidden = true;
			mCurrentAnimations[i].sprite.FreeSprite();
		}
		mCurrentAnimations.Clear();
	}
	
	public void DoPause(bool pause) {
		HashSet<SpriteManager> managers = new HashSet<SpriteManager>();

		foreach (SpriteAnimation currentAnimation in mCurrentAnimations) {
			managers.Add(currentAnimation.sprite.manager);
		}
		
		foreach (SpriteManager manager in managers) {
#if UNITY_4 || UNITY_5_2_OR_NEWER
			manager.GetComponent<Renderer>().enabled = !pause;
#else
			manager.renderer.enabled = !pause;
#endif
		}
	}
	
	public bool DisplayTutorialAnimation(Vector2 position, TutorialAnimationType type) {
		return DisplayTutorialAnimation(position, type, false);
	}

	public bool DisplayTutorialAnimation(Vector2 position, TutorialAnimationType type, bool allowMultiple) {
		
		if (mCurrentAnimations.Count > 0 && !allowMultiple)
			return false;
		
		switch (type) {
			case TutorialAnimationType.arrow_up_left:
			case TutorialAnimationType.arrow_up_right:
			case TutorialAnimationType.arrow_down:
			case TutorialAnimationType.arrow_down_right:
			case TutorialAnimationType.arrow_on_top_up_left:
			case TutorialAnimationType.arrow_on_top_down_right: {
				SpriteAnimation animation;
				animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_arrow_up", position);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.arrow, animation.sprite);
				mCurrentAnimations.Add(animation);
			}
				break;
			case TutorialAnimationType.arrow_on_top_up_right: {
				SpriteAnimation animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_arrow_up_right", position);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.arrow, animation.sprite);
				mCurrentAnimations.Add(animation);
			}
				break;
			case TutorialAnimationType.arrow_left_far: case TutorialAnimationType.arrow_down_medium:
			case TutorialAnimationType.arrow_on_top_down: {
				SpriteAnimation animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_arrow_down", position);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.arrow, animation.sprite);
				mCurrentAnimations.Add(animation);
			}
				break;
			case TutorialAnimationType.arrow_on_top_right: {
				SpriteAnimation animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_arrow_down", position);
				animation.sprite.clientTransform.eulerAngles = new Vector3(0f, 0f, 90f);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.arrow, animation.sprite);
				mCurrentAnimations.Add(animation);
			}
				break;
			case TutorialAnimationType.arrow_down_click: {
				SpriteAnimation animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_arrow_down", position);
				animation.sprite.SetDrawLayer(10);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.arrow_click, animation.sprite);
				mCurrentAnimations.Add(animation);
			}
				break;
			case TutorialAnimationType.firstSet: {
				SpriteAnimation animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_mamoth", position);
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.bounce, animation.sprite);
				mCurrentAnimations.Add(animation);
				animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_arrow_double", position + new Vector2(30.0f, 2.0f));
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.bounce, animation.sprite);
				mCurrentAnimations.Add(animation);
			}
				break;
			case TutorialAnimationType.secondSet: {
				SpriteAnimation animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_trice", position);
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.bounce, animation.sprite);
				mCurrentAnimations.Add(animation);
				animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_arrow_double", position + new Vector2(30.0f, 2.0f));
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.bounce, animation.sprite);
				mCurrentAnimations.Add(animation);
			}
				break;
			case TutorialAnimationType.destroy: {
				SpriteAnimation animation = new SpriteAnimation();
				Debug.LogWarning("Not the right icon Need to be changed when available");
				animation.sprite = CreateSprite("icon_mini_house_broken", position);
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.bounce, animation.sprite);
				mCurrentAnimations.Add(animation);
				animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_arrow_double", position + new Vector2(30.0f, 2.0f));
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.bounce, animation.sprite);
				mCurrentAnimations.Add(animation);
			}
				break;
			case TutorialAnimationType.thief: {
				SpriteAnimation animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_kitten", position);
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.bounce, animation.sprite);
				mCurrentAnimations.Add(animation);
				animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_arrow_double", position + new Vector2(30.0f, 2.0f));
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.bounce, animation.sprite);
				mCurrentAnimations.Add(animation);
			}
				break;
			case TutorialAnimationType.thief_freeze: {
				SpriteAnimation animation = new SpriteAnimation();
				position += new Vector2(20f, 220.0f);
				animation.sprite = CreateSprite("tuto1_kitten_01", position + new Vector2(-65f,20f));
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.thief_walking, animation.sprite);
				mCurrentAnimations.Add(animation);
				animation.sprite = CreateSprite("tuto1_kitten_02", position + new Vector2(-65f,20f));
				animation.sprite.SetColor(new Color(0f,0f,0f,0f));
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.thief_caught, animation.sprite);
				mCurrentAnimations.Add(animation);
				animation = new SpriteAnimation();
				if (Application.platform == RuntimePlatform.OSXPlayer || 
					Application.platform == RuntimePlatform.OSXWebPlayer || 
					Application.platform == RuntimePlatform.OSXEditor
					) {
					animation.sprite = CreateSprite("tuto1_mouse_pointeur_white",position);
				} else {
					animation.sprite = CreateSprite("tuto1_mouse_pointeur_black",position);
				}
				animation.sprite.clientTransform.localScale = new Vector3(1f, 1f, 1f);
				animation.sprite.SetDrawLayer(10);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.cursor_click, animation.sprite);
				mCurrentAnimations.Add(animation);
				animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_nork_01",position + new Vector2(-40f,30f));
				animation.sprite.SetDrawLayer(10);
				animation.sprite.clientTransform.localScale = new Vector3(0f, 0f, 0f);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.mouse_click_right, animation.sprite);
				mCurrentAnimations.Add(animation);
				animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_nork_02",position + new Vector2(-75f,40f));
				animation.sprite.SetDrawLayer(10);
				animation.sprite.clientTransform.localScale = new Vector3(0f, 0f, 0f);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.mouse_click_left, animation.sprite);
				mCurrentAnimations.Add(animation);				
			}
				break;
			case TutorialAnimationType.thief_shake: {
				SpriteAnimation animation = new SpriteAnimation();
				position += new Vector2(20f, 220.0f);
				animation.sprite = CreateSprite("tuto1_kitten_04", position + new Vector2(-65f,25f));
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.thief_shake_left, animation.sprite);
				mCurrentAnimations.Add(animation);
				animation.sprite = CreateSprite("tuto1_kitten_03", position + new Vector2(-65f,25f));
				animation.sprite.SetColor(new Color(0f,0f,0f,0f));
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.thief_shake_right, animation.sprite);
				mCurrentAnimations.Add(animation);
				if (Application.platform == RuntimePlatform.OSXPlayer || 
					Application.platform == RuntimePlatform.OSXWebPlayer || 
					Application.platform == RuntimePlatform.OSXEditor
					) {
					animation.sprite = CreateSprite("tuto1_mouse_pointeur_white",position + new Vector2(-50f,55f));
				} else {
					animation.sprite = CreateSprite("tuto1_mouse_pointeur_black",position + new Vector2(-50f,55f));
				}
				animation.sprite.SetDrawLayer(1);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.tweenArrowThief, animation.sprite);
				mCurrentAnimations.Add(animation);
			}
				break;
			case TutorialAnimationType.joy: {
				SpriteAnimation animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_civ", position);
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.bounce, animation.sprite);
				mCurrentAnimations.Add(animation);
				animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_arrow_double", position + new Vector2(30.0f, 2.0f));
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.bounce, animation.sprite);
				mCurrentAnimations.Add(animation);
			}
				break;
			case TutorialAnimationType.gold: {
				SpriteAnimation animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_steack", position);
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.bounce, animation.sprite);
				mCurrentAnimations.Add(animation);
				animation = new SpriteAnimation();
				animation.sprite = CreateSprite("tuto1_arrow_double", position + new Vector2(30.0f, 2.0f));
				animation.sprite.SetDrawLayer(0);
				animation.tweenAnimator = CreateTweenAnimator(TutoTweenType.bounce, animation.sprite);
				mCurrentAnimations.Add(animation);
			}
				break;
		}
		return true;
	}
	
	static Sprite CreateSprite(string spriteName, Vector2 position) {
		Sprite sprite = SpriteSet.InstanciateSprite(spriteName);
		sprite.hidden = false;
		sprite.SetCenterPosition(position);
		sprite.SetZ(-850.0f);
		sprite.Transform();
		return sprite;
	}
	
	static UnityTween CreateTweenAnimator(TutoTweenType type, Sprite sprite) {
		UnityTween tweenAnimator = sprite.GetGameObject().AddComponent <UnityTween>();

		switch (type) {
			case TutoTweenType.arrow:
				tweenAnimator.scales = new TweenScaleObject[2];
				TweenScaleObject scaleObject = new TweenScaleObject();
				scaleObject.delay = 0f;
				scaleObject.ease = Ease.EaseOutSine;
				scaleObject.totalTime = 0.30f;
				scaleObject.tweenValue.x = 1f;
				scaleObject.tweenValue.y = 1f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[0] = scaleObject;
				
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 0.30f;
				scaleObject.ease = Ease.EaseOutSine;
				scaleObject.totalTime = 0.30f;
				scaleObject.tweenValue.x = 0.8f;
				scaleObject.tweenValue.y = 0.8f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[1] = scaleObject;
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.arrow_click:
				tweenAnimator.scales = new TweenScaleObject[2];
				TweenScaleObject scaleObject2 = new TweenScaleObject();
				scaleObject2.delay = 0f;
				scaleObject2.ease = Ease.EaseOutSine;
				scaleObject2.totalTime = 0.30f;
				scaleObject2.tweenValue.x = 1f;
				scaleObject2.tweenValue.y = 1f;
				scaleObject2.tweenValue.z = 0f;
				tweenAnimator.scales[0] = scaleObject2;
				
				scaleObject2 = new TweenScaleObject();
				scaleObject2.delay = 0.30f;
				scaleObject2.ease = Ease.EaseOutSine;
				scaleObject2.totalTime = 0.30f;
				scaleObject2.tweenValue.x = 1.1f;
				scaleObject2.tweenValue.y = 0.8f;
				scaleObject2.tweenValue.z = 0f;
				tweenAnimator.scales[1] = scaleObject2;

				tweenAnimator.positions = new TweenPositionObject[2];
				TweenPositionObject positionObject = new TweenPositionObject();
				positionObject.delay = 0f;
				positionObject.ease = Ease.EaseOutSine;
				positionObject.totalTime = 0.30f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y;
				positionObject.tweenValue.z = -850.0f;
				tweenAnimator.positions[0] = positionObject;
				
				positionObject = new TweenPositionObject();
				positionObject.delay = 0.30f;
				positionObject.ease = Ease.EaseOutSine;
				positionObject.totalTime = 0.30f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y - 25.0f;
				positionObject.tweenValue.z = -850.0f;
				tweenAnimator.positions[1] = positionObject;

				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.hand_click:
				tweenAnimator.positions = new TweenPositionObject[2];
				positionObject = new TweenPositionObject();
				positionObject.delay = 0f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 1f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x - 50f;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y - 50f;
				positionObject.tweenValue.z = -770f;
				tweenAnimator.positions[0] = positionObject;
				positionObject = new TweenPositionObject();
				positionObject.delay = 1f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 0.1f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y;
				positionObject.tweenValue.z = -770f;
				tweenAnimator.positions[1] = positionObject;
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.cursor_click:
				tweenAnimator.positions = new TweenPositionObject[3];
				positionObject = new TweenPositionObject();
				positionObject.delay = 0f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 1f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x - 50f;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y - 50f;
				positionObject.tweenValue.z = -850f;
				tweenAnimator.positions[0] = positionObject;
				positionObject = new TweenPositionObject();
				positionObject.delay = 1f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 1f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x - 50f;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y - 50f;
				positionObject.tweenValue.z = -850f;
				tweenAnimator.positions[1] = positionObject;
				positionObject = new TweenPositionObject();
				positionObject.delay = 2f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 0.1f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y;
				positionObject.tweenValue.z = -850f;
				tweenAnimator.positions[2] = positionObject;
				tweenAnimator.scales = new TweenScaleObject[2];
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 1.2f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.1f;
				scaleObject.tweenValue.x = .8f;
				scaleObject.tweenValue.y = .8f;
				scaleObject.tweenValue.z = .8f;
				tweenAnimator.scales[0] = scaleObject;
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 1.3f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.1f;
				scaleObject.tweenValue.x = 1f;
				scaleObject.tweenValue.y = 1f;
				scaleObject.tweenValue.z = 1f;
				tweenAnimator.scales[1] = scaleObject;
				
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.mouse_click_right: 
			case TutoTweenType.mouse_click_left:
				tweenAnimator.scales = new TweenScaleObject[3];
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 1.2f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.1f;
				scaleObject.tweenValue.x = 1.2f;
				scaleObject.tweenValue.y = 1.2f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[0] = scaleObject;
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 1.3f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.2f;
				scaleObject.tweenValue.x = 0.0f;
				scaleObject.tweenValue.y = 0.0f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[1] = scaleObject;
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 2f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.1f;
				scaleObject.tweenValue.x = 0f;
				scaleObject.tweenValue.y = 0f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[2] = scaleObject;
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.hand_click_and_hold:
				tweenAnimator.positions = new TweenPositionObject[3];
				positionObject = new TweenPositionObject();
				positionObject.delay = 0f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 1f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x - 50f;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y - 50f;
				positionObject.tweenValue.z = -720f;
				tweenAnimator.positions[0] = positionObject;
				positionObject = new TweenPositionObject();
				positionObject.delay = 1f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 2f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x - 50f;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y - 50f;
				positionObject.tweenValue.z = -720f;
				tweenAnimator.positions[1] = positionObject;
				positionObject = new TweenPositionObject();
				positionObject.delay = 3f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 0.1f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y;
				positionObject.tweenValue.z = -720f;
				tweenAnimator.positions[2] = positionObject;
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.number_zero:
				tweenAnimator.scales = new TweenScaleObject[3];
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 2.5f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.1f;
				scaleObject.tweenValue.x = 1f;
				scaleObject.tweenValue.y = 1f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[0] = scaleObject;
				
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 3f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.1f;
				scaleObject.tweenValue.x = 0f;
				scaleObject.tweenValue.y = 0f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[1] = scaleObject;
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 2.9f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.2f;
				scaleObject.tweenValue.x = 0f;
				scaleObject.tweenValue.y = 0f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[2] = scaleObject;
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.thief_walking:
				tweenAnimator.spriteAlphas = new TweenSpriteAlphaObject[2];
				TweenSpriteAlphaObject tweenSpriteAlpha = new TweenSpriteAlphaObject(sprite);
				tweenSpriteAlpha.delay = 1.2f;
				tweenSpriteAlpha.ease = Ease.Linear;
				tweenSpriteAlpha.totalTime = 0.1f;
				tweenSpriteAlpha.tweenValue = 0.0f;
				tweenSpriteAlpha.startValue = 1f;
				tweenAnimator.spriteAlphas[0] = tweenSpriteAlpha;
				
				tweenSpriteAlpha = new TweenSpriteAlphaObject(sprite);
				tweenSpriteAlpha.delay = 2f;
				tweenSpriteAlpha.ease = Ease.Linear;
				tweenSpriteAlpha.totalTime = 0.1f;
				tweenSpriteAlpha.tweenValue = 1f;
				tweenSpriteAlpha.startValue = 0f;
				tweenAnimator.spriteAlphas[1] = tweenSpriteAlpha;

				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.thief_caught:
				tweenAnimator.spriteAlphas = new TweenSpriteAlphaObject[2];
				TweenSpriteAlphaObject tweenSpriteAlpha2 = new TweenSpriteAlphaObject(sprite);
				tweenSpriteAlpha2.delay = 1.2f;
				tweenSpriteAlpha2.ease = Ease.Linear;
				tweenSpriteAlpha2.totalTime = 0.1f;
				tweenSpriteAlpha2.tweenValue = 1f;
				tweenSpriteAlpha2.startValue = 0.0f;
				tweenAnimator.spriteAlphas[0] = tweenSpriteAlpha2;
				
				tweenSpriteAlpha2 = new TweenSpriteAlphaObject(sprite);
				tweenSpriteAlpha2.delay = 2f;
				tweenSpriteAlpha2.ease = Ease.Linear;
				tweenSpriteAlpha2.totalTime = 0.1f;
				tweenSpriteAlpha2.tweenValue = 0f;
				tweenSpriteAlpha2.startValue = 1f;
				tweenAnimator.spriteAlphas[1] = tweenSpriteAlpha2;
				
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.thief_shake_left:
				tweenAnimator.spriteAlphas = new TweenSpriteAlphaObject[2];
				TweenSpriteAlphaObject tweenSpriteAlpha3 = new TweenSpriteAlphaObject(sprite);
				tweenSpriteAlpha3.delay = 0.5f;
				tweenSpriteAlpha3.ease = Ease.Linear;
				tweenSpriteAlpha3.totalTime = 0.1f;
				tweenSpriteAlpha3.tweenValue = 0.0f;
				tweenSpriteAlpha3.startValue = 1f;
				tweenAnimator.spriteAlphas[0] = tweenSpriteAlpha3;
				
				tweenSpriteAlpha3 = new TweenSpriteAlphaObject(sprite);
				tweenSpriteAlpha3.delay = 1.1f;
				tweenSpriteAlpha3.ease = Ease.Linear;
				tweenSpriteAlpha3.totalTime = 0.1f;
				tweenSpriteAlpha3.tweenValue = 1f;
				tweenSpriteAlpha3.startValue = 0f;
				tweenAnimator.spriteAlphas[1] = tweenSpriteAlpha3;
				
				tweenAnimator.positions = new TweenPositionObject[2];
				positionObject = new TweenPositionObject();
				positionObject.delay = 0f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 0.5f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x + 50f;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y;
				positionObject.tweenValue.z = -770f;
				tweenAnimator.positions[0] = positionObject;
				positionObject = new TweenPositionObject();
				positionObject.delay = 0.6f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 0.5f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y;
				positionObject.tweenValue.z = -770f;
				tweenAnimator.positions[1] = positionObject;
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
				
			case TutoTweenType.thief_shake_right:
				tweenAnimator.spriteAlphas = new TweenSpriteAlphaObject[2];
				TweenSpriteAlphaObject tweenSpriteAlpha4 = new TweenSpriteAlphaObject(sprite);
				tweenSpriteAlpha4.delay = 0.5f;
				tweenSpriteAlpha4.ease = Ease.Linear;
				tweenSpriteAlpha4.totalTime = 0.1f;
				tweenSpriteAlpha4.tweenValue = 1f;
				tweenSpriteAlpha4.startValue = 0f;
				tweenAnimator.spriteAlphas[0] = tweenSpriteAlpha4;
				
				tweenSpriteAlpha4 = new TweenSpriteAlphaObject(sprite);
				tweenSpriteAlpha4.delay = 1.1f;
				tweenSpriteAlpha4.ease = Ease.Linear;
				tweenSpriteAlpha4.totalTime = 0.1f;
				tweenSpriteAlpha4.tweenValue = 0f;
				tweenSpriteAlpha4.startValue = 1f;
				tweenAnimator.spriteAlphas[1] = tweenSpriteAlpha4;
				
				tweenAnimator.positions = new TweenPositionObject[2];
				positionObject = new TweenPositionObject();
				positionObject.delay = 0f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 0.5f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x + 50f;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y;
				positionObject.tweenValue.z = -770f;
				tweenAnimator.positions[0] = positionObject;
				positionObject = new TweenPositionObject();
				positionObject.delay = 0.6f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 0.5f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y;
				positionObject.tweenValue.z = -770f;
				tweenAnimator.positions[1] = positionObject;
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.tweenArrowThief:
				tweenAnimator.positions = new TweenPositionObject[3];
				positionObject = new TweenPositionObject();
				positionObject.delay = 0f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 0.5f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x + 50f;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y;
				positionObject.tweenValue.z = -780f;
				tweenAnimator.positions[0] = positionObject;
				tweenAnimator.positions[1] = positionObject;
				positionObject = new TweenPositionObject();
				positionObject.delay = 0.6f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 0.5f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y;
				positionObject.tweenValue.z = -780f;
				tweenAnimator.positions[1] = positionObject;
				positionObject = new TweenPositionObject();
				positionObject.delay = 1.1f;
				positionObject.ease = Ease.Linear;
				positionObject.totalTime = 0.1f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y;
				positionObject.tweenValue.z = -780f;
				tweenAnimator.positions[2] = positionObject;
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.number_one:
				tweenAnimator.scales = new TweenScaleObject[3];
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 2f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.1f;
				scaleObject.tweenValue.x = 1f;
				scaleObject.tweenValue.y = 1f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[0] = scaleObject;
				
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 2.5f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.1f;
				scaleObject.tweenValue.x = 0f;
				scaleObject.tweenValue.y = 0f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[1] = scaleObject;
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 2.9f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.2f;
				scaleObject.tweenValue.x = 0f;
				scaleObject.tweenValue.y = 0f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[2] = scaleObject;
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.number_two:
				tweenAnimator.scales = new TweenScaleObject[3];
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 1.5f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.1f;
				scaleObject.tweenValue.x = 1f;
				scaleObject.tweenValue.y = 1f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[0] = scaleObject;
				
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 2f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.2f;
				scaleObject.tweenValue.x = 0f;
				scaleObject.tweenValue.y = 0f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[1] = scaleObject;
				scaleObject = new TweenScaleObject();
				scaleObject.delay = 2.9f;
				scaleObject.ease = Ease.Linear;
				scaleObject.totalTime = 0.2f;
				scaleObject.tweenValue.x = 0f;
				scaleObject.tweenValue.y = 0f;
				scaleObject.tweenValue.z = 0f;
				tweenAnimator.scales[2] = scaleObject;
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
			case TutoTweenType.bounce:
				tweenAnimator.positions = new TweenPositionObject[2];
				positionObject = new TweenPositionObject();
				positionObject.delay = 0.0f;
				positionObject.ease = Ease.EaseInSine;
				positionObject.totalTime = 0.25f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y;
				positionObject.tweenValue.z = -720f;
				tweenAnimator.positions[0] = positionObject;
				positionObject = new TweenPositionObject();
				positionObject.delay = 0.25f;
				positionObject.ease = Ease.EaseOutSine;
				positionObject.totalTime = 0.25f;
				positionObject.tweenValue.x = sprite.GetCenterPosition().x;
				positionObject.tweenValue.y = -sprite.GetCenterPosition().y + 10;
				positionObject.tweenValue.z = -720f;
				tweenAnimator.positions[1] = positionObject;
				tweenAnimator.loopArray = true;
				tweenAnimator.Start();
				break;
		}
		return tweenAnimator;
	}
	
	void Update() {
		foreach (SpriteAnimation currentAnimation in mCurrentAnimations) {
			currentAnimation.sprite.Transform();
		}
	}
	
	#endregion
}
