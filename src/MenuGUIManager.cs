/*
 * Builds the main menu's scenery sprites and its animated characters, then drives them frame by
 * frame. The constructor runs CreateSprites once. It places four background sprites, sets up Touti
 * and the cat, and picks one of three left-hand characters at random. All three left-hand options
 * write into the same fields, so Update treats the chosen one the same way. Update must only be
 * called after construction, since it dereferences every eye and animation field. It also ticks a
 * timer that fires the endOfAnimation callback a single time.
 */
using UnityEngine;

public class MenuGUIManager 
{
	/// <summary>
	/// Assign endOfAnimation to be notified once from Update; Update clears it right after calling
	/// it, so each assignment fires at most once.
	/// </summary>
	public delegate void EndOfAnimation();
	public EndOfAnimation endOfAnimation;
	
	private Scroll mScroll;
	private Sprite mWindowBottom;
	private Sprite mWindowBottom2;
	private Sprite mWindowBottom3;
	private Sprite mAnimalSkin;
	
	private Sprite mToutiBody;
	private EyeMovingCharacter mToutiMovingEyes;
	private MenuGUIAnimatedObject mToutiEyeAnimation;
	
	private EyeMovingCharacter mCatMovingEyes;
	private MenuGUIAnimatedObject mCatEyeAnimation;

	/// <summary>
	/// Shared by whichever of the three left-hand characters CreateSprites picks; exactly one
	/// creator method fills these three fields.
	/// </summary>
	private Sprite mLeftCharacterBody;
	private EyeMovingCharacter mLeftCharacterMovingEyes;
	private MenuGUIAnimatedObject mLeftCharacterEyeAnimation;

	private int mToutiEyeRandomTime = 15;
	
	private Timer timer;
	
	
	/// <summary>
	/// Sprites are created before the timer is reset and started, so the timer's count begins only
	/// after all setup work is done.
	/// </summary>
	public MenuGUIManager()
	{
		CreateSprites();
		timer = new Timer();
		timer.resetTime();
		timer.startTime();
	}

	/// <summary>
	/// Returns the cat animation built unconditionally in the constructor, so it is never null once
	/// the manager exists.
	/// </summary>
	public MenuGUIAnimatedObject GetCatEyeAnimation()
	{		
		return mCatEyeAnimation;
	}

	private void CreateSprites()
	{
		mAnimalSkin = SpriteSet.InstanciateSprite(SpriteSheet.main_menu.animal_skin);
		mAnimalSkin.hidden = false;
		mAnimalSkin.SetPosition(new Vector2(518, 77));
		// Draw layers and Z values set the stacking of the scenery. Each character below uses
		// neighbouring Z values for its body, eye animation and eyes (Touti: -775, -776, -774), so
		// its parts stay grouped.
		mAnimalSkin.SetDrawLayer(0);
		mAnimalSkin.SetZ(-760);
		
		mWindowBottom = SpriteSet.InstanciateSprite(SpriteSheet.main_menu.cave_left);
		mWindowBottom.hidden = false;
		mWindowBottom.SetPosition(new Vector2(0, 422));
		mWindowBottom.SetDrawLayer(0);
		mWindowBottom.SetZ(-740);
		
		mWindowBottom2 = SpriteSet.InstanciateSprite(SpriteSheet.main_menu.rock_big);
		mWindowBottom2.hidden = false;
		mWindowBottom2.SetPosition(new Vector2(0, 605));
		mWindowBottom2.SetDrawLayer(1);
		mWindowBottom2.SetZ(-780);
		
		mWindowBottom3 = SpriteSet.InstanciateSprite(SpriteSheet.main_menu_2.cave_right);
		mWindowBottom3.hidden = false;
		mWindowBottom3.SetPosition(new Vector2(518, 422));
		mWindowBottom3.SetDrawLayer(0);
		mWindowBottom3.SetZ(-750);

		CreateToutieSpritesAndAnim();
		CreateCatSpritesAndAnim();
		// Random.Range with int arguments excludes the upper bound, so random is 0, 1 or 2 and
		// every case below is reachable; exactly one left character is built, which Update relies
		// on.
		int random = Random.Range(0,3);
		switch(random)
		{
		case 0:
			CreateSenmoutSpriteAndAnim();
			break;
		case 1:
			CreateHattieSpriteAndAnim();
			break;
		case 2:
			CreateHappouSpriteAndAnim();
			break;
		}
	}

