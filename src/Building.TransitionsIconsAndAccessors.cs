/*
 * Drives a building's visible side and its exposed queries: cross-fading between sprites,
 * construction smoke and follow-up effects, the clickable status icon with optional text, and
 * accessors that mostly forward to the current state object. Each frame, Update ticks the overlay
 * sprites, the functionality and the state, then applies any select or unselect request raised
 * since the last frame. Smoke runs through a chain of animation-complete callbacks: intro, then
 * loop, then outro on StopSmoke, then an optional effects animation. Icons are rebuilt from
 * scratch by SetIcon and torn down by RemoveIcon, which also removes the hourglass. Serialization
 * stores the building as its unique id and snapshots sprite positions and accessibility before
 * saving.
 */
using System;
using UnityEngine; 

public partial class Building : MonoBehaviour
{
    #region Polymorphism
    /// <summary>
    /// Cross-fades to a new sprite over transitionTime. The new sprite starts at alpha 0 and is
    /// tweened linearly to 1 while the current sprite is tweened to 0. Only the incoming tween
    /// carries a completion callback, so transitionCompleted runs once and performs the swap; both
    /// sprites stay alive until then.
    /// </summary>
    public void StartTransition(string sprite, float transitionTime)
    {
        mConstructingSprite = SpriteSet.InstanciateSprite(sprite, true);
        this.SetSpriteCenterPosition(ref mConstructingSprite);
        mConstructingSprite.SetColor(new Color(0f, 0f, 0f, 0f));
        UnityTween unityTween = mConstructingSprite.GetGameObject().AddComponent<UnityTween>();

        unityTween.spriteAlphas = new TweenSpriteAlphaObject[1];
        TweenSpriteAlphaObject alpha0 = new TweenSpriteAlphaObject(mConstructingSprite);
        alpha0.delay = 0f;
        alpha0.ease = Ease.Linear;
        alpha0.totalTime = transitionTime;
        alpha0.tweenValue = 1f;
        alpha0.tweenCompleteDelegate = new BaseTweenObject.TweenCompleteDelegate(transitionCompleted);
        unityTween.spriteAlphas[0] = alpha0;
        unityTween.loopArray = false;

        // The outgoing sprite gets its own tween with no callback; it is freed by
        // transitionCompleted, not by this tween.
        unityTween = mCurrentSprite.GetGameObject().AddComponent<UnityTween>();

        unityTween.spriteAlphas = new TweenSpriteAlphaObject[1];
        alpha0 = new TweenSpriteAlphaObject(mCurrentSprite);
        alpha0.delay = 0f;
        alpha0.ease = Ease.Linear;
        alpha0.totalTime = transitionTime;
        alpha0.tweenValue = 0f;
        unityTween.spriteAlphas[0] = alpha0;
        unityTween.loopArray = false;
    }
    /// <summary>
    /// Runs when the fade-in completes. It frees the old sprite, promotes the constructing sprite
    /// to current, re-centres it and sets alpha to exactly 1 regardless of where the tween ended.
    /// mConstructingSprite is cleared so the same sprite is not held in two fields, and then the
    /// functionality is told the transition is over.
    /// </summary>
    public void transitionCompleted()
    {
        mCurrentSprite.FreeSprite();
        mCurrentSprite = mConstructingSprite;
        this.SetSpriteCenterPosition(ref mCurrentSprite);
        mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 1f));
        mConstructingSprite = null;
        BuildingFunctionnality.TransitionCompleted(); 
    }
    /// <summary>
    /// Forwards a sprucing request only when the state can take one. The big-cavern idle state
    /// starts it directly, and the burglary state interrupts the theft for it; in any other state
    /// the call does nothing.
    /// </summary>
    public void StartSpruceUp(SpruceType Type)
    {
        if(mCurrentState is Building.BigCavernIdleState)
        {
            Building.BigCavernIdleState tempState = mCurrentState as Building.BigCavernIdleState;
            tempState.StartSpruceUp(Type);
        }
        else if(mCurrentState is Building.BurglaryState)
        {
            Building.BurglaryState tempState = mCurrentState as Building.BurglaryState;
            tempState.StartSpruceUpDuringStealing(Type);
        }
    }
    /// <summary>
    /// Builds the preview sprite for the building about to be constructed. Any previous preview is
    /// freed first, so repeated calls do not leave an old sprite behind.
    /// </summary>
    public void InstantiateConstructingSprite(bool showSmoke, BuildingInfo NewBuildingInfo)
    { 
        if (mConstructingSprite != null)
        {
            mConstructingSprite.FreeSprite();
            mConstructingSprite = null;
        }

        // Embellishments and the three obstacle types use animated sprites: embellishments by
        // their own type name, obstacles by fixed sheets. Every other building gets a static
        // sprite named by its building type.
        if (NewBuildingInfo.IsEmbelish)
        {
            mConstructingSprite = SpriteSet.InstanciateAnimatedSprite(NewBuildingInfo.buildingType, true);
        }
        else if (NewBuildingInfo.buildingTypeID == BuildingTypeID.Rock_Obstacle)
        {
            mConstructingSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.buildings.fallencomet, true);
        }
        else if (NewBuildingInfo.buildingTypeID == BuildingTypeID.Crocodile_Obstacle)
        {
            mConstructingSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.characters_croco.croco, true);
        }
        else if (NewBuildingInfo.buildingTypeID == BuildingTypeID.Nomad_Obstacle)
        {
            mConstructingSprite = SpriteSet.InstanciateAnimatedSprite("plant", true);
        }
        else
            mConstructingSprite = SpriteSet.InstanciateSprite(NewBuildingInfo.buildingType, true);

        // Starts at alpha 0, invisible until its alpha is raised.
        mConstructingSprite.SetColor(new Color(0f, 0f, 0f, 0f));

        this.SetSpriteCenterPosition(ref mConstructingSprite);

        mConstructingSprite.SetDrawLayer(1);

        if (showSmoke)
        {
            // The smoke position is read from the preview's centre, which is only meaningful after
            // SetSpriteCenterPosition above.
            Vector2 SmokeCenterPosition = mConstructingSprite.GetCenterPosition();
            StartSmoke(SmokeCenterPosition);

        }
    }
	/// <summary>
	/// Restarts construction smoke. Any existing smoke sprite is freed, and a new one is placed 15
	/// units above CenterPosition and plays its one-shot intro; IntroFinished then switches it to
	/// the looping animation.
	/// </summary>
	public void StartSmoke(Vector2 CenterPosition)
	{ 
        if (mSmoke != null)
        {
            mSmoke.FreeSprite();
            mSmoke = null;
        }
		
		mSmoke = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.effects_over_building.construction_smoke);
		mSmoke.SetCenterPosition(CenterPosition + new Vector2(0, 15f));
		mSmoke.PlayAnim("intro" ,false); 
		// Depth comes from the current sprite: its negated centre y plus its reference-point y
		// offset, minus 2. For example, centre y 300 and offset 40 give a Z of -262. This reads
		// mCurrentSprite, so a current sprite must exist before smoke starts.
		mSmoke.SetZ(-mCurrentSprite.GetCenterPosition().y + mCurrentSprite.ReferencePointOffset.y -2f);
        mSmoke.SetAnimCompleteDelegate(IntroFinished);
	} 
	/// <summary>
	/// Does nothing without smoke. Otherwise the outro plays once and OutroFinished frees the
	/// sprite, so the smoke is not removed immediately.
	/// </summary>
	public void StopSmoke()
	{
        if (mSmoke != null)
        {
			mSmoke.PlayAnim("outro", false); 
			mSmoke.SetAnimCompleteDelegate(OutroFinished);
        }
	}
	/// <summary>
	/// Undoes the pending work. The payload is reverted and dropped, the icon is cleared, the state
	/// is told to cancel, and any character working for this building id is called off. Payload
	/// must be non-null here, because Revert is called on it directly.
	/// </summary>
	public void CancelAction()
	{ 
		Payload.Revert();
		Payload = null;
        this.RemoveIcon();
		mCurrentState.StartAction(BuildingAction.Cancel);
		CharacterManager.Instance().CancelAnyAction(mUniqueID);
	}
	#endregion Polymorphism
	#region UnityMethods 
	/// <summary>
	/// Per-frame driver. Overlay sprites (hourglass, selection marker and up to three upgrade-level
	/// markers) are transformed first, then the state logic runs, then queued selection changes are
	/// applied.
	/// </summary>
	public void Update()
	{ 
        if (mHourglass != null)
        { 
            mHourglass.Transform();
        }
        if (mSelected)
		{
			mSelectedSprite.Transform(); 
		} 
		// mBuildingUpgradeLevel is read at indexes 0 to 2, so it needs at least three slots; empty
		// slots are skipped.
		for (int i = 0; i < 3; i++)
			{
				if (mBuildingUpgradeLevel[i] != null)
				{
					mBuildingUpgradeLevel[i].Transform();
				}			
			}
		UpdateState();

		// With both flags set, the building flips: a selected one unselects and an unselected one
		// selects. Both flags are cleared afterwards, so a request lasts only one frame.
		if (mUnselectRequested && mSelected)
		{
			UnSelect(); 
		}
		else if (mSelectRequested && !mSelected)
		{
			Select();
		}
		mUnselectRequested = false;
		mSelectRequested = false; 

	}

	/// <summary>
	/// Functionality updates every frame. Once the level is complete, the smoke is wound down and
	/// the state is no longer ticked, so timers held by states stop advancing.
	/// </summary>
	private void UpdateState()
	{
        BuildingFunctionnality.UpdateFunctionnality();

        if (ObjectiveManager.LevelCompleted)
        {
            StopSmoke();
            mConstructingSprite = null;
        }
		else
		{
			if (mCurrentState != null)
			{
			    mCurrentState.UpdateState();
			}	
		} 
		
	}

	#endregion UnityMethods
	#region Delegate Methods

	/// <summary>
	/// Swaps the one-shot intro for the looping animation and clears the callback, so no completion
	/// handler stays attached to the loop.
	/// </summary>
	public void IntroFinished()
	{
		mSmoke.PlayAnim("loop", true);
        mSmoke.SetAnimCompleteDelegate(null);
	}
	/// <summary>
	/// End of the smoke chain. It frees the smoke, and if an effects animation name is set, it
	/// shows and plays that animation once, 20 units below the building's centre, at the current
	/// sprite's Z minus 1; EffectsFinished hides it afterwards.
	/// </summary>
	public void OutroFinished()
	{ 
        if (mSmoke != null)
        {
            mSmoke.FreeSprite();
            mSmoke = null;
        }
		if (!string.IsNullOrEmpty(mEffectsSpriteAnimName))
		{
			mEffectsSprite.hidden = false;
			mEffectsSprite.PlayAnim(mEffectsSpriteAnimName, false);
			this.SetSpriteCenterPosition(ref mEffectsSprite);
			mEffectsSprite.SetCenterPosition(mEffectsSprite.GetCenterPosition() - new Vector2(0, 20));
			mEffectsSprite.SetAnimCompleteDelegate(EffectsFinished);
			mEffectsSprite.SetZ(mCurrentSprite.GetZ() -1);
		}
		
	}
	/// <summary>
	/// Hides the effects sprite, puts it back on the building centre and stops the animation,
	/// undoing the 20-unit offset applied in OutroFinished.
	/// </summary>
	public void EffectsFinished()
	{ 
		mEffectsSprite.hidden = true; 
		this.SetSpriteCenterPosition(ref mEffectsSprite);
		mEffectsSprite.StopAnim(); 
	}
	#endregion Delegate Methods
	#region Radial Menu Methods

    /// <summary>
    /// Replaces the building's icon. The old icon and the hourglass are removed first, so only one
    /// icon exists at a time. In the level editor the old icon is still removed, but no new one is
    /// created.
    /// </summary>
    private void SetIcon(string name, string text, Vector2 textOffset)
    {


        RemoveIcon();

        if (ConfigSwitcher.IsLevelEditor == false)
        {
            mIconSprite = SpriteSet.InstanciateSprite(name);


            //add the component clic and send him this sprite
            BuildingIconClicked tempBuildingClicked = mIconSprite.GetGameObject().AddComponent<BuildingIconClicked>();
            //attach building to icon clicked:
            tempBuildingClicked.SetBuilding(this);
            //if it's a rent -> net the box collider
            if (name == "icon_rent")
            {
                // Only the rent icon gets a collider, sized to the sprite's width and height with
                // depth 1.
                BoxCollider tempBox = mIconSprite.GetGameObject().AddComponent<BoxCollider>();
                tempBox.size = new Vector3(mIconSprite.width, mIconSprite.height, 1);
            }

            // Icon position is the building centre plus the per-building icon offsets from
            // BuildingInfo, then clamped by CalculatetIPhonePosition.
            Vector3 pos = GetCenterPositionWithOffset2() + new Vector2(mBuildingInfo.IconOffsetX, mBuildingInfo.IconOffsetY);

            pos = CalculatetIPhonePosition(new Vector2(pos.x, pos.y),mIconSprite.height, mIconSprite.width) ;

            mIconSprite.SetCenterPosition((Vector2)pos);
            // Fixed depth -718, the same value ForceIPhonePosition reapplies.
            mIconSprite.SetZ(-718);
            mIconSprite.hidden = false;
            if (!string.IsNullOrEmpty(text))
            {
                // Optional label. A centred text prefab is parented to the icon at its
                // reference-point offset (with x negated) plus textOffset and scaled to 0.28. Its
                // material is registered with EclipseHandler, and RemoveIcon unregisters it.
                var resourceGo = Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlackCentered")) as GameObject;
                mIconTextObject = resourceGo;
                mIconTextObject.name = "ResourceText";
                mIconTextObject.tag = "InGameText";
                mIconTextMesh = mIconTextObject.GetComponent<TextMesh>();
                mIconTextMesh.text = text;
                mIconTextMesh.renderer.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlackInGame");
                mIconTextMesh.renderer.material.color = new Color(1, 1, 1);
                mIconTextMesh.transform.parent = mIconSprite.GetGameObject().transform;
                mIconTextMesh.transform.localPosition = new Vector3(-mIconSprite.ReferencePointOffset.x, mIconSprite.ReferencePointOffset.y, 0) + new Vector3(textOffset.x, textOffset.y, 0);
                mIconTextMesh.transform.localScale = new Vector3(0.28f, 0.28f, 1);
                mIconTextMesh.anchor = TextAnchor.MiddleCenter;

                EclipseHandler.Instance().RegisterMaterial(mIconTextMesh.renderer.sharedMaterial);
            }


        }
    }

    /// <summary>
    /// Reapplies the icon placement and depth with the same formula as SetIcon for an icon that
    /// already exists; without an icon it does nothing.
    /// </summary>
    public void ForceIPhonePosition()
    {

        if (mIconSprite != null)
        {
            Vector2 pos = GetCenterPositionWithOffset2() + new Vector2(mBuildingInfo.IconOffsetX, mBuildingInfo.IconOffsetY);
            pos = CalculatetIPhonePosition(new Vector2(pos.x, pos.y), mIconSprite.height, mIconSprite.width);
            mIconSprite.SetCenterPosition(pos);
            mIconSprite.SetZ(-718);

        }
    }

    /// <summary>
    /// Keeps an icon inside a screen margin when running on iPhone or simulating its screen space;
    /// elsewhere the position is returned unchanged. Every test reads the original position, not
    /// the adjusted one. Example: a 100x60 icon at (60,100) has a lower edge of 70, which is below
    /// 120, so y becomes 150. Its left edge of 10 is below 80, so x becomes 130. Its right edge of
    /// 110 passes. Because 10 &lt; 124 and 70 &lt; 154, the last rule moves y to 184, giving
    /// (130,184).
    /// </summary>
    private static Vector2 CalculatetIPhonePosition(Vector2 orig, float height, float width)
    {
        Vector2 pos = orig;
        if (Application.platform == RuntimePlatform.IPhonePlayer || (ConfigSwitcher.simulate_iPhoneScreenSpace))
        {
            if (orig.y - height / 2 < 120)
            {
                pos = new Vector2(pos.x, 120 + height / 2);
            }
            if (orig.x - width / 2 < 80)
            {
                pos = new Vector2(80 + width / 2, pos.y);
            }

            // Right margin: the icon's right edge must stay within 1024 - 34 = 990.
            if (orig.x + width / 2 > 1024 - 34)
            {
                pos = new Vector2(1024 - 34 - width / 2, pos.y);
            }

            // Hack to compensate building menu
            if (orig.x - width / 2 < 124 && orig.y - height / 2 < 154)
            {
                // This rule is checked last, so it overrides the y from the first rule whenever
                // both fire.
                pos = new Vector2(pos.x, 154 + height / 2);
            }

        }
        return pos;
    }


    /// <summary>
    /// This and the next two setters do nothing in the level editor or while mIconTextMesh is null.
    /// </summary>
    private void SetIconText(string text)
    {
        if (!ConfigSwitcher.IsLevelEditor && mIconTextMesh != null)
        {
            mIconTextMesh.text = text;
        }
    }
    private void SetIconTextScale(Vector3 textScale)
    {
        if ( !ConfigSwitcher.IsLevelEditor && mIconTextMesh != null)
        {
            mIconTextMesh.transform.localScale = textScale;
        }
    }
    private void SetIconTextColor(Color textColor)
    {
        if ( !ConfigSwitcher.IsLevelEditor && mIconTextMesh != null)
        {
            mIconTextMesh.renderer.material.color = textColor;
        }
    }

    /// <summary>
    /// Builds the icon, then replaces the label's default 0.28 scale and white colour set inside
    /// SetIcon with the given values.
    /// </summary>
    public void SetIconInfo(string name, string text, Vector2 textOffset, Vector3 textScale, Color textColor)
    {
        if ( !ConfigSwitcher.IsLevelEditor )
        {
            SetIcon(name, text, textOffset);
            SetIconTextScale(textScale);
            SetIconTextColor(textColor);
        }
    }

    /// <summary>
    /// Frees the icon sprite, unregisters the label material from EclipseHandler, destroys the
    /// label object and removes the rotating hourglass.
    /// </summary>
    public void RemoveIcon()
    {
        if (mIconSprite != null)
        {
            mIconSprite.FreeSprite();
            mIconSprite = null;
        }
        if (mIconTextMesh != null)
        {
            EclipseHandler.Instance().UnregisterMaterial(mIconTextMesh.renderer.sharedMaterial);
        }
        Destroy(mIconTextObject);
        this.RemoveRotatingHourglass(); 

    }

    #endregion Radial Menu Methods
    #region Accessors
    /// <summary>
    /// Prefers the description of the building the state is about to produce, such as a
    /// construction target, over the current building's description.
    /// </summary>
    public string GetDescription()
    {
        if (CurrentState.GetPendingBuildingInfo() != null)
        {
            return (CurrentState.GetPendingBuildingInfo()).Description;
        }
        return mBuildingInfo.Description;
    }

    /// <summary>
    /// Icon lookup order: an explicit override name first, then the pending building's icon, then
    /// the current building's. A missing state is logged and pauses the editor before the lookup
    /// continues.
    /// </summary>
    public string GetIconName()
    {
        if (!string.IsNullOrEmpty(mOverrideBuildingIcon))
        {
            return mOverrideBuildingIcon;
        }
        if (null == mCurrentState)
        {
            Debug.LogError("mCurrentState == null!"); 
            Debug.Break();
        } 

        BuildingInfo tempBuildingInfo = mCurrentState.GetPendingBuildingInfo();
        if (tempBuildingInfo != null)
        {
            return tempBuildingInfo.IconName;
        }
        else
            return mBuildingInfo.IconName;
            
    }

    /// <summary>
    /// These progress and colour queries forward to the current state, so their meaning changes
    /// with the state; DefaultCollectingState, for instance, reports rent progress as 1.
    /// </summary>
    public float GetRentProgress()
    {
        return CurrentState.GetRentProgress();
    }

    public float GetProgress()
    {
        return CurrentState.GetProgress();
    }
	public float GetTradeAvailableProgress()
	{
        return CurrentState.GetTradeAvailableProgress();
	}
    public ProgressBar.BarColor GetRentColor()
    {
        return CurrentState.GetRentColor();  
    }

	public ProgressBar.BarColor GetProgressBarColor()
	{
        return CurrentState.GetProgressBarColor();  
	} 

    public bool BuildingIsDirty()
    {
        return mIsDirty;
    }

    /// <summary>
    /// Route node for characters, computed once and cached in mLocation. Obstacles use the
    /// functionality's available location, but only once the obstacle exists; until then null is
    /// returned and the lookup is retried on the next call. Other buildings use the closest node to
    /// their centre found in the Bottom direction.
    /// </summary>
    public RouteEngine.Location GetLocation() 
    { 
        if (mLocation == null)
        {  
            if (BuildingFunctionnality is Building.ObstacleFunctionnality)
            {
                if ((BuildingFunctionnality as Building.ObstacleFunctionnality).Obstacle != null)
                {
                    mLocation = GetAvailableLocation(); 
                }
            } 
            else
            { 
                mLocation = RouteEngine.RouteEngine.FindClosestNode(GetCenterPositionWithOffset2(), RouteEngine.Direction.Bottom);
            }
        }
        return mLocation;
    }
    public RouteEngine.Location GetAvailableLocation()
    {
        return BuildingFunctionnality.GetAvailableLocation();
    }
    public bool IsAccessible()
    {
        return mIsAccessible;
    }
    public void SetAccessible(bool isAccessible)
    {
        // Menu info is refreshed only when the flag changes, but the icon and bar logic below runs
        // on every call.
        if (mIsAccessible != isAccessible)
        {
            mIsAccessible = isAccessible;
            UpdateMenuInfo();
        }
        
        // When the building is inaccessible and icons are enabled, the inaccessible icon replaces
        // any other icon, and both progress bars and the chip are hidden.
        if (mIsAccessible == false  && mShowIcon == true)
        {
            SetIcon("icon_inaccessible", string.Empty, Vector2.zero);
	        if ( mProgressBar != null)
			{
				mProgressBar.SetVisible(false);
			}
			if ( mCollectProgressBar != null)
			{
				mCollectProgressBar.SetVisible(false);
			}

            if (mProgressBarChip != null)
            {
                mProgressBarChip.hidden = true;
            }
        } 
        else 
        { 
			// Only the inaccessible icon is removed here; any other icon stays in place.
			if (mIconSprite != null && mIconSprite.Name == "icon_inaccessible")
            {
                RemoveIcon();
            }
            // A smoker that is not being destroyed shows its gold total on a steak-count icon with
            // the label scaled to 0.22.
            if (CurrentState.BuildingStateFamilyID != Building.BuildingStateFamilyID.Destroy && mBuildingInfo.buildingTypeID == BuildingTypeID.smoker)
            {
                BankingFunctionnality tempBanking = null;
                if (BaseFunctionnality.GetThisFunctionnality<BankingFunctionnality>(BuildingFunctionnality, out tempBanking))
                {
                    SetIcon("icon_count_steak", tempBanking.CurrentSmokerGoldTotal.ToString(), Vector2.zero);
                    SetIconTextColor(new Color(255, 255, 255));
                    SetIconTextScale(new Vector3(0.22f, 0.22f, 0.22f));
                }
            }
        }
        // The state re-evaluates the bars and chip after any hiding above, and then the joy amount
        // is recomputed.
        CurrentState.SetProgressBarAndChip();

		ResourceManager.Instance().UpdateJoyAmount();

    } 
    public void SetBuildingAnimation(string animation, bool loop)
    {
        mCurrentSprite.PlayAnim(animation, loop);
    }
    public Vector2 GetSize()
    { 
        return new Vector2(mCurrentSprite.width, mCurrentSprite.height); 
    }
    /// <summary>
    /// True only while in the training state for the given character type; every other case returns
    /// false.
    /// </summary>
    public bool IsTraining(CharacterType Type)
    {
        if (mCurrentState is Building.TrainingState)
        {
            Building.TrainingState tempTraining = mCurrentState as Building.TrainingState;
            if (tempTraining.TrainingCharacter == Type)
            {
                return true;
            }
        }
        return false;
    } 
    /// <summary>
    /// Scales a fraction to seconds for the state: 0.5 with 600 seconds between collections passes
    /// 300.
    /// </summary>
    public void SetRentProgress(float progress)
    {
        mCurrentState.SetRentProgress(progress * mBuildingInfo.TimeBetweenCollectionInSeconds);
    }
    #endregion Accessors
    #region Listener Pattern
    /// <summary>
    /// A building is serialized as its unique id alone. Deserialize parses the id back and asks
    /// BuildingManager for the building with that id. int.Parse throws on non-numeric text.
    /// </summary>
    public string Serialize()
    {
        return GetUniqueID().ToString();
    }
    public static object Deserialize(string s)
    {
        return BuildingManager.Instance().GetBuildingByID(int.Parse(s));
    }
    public string GetName()
    {
        return this.GetType().ToString();
    }

    /// <summary>
    /// Copies runtime values into the fields that get saved: sprite centres, only for sprites that
    /// exist, and accessibility. RestoreSerializedValues does the reverse and only repositions
    /// sprites that exist when it runs.
    /// </summary>
    public void PrepareSerialization()
    {
        if (mCurrentSprite != null)
        {
            mSerializeCenterPos = mCurrentSprite.GetCenterPosition();
        }

        if (mConstructingSprite != null)
        {
            mSerializeConstructingSpriteCenterPos = mConstructingSprite.GetCenterPosition();
        }

        mSerializeAccessible = mIsAccessible;

    }

    public void RestoreSerializedValues()
    {
        if (mCurrentSprite != null)
        {
            mCurrentSprite.SetCenterPosition(mSerializeCenterPos);
        }
        if (mConstructingSprite != null)
        {
             mConstructingSprite.SetCenterPosition(mSerializeConstructingSpriteCenterPos);
        }

        // Assigned directly rather than through SetAccessible, so no icon, menu or bar refresh
        // happens here.
        mIsAccessible = mSerializeAccessible;
    }
	#endregion Listener Pattern
}
