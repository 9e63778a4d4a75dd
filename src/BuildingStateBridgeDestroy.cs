public partial class Building
{
    /// <summary>
    /// Repair of a broken bridge. The repaired bridge and its front part fade in over the scaled
    /// build time, then the building becomes Bridge_Repaired and returns to Idle.
    /// </summary>
    public class BridgeDestroyState : ObstacleDestroyState
    {
        /// <summary>
        /// Separate front piece drawn on layer 2, while the main bridge preview uses layer 1. This
        /// state owns it and removes it on exit or in CleanSprites.
        /// </summary>
        private Sprite mBridgeFrontPartSprite = null;
        public BridgeDestroyState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Destroy_Bridge;
            mBuildingStateFamilyID = BuildingStateFamilyID.Destroy;
        }

        public override void CleanSprites()
        {
            if (mBridgeFrontPartSprite != null)
            {
                Building.RemoveSprite(mBridgeFrontPartSprite);
                mBridgeFrontPartSprite = null;
            }
        }

        public override void EnterState()
        {
            // Calls EnterStateBaseFunction instead of base.EnterState, so ObstacleDestroyState's
            // own EnterState does not run for this state.
            EnterStateBaseFunction();

            // The timer starts only when it is not already running, so a restored repair continues
            // from its saved time.
            if (mDestroyTimer.IsTimerRunning() == false)
            {
                mDestroyTimer.startTime();
            }

            UnityEngine.Vector2 SmokeCenterPosition = mOwner.mCurrentSprite.GetCenterPosition();
            mOwner.StartSmoke(SmokeCenterPosition);

            mOwner.mConstructingSprite = SpriteSet.InstanciateSprite(SpriteSheet.buildings.bridge,true); 
            mOwner.mConstructingSprite.SetDrawLayer(1);

            mOwner.SetSpriteCenterPosition(ref mOwner.mConstructingSprite);
            mOwner.mConstructingSprite.SetColor(new UnityEngine.Color(0f, 0f, 0f, 0f));
            /* Bridge Front Sprite*/
            mBridgeFrontPartSprite = SpriteSet.InstanciateSprite(SpriteSheet.buildings.bridge_front,false);
            mBridgeFrontPartSprite.SetDrawLayer(2);
            mBridgeFrontPartSprite.SetColor(new UnityEngine.Color(0f, 0f, 0f, 0f));
            // The front part is offset vertically by the current sprite's height minus the front
            // sprite's height.
            mOwner.SetSpritePosition(ref mBridgeFrontPartSprite, new UnityEngine.Vector2(0, mOwner.mCurrentSprite.height - mBridgeFrontPartSprite.height));
            mBridgeFrontPartSprite.SetZ(mOwner.mConstructingSprite.GetZ() - 10);

            // Repair time is the build time multiplied by the character speedup factor; for
            // example, 40 seconds at 0.5 becomes 20.
            mActionDuration = CharacterManager.Instance().GetCharacterTypeSpeedup() * mOwner.GetBuildingInfo().TimeToBuildInSeconds;
        }

        public override void UpdateState()
        {
            mDestroyTimer.Update();

            // Once past the duration, both parts are shown at full alpha and the obstacle is
            // flagged destroyed. The building info then switches to the repaired bridge,
            // objectives and achievements are notified, and the current sprite is rebuilt from the
            // new info before returning to Idle.
            if (mDestroyTimer.getTime() > mActionDuration)
            {
                mBridgeFrontPartSprite.SetColor(new UnityEngine.Color(0f, 0f, 0f, 1.0f));
                mOwner.mConstructingSprite.SetColor(new UnityEngine.Color(0f, 0f, 0f, 1.0f));

                ObstacleFunctionnality tempObstacle = null;
                if (BaseFunctionnality.GetThisFunctionnality<ObstacleFunctionnality>(mOwner.BuildingFunctionnality, out tempObstacle))
                {
                    tempObstacle.mIsObstacleDestroyed = true;
                }
                mOwner.ChangeBuildingInfos(BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.Bridge_Repaired));

                ObjectiveEventManager.Instance().OnEventBridgeRepaired();
                AchievementManager.Instance().EventOnBridgeBuilt();
                mOwner.InstanciateCurrentSprite(mOwner.mBuildingInfo); 
                BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, default(TransitionData));
            }
            else
            {
                float value = 0;
                // The fade follows elapsed time over duration: 5 of 20 seconds gives alpha 0.25 on
                // both parts.
                value = (float)(UnityEngine.Mathf.Clamp01((float)mDestroyTimer.getTime() / (float)mActionDuration));
                mOwner.mConstructingSprite.SetColor(new UnityEngine.Color(0,0,0, 1.0f * value));
                mBridgeFrontPartSprite.SetColor(new UnityEngine.Color(0f, 0f, 0f, 1.0f * value));
            }

        }

        public override void ExitState()
        { 
            ExitStateBaseFunction(); 
            // On exit the payload is applied, not reverted. The selection is then dropped, the
            // smoke wound down, and both preview sprites freed.
            mOwner.Payload.Apply();
            mOwner.Payload = null; 
            if (mOwner.IsSelected())
            {
                mOwner.UnSelect();
            } 
            mOwner.StopSmoke();

            mOwner.mConstructingSprite.FreeSprite();
            mOwner.mConstructingSprite = null;

            if (mBridgeFrontPartSprite != null)
            {
                Building.RemoveSprite(mBridgeFrontPartSprite);
                mBridgeFrontPartSprite = null;
            }
        }
    }
}
