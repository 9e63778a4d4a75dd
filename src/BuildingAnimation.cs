/*
 * Plays an animated overlay sprite over a building sprite, created from the same sprite name and
 * moved each frame to the building's center and to its Z plus an offset. SetAnimationInfo picks
 * one of three modes: a loop that starts at once, a random cycle, or nothing. The random cycle is
 * driven by completion callbacks: after a timer delay Update plays the intro, IntroFinished
 * switches to the loop, LoopCompleted counts loops before playing the outro, and OutroFinished
 * frees the sprite and restarts the timer. SetAnimationInfo must run before Update, which reads
 * mAnimInfo.
 */
using UnityEngine;

public class BuildingAnimation : MonoBehaviour {
	
	BuildingInfo 	mAnimInfo;
	int				mLoopCompleted;
	Sprite 			mBuildingSprite;
    Sprite			mAnimSprite;
	int				mZOffset;
	
	Timer			mRandomTimer = new Timer();
	float			mTimeToWait;
	bool			mIsAnimRunning = true;
	
	public void SetAnimationInfo(BuildingInfo info, Sprite buildingSprite)
	{
		mIsAnimRunning = true;
		mAnimInfo = info;
		mBuildingSprite = buildingSprite;
		
		if(mAnimSprite != null)
		{
			mAnimSprite.FreeSprite();
			mAnimSprite = null;
		}
		
		if(mAnimInfo.AnimLoop)
		{
			mAnimSprite = SpriteSet.InstanciateAnimatedSprite(buildingSprite.Name);
			mAnimSprite.PlayAnim("loop",true);
		}
		else if (mAnimInfo.AnimRandom)
		{
			ResetRandomTimer();
		}
		else
		{
			mIsAnimRunning = false;
		}

		// AnimFront gives a Z offset of -1, otherwise +1, relative to the building sprite.
		if(mAnimInfo.AnimFront)
			mZOffset = -1;
		else
			mZOffset = 1;
		
		// In random mode no sprite exists yet; Update creates it when the timer fires.
		if(mAnimSprite == null)
		{
			return;
		}
		
		mAnimSprite.SetPosition(buildingSprite.GetPosition());
		mAnimSprite.SetZ(mBuildingSprite.GetZ()+mZOffset);
	}
	
	public void ResetAnimation()
	{
		mRandomTimer.stopTime();
		mIsAnimRunning = false;
		if(mAnimSprite != null)
		{
			mAnimSprite.StopAnim();
			mAnimSprite.SetAnimCompleteDelegate(null);
			mAnimSprite.FreeSprite();
			mAnimSprite = null;
		}
	}

    public bool IsAnimationRunning
    {
        get {
            return mIsAnimRunning;
        }
    }
	
	void ResetRandomTimer()
	{
		// Float Random.Range includes both ends, so with delays of 2 and 5 the wait is any value
		// from 2 to 5.
		mTimeToWait = Random.Range(mAnimInfo.AnimRandomMinDelay,mAnimInfo.AnimRandomMaxDelay);
		mRandomTimer.resetTime();
		mRandomTimer.startTime();
	}
	
	public void IntroFinished()
	{
        mAnimSprite.PlayAnim("loop", true);
        mAnimSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(LoopCompleted));
	}
	
	public void LoopCompleted()
	{
		mLoopCompleted++;
		// With a repetition of 3, the outro starts when the third loop completes; a value of 1 or
		// less ends after the first loop.
		if(mLoopCompleted >= mAnimInfo.AnimRandomLoopRepetition)
		{
            mAnimSprite.PlayAnim("outro", true);
            mAnimSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(OutroFinished));
		}
	}
	
	public void OutroFinished()
	{
		mLoopCompleted = 0;
		mAnimSprite.StopAnim();
        mAnimSprite.SetAnimCompleteDelegate(null);
		mAnimSprite.FreeSprite();
		mAnimSprite = null;
		
		if(mAnimInfo.AnimRandom)
		{
			ResetRandomTimer();
		}
	}
	
	void Update()
	{
		mRandomTimer.Update();
		
		// mIsAnimRunning gates the trigger, so after ResetAnimation random playback stays off
		// until SetAnimationInfo is called again.
		if(mAnimInfo.AnimRandom && mRandomTimer.IsTimerRunning() && mRandomTimer.getTime() > mTimeToWait && mIsAnimRunning)
		{
			if(mAnimSprite != null)
			{
				mAnimSprite.FreeSprite();
				mAnimSprite = null;
			}
			
			mAnimSprite = SpriteSet.InstanciateAnimatedSprite(mBuildingSprite.Name);
			
			mLoopCompleted = 0;
            mAnimSprite.PlayAnim("intro", false);
            mAnimSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(IntroFinished));
			
			// Stopping the timer keeps the cycle from restarting mid-animation; OutroFinished
			// restarts it.
			mRandomTimer.stopTime();
		}
		
		if(mAnimSprite != null)
		{
			mAnimSprite.SetCenterPosition(mBuildingSprite.GetCenterPosition());
			mAnimSprite.SetZ(mBuildingSprite.GetZ()+mZOffset);
		}
	}
}
