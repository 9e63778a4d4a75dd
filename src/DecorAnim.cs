/*
 * Drives one animated decor sprite described by a DecorAnimInfo. SetAnimInfo must run first: it
 * creates the sprite, adjusts the frequencies and picks a mode: idle, looping, or played on
 * demand. Each frame, Update either slides a wave sprite toward its destination or, when a timer
 * passes a randomly drawn delay, replays the animation or a click animation. Clicks through
 * OnHitByRayCast trigger the same playback and restart the delay. A looping sound follows the
 * pause state, and an optional random sound runs on its own timer.
 */
using UnityEngine;

// represent an animation in a decor
public class DecorAnim : MonoBehaviour {
	
	// Private constants
	private const float SPEED = 180.0f;
	
	// Private members
	private Sprite mSprite;
	private DecorAnimInfo mAnimInfo;
	private Timer mTimer = new Timer();
	private int mCurrentFrequency;
	private string mIdleAnim = string.Empty;
	private AudioSource mLoopSound;
	
	// for random sounds
	private int mCurrentRandomSoundFrequency;
	private Timer mRandomSoundTimer = new Timer(); 

	//translation
	private bool mContainsIdle;
	private bool mIsAnimPlaying;
	/// <summary>
	/// Reference-point offset of the last animation started. It is used to shift the sprite's
	/// centre when switching animations.
	/// </summary>
	private Vector2 mSpecificAnimationOffset = new Vector2(9999,9999);
	
	// M E T H O D S

	// initialise animation
	public void SetAnimInfo(DecorAnimInfo animInfo)
	{
		mAnimInfo = animInfo;
		mSprite = SpriteSet.InstanciateAnimatedSprite(mAnimInfo.spriteName);
		mSprite.SetPosition(mAnimInfo.position);
		mSprite.SetZ(-720);
		mSprite.SetDrawLayer(mAnimInfo.layer);
		
		//correct wrong frequences
		if(animInfo.maxFrequency > 0 && animInfo.minFrequency == 0)
			animInfo.minFrequency = 1;
		
		// Example: min 3, max 2 gives max 4. Min 0, max 5 first becomes min 1; max 5 then stays,
		// since it already exceeds 1.
		if(animInfo.minFrequency > 0 && animInfo.maxFrequency <= animInfo.minFrequency)
			animInfo.maxFrequency = animInfo.minFrequency + 1;
		
		//Set waves specifific animations
		if(animInfo.spriteName == "big_wave" || animInfo.spriteName == "small_wave")
		{
			animInfo.speedVariation = 0.125f;
			// Waves travel 56 units left of their start point.
			animInfo.destination = animInfo.position + new Vector2(-56,0);			
			mSprite.SetZ(-599);
		}
		
		//Set zebu specific animations
		if(mAnimInfo.spriteName == "stegosaurus" || mAnimInfo.spriteName == "dodo" || mAnimInfo.spriteName == "fennec" || mAnimInfo.spriteName == "hippopotame")
		{
			//search for a potential idle animation
			foreach(string name in mSprite.AnimationNames)
			{
				if(name.Contains("idle")&& !name.Contains("idle_click"))
				{
					mContainsIdle = true;
					mIdleAnim = name;
					break;
				}
			}
			
			//Add a collider to make the sprite touchable
			if(!ConfigSwitcher.IsLevelEditor)
			{
				BoxCollider collider = this.gameObject.AddComponent<BoxCollider>();
				// The collider is sized by the sprite scale, and the object is moved to the origin
				// so the centre, with y flipped to world space, lands on the sprite.
				collider.size = mSprite.CurrentSpriteoid.spriteSize * mSprite.manager.Infos.Scale;
				this.gameObject.transform.position = Vector3.zero;
				collider.center = new Vector3(mSprite.GetCenterPosition().x, -mSprite.GetCenterPosition().y, 1.0f);
			}
		}
		
		if(mContainsIdle)
		{
			mSprite.PlayAnim(mIdleAnim, true);
            mSpecificAnimationOffset = mSprite.ReferencePointOffset;
		}  
		else if(mAnimInfo.loop)
		{
			// play animation 
			mSprite.PlayAnim(mAnimInfo.animName, true);
		}
		else
		{
			//Hide waves
			if(mAnimInfo.spriteName == "big_wave" || mAnimInfo.spriteName == "small_wave")
			{
				mSprite.hidden = true;
			}
			mSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(this.AnimComplete));
		}
		// timer
		ResetTimer();
		// Overrides the delay ResetTimer may have drawn with a first delay drawn from 5 up to
		// minFrequency.
		mCurrentFrequency = Random.Range(5, mAnimInfo.minFrequency);
		