	private void CreateToutieSpritesAndAnim()
	{
		mToutiBody = SpriteSet.InstanciateSprite(SpriteSheet.main_menu_perso.touti_body);
		mToutiBody.hidden = false;
		mToutiBody.SetPosition(new Vector2(825, 374));
		mToutiBody.SetDrawLayer(-1);
		mToutiBody.SetZ(-775);	

		mToutiEyeAnimation = new MenuGUIAnimatedObject();
		// Placed at the same position as Touti's body sprite, (825, 374), so the animation frames
		// line up over it.
		mToutiEyeAnimation.Init(SpriteSheet.main_menu_perso.touti_anim.ToString(),
								new Vector2(825, 374),
								2, -776);
		mToutiEyeAnimation.AddSpriteAnimation("_default", 5, 10);

		mToutiMovingEyes = new EyeMovingCharacter();
		mToutiMovingEyes.Init(SpriteSheet.main_menu_perso.touti_right_eye.ToString(),
							  SpriteSheet.main_menu_perso.touti_left_eye.ToString(),
							  SpriteSheet.main_menu_perso.touti_eyes_bg.ToString(),
								new Vector2(980, 496),
								new Vector2(936, 512),
								new Vector2(28, 79),
								-774
							);				
		// Set Toutie's "daydreaming" eye positions
		Vector2[] dayDreamEyePos = new Vector2[5];
		dayDreamEyePos[0] = new Vector2(0, 0);
		dayDreamEyePos[1] = new Vector2(868, 629);
		dayDreamEyePos[2] = new Vector2(311, 658);
		dayDreamEyePos[3] = new Vector2(761, 141);
		dayDreamEyePos[4] = new Vector2(149, 333);
		
		// Receives the five day-dream positions built above; only Touti gets this free-looking
		// setup.
		mToutiMovingEyes.SetFreeLookingEye(dayDreamEyePos, 3, 15);
	}

	private void CreateCatSpritesAndAnim()
	{	
		mCatEyeAnimation = new MenuGUIAnimatedObject();
		mCatEyeAnimation.Init(SpriteSheet.main_menu_perso.cat_anim.ToString(),
								new Vector2(825, 375),
								4, -776);
		mCatEyeAnimation.AddSpriteAnimation("_default", 5, 10);
		// Ties the purring sound to each start of the cat's default animation.
		mCatEyeAnimation.PlaySoundOnAnimStart("_default", "009_cat_purring");
		
		// The cat has no separate body sprite here, only its animation and its moving eyes.
		mCatMovingEyes = new EyeMovingCharacter();
		mCatMovingEyes.Init(SpriteSheet.main_menu_perso.cat_right_eye.ToString(),
							  SpriteSheet.main_menu_perso.cat_left_eye.ToString(),
							  SpriteSheet.main_menu_perso.cat_eyes_bg.ToString(),
								new Vector2(900, 612),
								new Vector2(860, 612),
								new Vector2(33, 80),
								-774
							);	
	}

	private void CreateSenmoutSpriteAndAnim()
	{
		mLeftCharacterBody = SpriteSet.InstanciateSprite(SpriteSheet.main_menu_perso.senmout_body);
		mLeftCharacterBody.hidden = false;
		mLeftCharacterBody.SetPosition(new Vector2(-1, 98));
		mLeftCharacterBody.SetDrawLayer(-1);
		mLeftCharacterBody.SetZ(-742);

		mLeftCharacterEyeAnimation = new MenuGUIAnimatedObject();
		mLeftCharacterEyeAnimation.Init(SpriteSheet.main_menu_perso.senmout_anim.ToString(),
										new Vector2(-1, 98),
										2, -743);
		mLeftCharacterEyeAnimation.AddSpriteAnimation("_default", 5, 10);

		mLeftCharacterMovingEyes = new EyeMovingCharacter();
		mLeftCharacterMovingEyes.Init(SpriteSheet.main_menu_perso.senmout_right_eye.ToString(),
							  SpriteSheet.main_menu_perso.senmout_left_eye.ToString(),
							  SpriteSheet.main_menu_perso.senmout_eyes_bg.ToString(),
								new Vector2(124, 161),
								new Vector2(154, 170),
								new Vector2(0, 0),
								-741
							);	
		// Each left character gets its own small eye offset: Senmout (-1, 2), Hattie (-2, 0),
		// Happou (-4, 2).
		mLeftCharacterMovingEyes.SetEyeOffsetFromCenter(new Vector3(-1, 2, 0));
	}

