/*
 * Drives the pterodactyl sprite drawn over a quarry: a looping idle, occasional alternate idle
 * animations and a dig animation, all dropped once demolition starts. The sprite is created lazily
 * by either Start method or by the update, and mIsIdle picks between the idle cycle and digging.
 * While idle, mRandomIdleTimer counts up to a random wait of 10 to 14 seconds. When it expires,
 * the update hooks PlayAlternateAnim on the animation-complete delegate; that method plays an
 * alternate idle and hooks DelegateIdleAnim, which returns the sprite to the plain idle loop.
 */
using UnityEngine;
using System;
using ResourceTable = BuildingItemInfo.ResourceTable;

public partial class Building
{
    public class QuarryFunctionnality : Building.BaseFunctionnality
    {
        protected Sprite mPterodactyl;

        Timer mRandomIdleTimer = new Timer();
        float mRandomIdleWaitingDuration;
        bool mIsIdle = true;
        /// <summary>
        /// Once set, UpdateFunctionnality returns early, so no sprite is recreated after
        /// CleanSprites.
        /// </summary>
        bool mIsDemolishing;

        public QuarryFunctionnality(Building Owner)
            : base(Owner)
        {
        }

        public Sprite Pterodactyl
        {
            get { return mPterodactyl; }
            set { mPterodactyl = value; }
        }

        public override void CleanSprites()
        {
            if (mPterodactyl != null)
            {
                mPterodactyl.FreeSprite();
                mPterodactyl = null;
            }
        }

        public override void IsEnteringDemolishPhase()
        {
            mIsDemolishing = true;
            CleanSprites();
        }

        private void InitPterodactyl()
        {
            mPterodactyl = SpriteSet.InstanciateAnimatedSprite("pterodactyl_quarry", false);
            mPterodactyl.SetCenterPosition(mOwner.GetCenterPositionWithOffset2() + new Vector2(-8, -5));
            mPterodactyl.hidden = false;
        }

        public void StartPterodactylIdleAnim()
        {
            if (mPterodactyl == null)
                InitPterodactyl();

            // If the dig animation is still running, it is left to finish and DelegateIdleAnim
            // switches to the idle loop when it completes. Otherwise idle starts now and any
            // pending delegate is cleared.
            if (mPterodactyl.IsAnimPlaying("quarry_bottom"))
            {
                mPterodactyl.SetAnimCompleteDelegate(DelegateIdleAnim);
            }
            else
            {
                mPterodactyl.PlayAnim("idle_bottom", true);
                mPterodactyl.SetAnimCompleteDelegate(null);
            }

            mIsIdle = true;
            SetNextRandomAlternateAnim();
        }

        public void StartPterodactylDigAnim(float AnimRatio)
        {
            if (mPterodactyl == null)
                InitPterodactyl();

            mIsIdle = false;
            // The idle timer stays stopped during the dig; StartPterodactylIdleAnim resets it and
            // restarts it with a new wait.
            mRandomIdleTimer.stopTime();

            mPterodactyl.PlayAnim("quarry_bottom", false);
            mPterodactyl.SetAnimRatio(AnimRatio);
        }

        public override void UpdateFunctionnality()
        {
            base.UpdateFunctionnality();

            if (mIsDemolishing == true)
                return;

            if (mIsIdle == true)
            {
                // A quarry restored from a save entered no state, so it has no pterodactyl yet.
                if (mPterodactyl == null) StartPterodactylIdleAnim();
                if (mRandomIdleTimer.IsTimerRunning() == false)
                    mRandomIdleTimer.startTime();

                mRandomIdleTimer.Update();

                // Expiry does not interrupt the idle: the alternate animation starts when the
                // current idle loop completes, and a fresh 10 to 14 second wait is drawn at once.
                if (mRandomIdleTimer.getTime() > mRandomIdleWaitingDuration)
                {
                    mRandomIdleTimer.stopTime();
                    mPterodactyl.SetAnimCompleteDelegate(PlayAlternateAnim);
                    SetNextRandomAlternateAnim();
                }
            }

            if (mOwner.mCurrentSprite != null && mPterodactyl != null)
            {
                // Keeps the pterodactyl one Z unit below the building sprite's Z on every update.
                mPterodactyl.SetZ(mOwner.mCurrentSprite.GetZ() - 1);
            }
        }

        private void PlayAlternateAnim()
        {
            if (mPterodactyl != null)
            {
                float tRandomFloat = UnityEngine.Random.value;
                if (tRandomFloat < 0.5f)
                    mPterodactyl.PlayAnim("idle_alt2_bottom", true);
                else
                    mPterodactyl.PlayAnim("idle_alt1_bottom", true);

                mPterodactyl.SetAnimCompleteDelegate(DelegateIdleAnim);
            }
        }

        private void DelegateIdleAnim()
        {
            if (mPterodactyl != null)
            {
                mPterodactyl.PlayAnim("idle_bottom", true);
                mPterodactyl.SetAnimCompleteDelegate(null);
            }
        }

        private void SetNextRandomAlternateAnim()
        {
            mRandomIdleTimer.resetTime();
            mRandomIdleTimer.startTime();
            // Integer Range excludes the upper bound, so the wait is a whole number from 10 to 14
            // seconds.
            mRandomIdleWaitingDuration = UnityEngine.Random.Range(10, 15);
        }


    }
}