		// sound
		InitRandomSound();
		
		// loop sound
		if(!string.IsNullOrEmpty(mAnimInfo.loopSoundName))
			mLoopSound = AudioManager.PlayLoopingSFX(mAnimInfo.loopSoundName);
	}
	
	private void Disable()
    {
		if(mLoopSound != null)
		{
			AudioManager.StopLoopingSFX(mLoopSound);
		}
    }

	private void InitRandomSound()
	{
		mRandomSoundTimer.resetTime();
		mRandomSoundTimer.startTime();
		
		// Unity's integer Random.Range excludes the max, so min 3 and max 6 yields 3, 4 or 5.
		if(!string.IsNullOrEmpty(mAnimInfo.randomSoundName))
			mCurrentRandomSoundFrequency = Random.Range(mAnimInfo.randomSoundMinFrequency, mAnimInfo.randomSoundMaxFrequency);
	}
	
	private void UpdateRandomSound()
	{
		//same code for both anims
		mRandomSoundTimer.Update();
		// After playing, InitRandomSound restarts the timer and draws a new delay.
		if(!string.IsNullOrEmpty(mAnimInfo.randomSoundName) && mRandomSoundTimer.getTime() >= mCurrentRandomSoundFrequency)
		{
			AudioManager.PlaySFX(mAnimInfo.randomSoundName);
			InitRandomSound();
		}
	}
	
	// get methods
	public DecorAnimInfo GetAnimInfo() { return mAnimInfo; }
	public Sprite GetSprite() { return mSprite; }
	
	// update sprite : for wave anim
	private void Update()
	{
		//force draw layers while editing for more readibility
		if(ConfigSwitcher.IsLevelEditor)
		{
			mSprite.SetZ(-599);
		}
		//know if its a loop anim
		if(mAnimInfo.speedVariation> 0 && !ConfigSwitcher.IsLevelEditor)
			UpdateFrequenceTranslateAnim();
		else
			UpdateFrequenceLoopAnim();
		
		//sound
		UpdateSound();
	}
	
	void UpdateSound()
	{
        if(mLoopSound != null)
		{
			// The looping sound is paused while the game is paused and resumed once the pause
			// ends.
			if(PauseManager.Instance().IsPauseActivated())
			{
				mLoopSound.audio.Pause();
			}
            else if(!mLoopSound.audio.isPlaying)
			{
                mLoopSound.audio.Play();
			}
		}
	}
	
	// update sprite : for all loop anims
	public void UpdateFrequenceLoopAnim()
	{
		// Idle sprites count time continuously. Other sprites count only while their animation is
		// not playing, so the delay starts after the previous play.
		if(mContainsIdle)
		{
			mTimer.Update();
			
			if(ConfigSwitcher.IsLevelEditor)
			{
				mTimer.ForceUpdate();
			}
		}  
		else if(!mSprite.IsAnimPlaying(mAnimInfo.animName))
		{
			mTimer.Update();
			
			if(ConfigSwitcher.IsLevelEditor)
			{
				mTimer.ForceUpdate();
			}
		}

		if(mTimer.getTime() >= mCurrentFrequency)
		{
			if(mAnimInfo.spriteName == "big_wave" || mAnimInfo.spriteName == "small_wave")
			{
				mSprite.hidden = false;
			}
			
			if(mContainsIdle)
			{
				PlayClickAnim();
			}
			else
			{
				mSprite.PlayAnim(mAnimInfo.animName,true);
				mSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(this.AnimComplete));
			}
			
			
			//one sound max at a time
			if(!string.IsNullOrEmpty(mAnimInfo.actionSoundName))
			{
				AudioManager.PlaySFX(mAnimInfo.actionSoundName);
			}
			
			ResetTimer();
		}
		
		UpdateRandomSound();
	}
	
	// update sprite : for wave anim
	public void UpdateFrequenceTranslateAnim()
	{
		// The delay only counts while the wave sits within 1 unit of its start.
		if((mSprite.GetPosition() - mAnimInfo.position).sqrMagnitude <= 1)
		{
			mTimer.Update();
		}

		if(mTimer.getTime() > mCurrentFrequency)
		{
			// Prevents the sound and animation from restarting on every frame of the same trip.
			if(!mIsAnimPlaying)
			{
				//play sound
				if(!string.IsNullOrEmpty(mAnimInfo.actionSoundName))
				{
					AudioManager.PlaySFX(mAnimInfo.actionSoundName);
				}
				mSprite.PlayAnim(mAnimInfo.animName,true);
				mSprite.hidden = false;
				mIsAnimPlaying= true;
				InitRandomSound();
			}
			
			if(mAnimInfo.speedVariation > 0)
			{
				// The direction points from the destination to the sprite, so subtracting it moves
				// the sprite toward the destination. With speedVariation 0.125 the speed is 180 ×
				// 0.125 = 22.5 units per second, so the 56-unit wave trip takes about 2.5 seconds.
				Vector2 vec = NormalizeVector2(mSprite.GetPosition() - mAnimInfo.destination);
                mSprite.SetPosition(mSprite.GetPosition() - vec * SPEED * mAnimInfo.speedVariation * Time.smoothDeltaTime, false);
                mSprite.SetZ(-599);
				
				//random sound
				UpdateRandomSound();	
			}
			
			//finish translate
			if ((mSprite.GetPosition() - mAnimInfo.destination).sqrMagnitude <= 36)
			{
				//hide wave
				mSprite.hidden = true;
				mSprite.StopAnim();
				mIsAnimPlaying = false;
				mSprite.SetPosition(mAnimInfo.position);
				ResetTimer();
			}
		}


	}
	
	public void AnimComplete()
	{		
		//hide waves
		if(mAnimInfo.spriteName == "big_wave" || mAnimInfo.spriteName == "small_wave")
		{
			mSprite.hidden = true;
		}
		
		mSprite.StopAnim();
	}
	public void IdleAlternateComplete()
	{
		if(mContainsIdle)
		{
			mSprite.PlayAnim(mIdleAnim, true);
			// Shifting the centre by the change in reference offset keeps the sprite in place as
			// the animation changes.
			mSprite.SetCenterPosition(mSprite.GetCenterPosition() + (mSprite.ReferencePointOffset - mSpecificAnimationOffset));
            mSpecificAnimationOffset = mSprite.ReferencePointOffset;
		}
	}
	
	public void OnHitByRayCast(int nbHits)
	{
		if(mContainsIdle)
		{
			PlayClickAnim();
		}
		else
		{
			if(!string.IsNullOrEmpty(mAnimInfo.actionSoundName) && !mSprite.IsAnimPlaying(mAnimInfo.animName))
			{
				AudioManager.PlaySFX(mAnimInfo.actionSoundName);
			}
	        mSprite.PlayAnim(mAnimInfo.animName,true);
	        mSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(this.AnimComplete));
		}
		
        // The sprite's name is reported on every click, whatever animation plays.
        AchievementManager.Instance().EventOnAnimalClicked(GetSprite().Name);
		
		ResetTimer();
	}
	
	private void PlayClickAnim()
	{
		// Plays the first animation whose name contains "idle_click" once. Its completion returns
		// the sprite to idle through IdleAlternateComplete. If no such animation exists, nothing
		// plays.
		foreach(string name in mSprite.AnimationNames)
		{
			if(name.Contains("idle_click"))
			{
				if(!string.IsNullOrEmpty(mAnimInfo.actionSoundName) && !mSprite.IsAnimPlaying(name))
				{
					AudioManager.PlaySFX(mAnimInfo.actionSoundName);
				}
				mSprite.PlayAnim(name,false);
				mSprite.SetCenterPosition(mSprite.GetCenterPosition() + (mSprite.ReferencePointOffset - mSpecificAnimationOffset));
				mSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(this.IdleAlternateComplete));
				break;
			}//the sprite is supposed to only have one idle anim
		}
		//update offset no matter what
        mSpecificAnimationOffset = mSprite.ReferencePointOffset;
	}
	
	private void ResetTimer()
	{
		// A new delay is drawn only when both frequencies are positive. Otherwise the timer and
		// delay are left unchanged.
		if(mAnimInfo.minFrequency > 0 && mAnimInfo.maxFrequency > 0)
		{
			mCurrentFrequency = Random.Range(mAnimInfo.minFrequency, mAnimInfo.maxFrequency);
			mTimer.resetTime();
			mTimer.startTime();
		}
	}

	/// <summary>
	/// A zero vector is returned unchanged to avoid dividing by zero when the sprite is exactly at
	/// its destination.
	/// </summary>
	private static Vector2 NormalizeVector2(Vector2 vector)
	{
		float norme = Mathf.Sqrt((vector.x * vector.x) + (vector.y * vector.y));
		if (norme != 0)
		{
			return new Vector2(vector.x / norme, vector.y / norme);
		}
		else
		{
			return vector;
		}
	}
}