	private void CreateHattieSpriteAndAnim()
	{
		mLeftCharacterBody = SpriteSet.InstanciateSprite(SpriteSheet.main_menu_perso.hattie_body);
		mLeftCharacterBody.hidden = false;
		mLeftCharacterBody.SetPosition(new Vector2(-2, 130));
		mLeftCharacterBody.SetDrawLayer(-1);
		mLeftCharacterBody.SetZ(-742);

		mLeftCharacterEyeAnimation = new MenuGUIAnimatedObject();
		mLeftCharacterEyeAnimation.Init(SpriteSheet.main_menu_perso.hattie_anim.ToString(),
										new Vector2(-2, 126),
										2, -743);
		mLeftCharacterEyeAnimation.AddSpriteAnimation("_default", 5, 10);

		mLeftCharacterMovingEyes = new EyeMovingCharacter();
		mLeftCharacterMovingEyes.Init(SpriteSheet.main_menu_perso.hattie_right_eye.ToString(),
							  SpriteSheet.main_menu_perso.hattie_left_eye.ToString(),
							  SpriteSheet.main_menu_perso.hattie_eyes_bg.ToString(),
								new Vector2(150, 234),
								new Vector2(115, 231),
								new Vector2(0, 20),
								-741
							);	
		mLeftCharacterMovingEyes.SetEyeOffsetFromCenter(new Vector3(-2, 0, 0));
	}

	private void CreateHappouSpriteAndAnim()
	{
		mLeftCharacterBody = SpriteSet.InstanciateSprite(SpriteSheet.main_menu_perso.hapou_body);
		mLeftCharacterBody.hidden = false;
		mLeftCharacterBody.SetPosition(new Vector2(-5, 224));
		mLeftCharacterBody.SetDrawLayer(-1);
		mLeftCharacterBody.SetZ(-742);

		mLeftCharacterEyeAnimation = new MenuGUIAnimatedObject();
		mLeftCharacterEyeAnimation.Init(SpriteSheet.main_menu_perso.hapou_anim.ToString(),
										new Vector2(-4, 224),
										2, -743);
		mLeftCharacterEyeAnimation.AddSpriteAnimation("_default", 5, 10);

		mLeftCharacterMovingEyes = new EyeMovingCharacter();
		mLeftCharacterMovingEyes.Init(SpriteSheet.main_menu_perso.hapou_right_eye.ToString(),
							  SpriteSheet.main_menu_perso.hapou_left_eye.ToString(),
							  SpriteSheet.main_menu_perso.hapou_eyes_bg.ToString(),
								new Vector2(183, 331),
								new Vector2(143, 320),
								new Vector2(0, 0),
								-741
							);	
		mLeftCharacterMovingEyes.SetEyeOffsetFromCenter(new Vector3(-4, 2, 0));
	}

	public void Update()
	{
		// Only mWindowBottom has Transform called each frame; the other background sprites are
		// only set up once in CreateSprites.
		mWindowBottom.Transform();
				
		mToutiMovingEyes.Update();
		mToutiEyeAnimation.Update();

		mCatMovingEyes.Update();
		mCatEyeAnimation.Update();

		// Valid for whichever left character was chosen, because all three creator methods fill
		// these fields.
		mLeftCharacterMovingEyes.Update();
		mLeftCharacterEyeAnimation.Update();
		
		timer.Update();
		// The null check skips frames with nothing assigned. Clearing the field afterwards means a
		// later frame with the timer still at or above zero does not call it again.
		if (timer.getTime() >= 0 && endOfAnimation != null)
		{
			endOfAnimation();
			endOfAnimation = null;
		}
	}
}
