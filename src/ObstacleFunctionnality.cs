/*
 * Supplies the behaviour of obstacle buildings: it picks a default sprite per obstacle type, finds
 * a route node near the obstacle, plays nomad feeding and crocodile splash animations, and takes
 * the obstacle out of the route graph when it is destroyed. PlayCrocoAnim and UpdateFunctionnality
 * share mSynchTimer, mAnimationPLayed and mCrocoAnimName. The first arms the timer and picks the
 * animation name, and the second plays that animation once TIME_TO_WAIT has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using RouteEngine;
using ResourceTable = BuildingItemInfo.ResourceTable;

public partial class Building
{
    public partial class ObstacleFunctionnality : Building.BaseFunctionnality
    {
        /// <summary>
        /// Chooses the sprite by building type. Nomad, crocodile and rock obstacles get animated
        /// sprites, and the nomad one starts its idle at a random point. Any type not listed falls
        /// back to a sprite named after Info.buildingType.
        /// </summary>
        public override Sprite GetBuildingInfoDefaultSprite(BuildingInfo Info)
        {
            if (Info.buildingTypeID == BuildingTypeID.Nomad_Obstacle)
            {
                Sprite tSprite = SpriteSet.InstanciateAnimatedSprite("plant", true);
                tSprite.PlayAnimRandom("idle_bottom");
                return tSprite;
            }
            else if (Info.buildingTypeID == BuildingTypeID.Bridge_Obstacle)
            {
                return (SpriteSet.InstanciateSprite(SpriteSheet.buildings.bridge_broken, true));
            }
            else if (Info.buildingTypeID == BuildingTypeID.Bridge_Repaired)
            {
                return (SpriteSet.InstanciateSprite(SpriteSheet.buildings.bridge, false));
            }
            else if (Info.buildingTypeID == BuildingTypeID.Crocodile_Obstacle)
            {
                return (SpriteSet.InstanciateAnimatedSprite(SpriteSheet.characters_croco.croco, true));
            }
            else if (Info.buildingTypeID == BuildingTypeID.Rock_Obstacle)
            {
                return (SpriteSet.InstanciateAnimatedSprite(SpriteSheet.buildings.fallencomet, true));
            }
            else
            {
                return (SpriteSet.InstanciateSprite(Info.buildingType, true));
            }
        }

        public override Location GetAvailableLocation()
        {
            // Needs at least one entry in Obstacle.Pairs, since the search starts from the first
            // pair's A position; the big cavern location and 1.0 are passed through to the route
            // engine.
            return (RouteEngine.RouteEngine.FindClosestAvailableNode(Obstacle.Pairs[0].A.Position, BuildingManager.GetBigCavernLocation(), 1.0f));
        }

        public override void CleanSprites()
        {
            base.CleanSprites();
            mObstacleSpritesCleaned = true;
        }

        public void PlayNomadAnim(CharacterDirection direction)
        {
            // Each direction plays the feeding animation named for the opposite side, so Right
            // plays feeding_left. A direction outside these four plays nothing.
            switch (direction)
            {
                case CharacterDirection.Bottom:
                    mOwner.mConstructingSprite.PlayAnim("feeding_top", true);
                    break;
                case CharacterDirection.Right:
                    mOwner.mConstructingSprite.PlayAnim("feeding_left", true);
                    break;
                case CharacterDirection.Left:
                    mOwner.mConstructingSprite.PlayAnim("feeding_right", true);
                    break;
                case CharacterDirection.Top:
                    mOwner.mConstructingSprite.PlayAnim("feeding_bottom", true);
                    break;
            }
        }

        public void PlayCrocoAnim(CharacterDirection direction)
        {
            // Restarting the timer and clearing mAnimationPLayed lets UpdateFunctionnality play
            // the chosen splash once TIME_TO_WAIT has elapsed from this call.
            mSynchTimer.resetTime();
            mSynchTimer.startTime();
            AudioManager.PlaySFX("087_croc_chased");
            mAnimationPLayed = false;

            // Bottom and Top map to the opposite splash names, while Left and Right keep their
            // own. Any other direction leaves the previous mCrocoAnimName in place.
            switch (direction)
            {
                case CharacterDirection.Bottom:
                    mCrocoAnimName = "splash_top";
                    break;
                case CharacterDirection.Right:
                    mCrocoAnimName = "splash_right";
                    break;
                case CharacterDirection.Left:
                    mCrocoAnimName = "splash_left";
                    break;
                case CharacterDirection.Top:
                    mCrocoAnimName = "splash_bottom";
                    break;
            }
        }

        public override void UpdateFunctionnality()
        {
            mSynchTimer.Update();
            // The flag limits the splash to one play per PlayCrocoAnim call, even though the timer
            // keeps running. The sprite is recentred after the animation is switched.
            if (mSynchTimer.getTime() >= TIME_TO_WAIT && mAnimationPLayed == false)
            {
                mOwner.mConstructingSprite.PlayAnim(mCrocoAnimName, false);
                mOwner.SetSpriteCenterPosition(ref mOwner.mConstructingSprite);
                mAnimationPLayed = true;
            }
            base.UpdateFunctionnality();
        }

        public void DestroyObstacle(bool isBridge, bool isLoadingPhase)
        {
            // The obstacle is removed from the route graph before UpdateAccessibleBuildings can
            // run, and the owner's box collider is destroyed as well.
            RouteEngine.RouteEngine.Remove(Obstacle);
            mIsObstacleDestroyed = true;
            GameObject.Destroy(mOwner.GetComponent<BoxCollider>());

            //if we're currently in the loadingScreen we don't have to calculate
            //accessible buildings right away
            if (isLoadingPhase == false)
            {
                BuildingManager.Instance().UpdateAccessibleBuildings();
            }
        }
    }
}
