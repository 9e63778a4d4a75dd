public partial class Building
{
    public class CrocoDestroyState : ObstacleDestroyState
    {
        public CrocoDestroyState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Destroy_Croco;
            mBuildingStateFamilyID = BuildingStateFamilyID.Destroy;
        }
        /// <summary>
        /// Base entry runs first. The owner's constructing sprite then loops its idle_bottom
        /// animation, so that sprite must exist by this point.
        /// </summary>
        public override void EnterState()
        {
            base.EnterState();
            mOwner.mConstructingSprite.PlayAnim("idle_bottom", true);
			mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
        }
        /// <summary>
        /// Leaving the state counts as clearing the crocodile for both objectives and achievements.
        /// </summary>
        public override void ExitState()
        {
            base.ExitState();
            ObjectiveEventManager.Instance().OnEventCrocodileCleared();
            AchievementManager.Instance().EventOnCrocodileScared();
        }
    }
}
