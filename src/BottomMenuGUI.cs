/*
 * Drives the bottom HUD bar: it shows the selected building's icon, name and description, and it
 * builds that building's buttons, progress bars and text from menu definitions parsed from a
 * config. SetCurrentMenu picks a menu ID. UpdateInfoSection and CreateMenuElements rebuild the
 * elements. UpdateInteractionSection runs every frame and swaps the menu for a progress menu while
 * the building is busy, or for a text menu while it is inaccessible. Scenario callbacks registered
 * in Start record which menu UIDs the tutorial has unlocked and place tutorial animations over
 * matching buttons. Rebuilding always frees the previous elements first, because mMenuElements
 * owns every created element.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;
using Asset;
using Object = UnityEngine.Object;

public class BottomMenuGUI : MonoBehaviour, IDisposable
{
    /// <summary>
    /// Values are compared against menu IDs read from the config and against button UIDs, for
    /// example MenuBuildSite (1014) and the two build-site submenus SubmenuHouse (2101) and
    /// SubmenuSpecial (2102), ProgressBar (2103) and InnaccessibleText (2106).
    /// </summary>
    public enum MenuUniqueID
    {
        MenuHouse1 = 1001,
        MenuHouse2 = 1005,
        MenuHouse3 = 1009,
        MenuBigCavern = 1013,
        MenuBuildSite = 1014,
        MenuQuarry = 1015,
        MenuQuarryOption_100 = 2015,
        MenuMarket = 1016,
        MenuPyramid1 = 1017,
        MenuSmoker = 1020,
        MenuEmbellishSite = 1021,
        MenuFountain = 1022,
        MenuStatue = 1023,
        MenuObelisk = 1024,
        MenuTree = 1025,
        MenuIncenseOffering = 1026,
        MenuRaeEye = 1027,
        MenuNomad = 3001,
        MenuRockObstacle = 1030,
        MenuTreasure = 2001,

        SubmenuHouse = 2101,
        SubmenuSpecial = 2102,

        ProgressBar = 2103,

        InnaccessibleText = 2106,

        HireWorkerMenu = 2011,
    }
    //Tutorial
    private bool mScenario_IsTutoTooltip = false;
    /// <summary>
    /// Set by scenario lock events. None sets it to true and Everything sets it to false.
    /// </summary>
    private bool mScenario_IsMenuControlled = false;
    /// <summary>
    /// Used as a set of unlocked menu UIDs: each key is stored with itself as its value, so only
    /// Contains matters.
    /// </summary>
    Hashtable mScenario_UnlockedMenu = new Hashtable();


    public readonly string DEV_LOADING_PATH = "http://dev.game-studio.example/pyramid/";

    private WWW www;

    /// <summary>
    /// Maps an int MENUID to its MenuInfo, filled by ParseConfig; a MENUID already present makes
    /// Hashtable.Add throw.
    /// </summary>
    private Hashtable MenuInfoTable = new Hashtable();

    /// <summary>
    /// Holds every element of the current menu as a mixed list of Button, ProgressBar,
    /// SplitProgressBar and TextMesh; FreeMenuElements destroys them and empties it.
    /// </summary>
    private IList<Object> mMenuElements = new List<Object>();

    private Sprite mBgSpriteLeftPart;
    private Sprite mBgSpriteRightPart;
    private Building mCurrentBuilding;
    /// <summary>
    /// Zero means no menu. UpdateInfoSection sets it to 0 when nothing is selected, and the
    /// interaction checks compare against it to avoid rebuilding the same menu again.
    /// </summary>
    private int mCurrentMenu;
    private Sprite mCurrentSelectionIcon;

    private TextMesh mSelectionName;
    private TextMesh mSelectionDescription;
    private TextMesh mSelectionTitle;
    private TextMesh mSelectionText;
    private TextMesh mLevelID;

    public ResourcePopup mResourcePopup;
    public TextPopup mTextPopup;

    /// <summary>
    /// Replaces the table on each level load, so menus parsed afterwards start from an empty table
    /// rather than colliding with old MENUIDs.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        MenuInfoTable = new Hashtable();
    }

    public void PositionGUI()
    {
        PositionGUI(PlatformConfig.Ratio);
    }

	/// <summary>
	/// Coordinates assume a 1024x768 layout with y measured downward for sprites. On 3:2 screens
	/// the bar is inset 32 px horizontally and lifted 64 px; otherwise it sits flush in the bottom
	/// corners. Example: a left part 100 px tall is placed at (32, 604) on 3:2 and at (0, 668)
	/// otherwise.
	/// </summary>
	public void PositionGUI(PlatformConfig.PlatformRatio ratio)
	{
        if (ratio == PlatformConfig.PlatformRatio._3_2)
        {
            mBgSpriteLeftPart.SetPosition(32, 768 - mBgSpriteLeftPart.height - 64);
            mBgSpriteRightPart.SetPosition(1024 - mBgSpriteRightPart.width - 32, 768 - mBgSpriteRightPart.height - 64);
            // Text meshes use world positions with negated y, so -645 here lines up with the
            // sprites' downward y of about 645.
            mSelectionDescription.transform.position = new Vector3(152, -645, -730);
            mSelectionName.transform.position = new Vector3(64, -614, -730);
            mLevelID.transform.position = new Vector3(252, -648, -730);
        }
        else
        {
            mBgSpriteLeftPart.SetPosition(0, 768 - mBgSpriteLeftPart.height);
            mBgSpriteRightPart.SetPosition(1024 - mBgSpriteRightPart.width, 768 - mBgSpriteRightPart.height);
            mSelectionDescription.transform.position = new Vector3(120, -709, -730);
            mSelectionName.transform.position = new Vector3(32, -678, -730);
            mLevelID.transform.position = new Vector3(220, -712, -730);
        }

		mBgSpriteLeftPart.SetZ(-720);
		mBgSpriteRightPart.SetZ(-720);
	}

    /// <summary>
    /// The order matters: PositionGUI dereferences both bar sprites and the three text meshes, so
    /// all of them are created first. Menu definitions must be parsed before any menu can be built.
    /// </summary>
    void Start()
    {
        mBgSpriteLeftPart = SpriteSet.InstanciateSprite(SpriteSheet.gui.bar_bottom_left);
        mBgSpriteRightPart = SpriteSet.InstanciateSprite(SpriteSheet.gui.bar_bottom_right);
        mBgSpriteLeftPart.SetDrawLayer(0);
        mBgSpriteRightPart.SetDrawLayer(1);

		GameObject selectionDescriptionObj = LocalizationManager.GetInstance().CreateTextMeshFromLocale("HOUSE_TAX", "TextLithosBlack");
		mSelectionDescription = selectionDescriptionObj.GetComponent<TextMesh>();
		
		// mCurrentBuilding is normally still null here, which leaves the description empty; the %%
		// in the locale text is filled only when a house is already selected.
		if (mCurrentBuilding && mCurrentBuilding.GetBuildingInfo().IsHouse)
		{
			mSelectionDescription.text = mSelectionDescription.text.Replace("%%", mCurrentBuilding.GetBuildingInfo().CollectedGold.ToString());
		}
		else
		{
			mSelectionDescription.text = string.Empty;
		}
		
		GameObject selectionNameObj = LocalizationManager.GetInstance().CreateTextMeshFromLocale("ITEM_NAME", "TextLithosBlack");
        mSelectionName = selectionNameObj.GetComponent<TextMesh>();
        mSelectionName.text = string.Empty;

        GameObject levelIdObj = LocalizationManager.GetInstance().CreateTextMeshFromLocale("LEVEL_ID", "TextLithosBlackCentered");
        mLevelID = levelIdObj.GetComponent<TextMesh>();
        // Substitutes the level number for %% in the localized template, so a template "Level %%"
        // with level 7 becomes "Level 7".
        mLevelID.text = mLevelID.text.Replace("%%", (LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad).ToString());

        PositionGUI();

        LoadMenuFromConfig();

        CreateTextLabelForButton();

        GameObject resourcePopupObj = (GameObject)GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/ResourcePopup"));
        mResourcePopup = resourcePopupObj.GetComponent<ResourcePopup>();
        mResourcePopup.Init();

        GameObject textPopupObj = (GameObject)GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/TextPopup"));
        mTextPopup = textPopupObj.GetComponent<TextPopup>();
        mTextPopup.Init();



        // Registered after the popups and menu data exist, so scenario callbacks can already find
        // buttons and lock state.
        ScenarioManager.RegisterLock(OnScenarioLock);
        ScenarioManager.RegisterBeginEvent(OnScenarioEvent);
    }

    /// <summary>
    /// Only four target kinds are handled; any other target returns before the TutorialAnimation
    /// object is looked up. Button and range targets are matched against the live buttons in
    /// mMenuElements, so they only work while the relevant menu is on screen.
    /// </summary>
    public void OnScenarioEvent(ScenarioManager.ScenarioEvent scenarioEvent)
    {
        ScenarioManager.ScenarioAnimationTarget.Misc miscTarget = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.Misc;
        ScenarioManager.ScenarioAnimationTarget.Button buttonTarget = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.Button;
        ScenarioManager.ScenarioAnimationTarget.ButtonRange buttonRangeTarget = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.ButtonRange;
        ScenarioManager.ScenarioAnimationTarget.HUD hudtarget = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.HUD;

        if (buttonTarget == null && buttonRangeTarget == null && miscTarget == null && hudtarget == null)
        {
            return;
        }

        TutorialAnimation tuto = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();

        // The animation is drawn 80 px above the button centre, or 94 px for sticker animations.
        // That range test relies on sticker_type1 to sticker_type9 being contiguous in the enum.
        Vector2 buttonOffset = new Vector2(0, -80);
        if (scenarioEvent.AnimType >= TutorialAnimationType.sticker_type1 && scenarioEvent.AnimType <= TutorialAnimationType.sticker_type9)
			buttonOffset = new Vector2(0, -94);

        foreach (Object o in mMenuElements)
        {
            Button button = o as Button;
            if (button == null)
                continue;

			// A button target with SubMenu below 0 matches by UID; otherwise it matches the
			// button's submenu ID. A range target matches each UID from Min to Max inclusive; for
			// example, 1001..1005 matches MenuHouse1 and MenuHouse2.
			if 	(
					(
						(buttonTarget != null) && 
						(
							(	buttonTarget.SubMenu < 0
								&& button.UID == buttonTarget.ID
							)
							||
							(	buttonTarget.SubMenu >= 0
								&& button.mSubMenuID == buttonTarget.SubMenu
							)
						)
					)
					||
					(
						(buttonRangeTarget != null) && 
						(
							buttonRangeTarget.Min <= button.UID && buttonRangeTarget.Max >= button.UID
						)
					)
				)
			{
				// The third argument is true for range targets, which can show several animations
				// at once.
				tuto.DisplayTutorialAnimation(button.GetCenterPosition() + buttonOffset, scenarioEvent.AnimType, buttonRangeTarget != null);
				
				// Single-button targets stop at the first match; range targets keep scanning so
				// every button in the range gets an animation.
				if	(buttonRangeTarget == null)
					break;
			}
        }

        if (miscTarget != null)
        {
            // Only the "hammer" and "egg_progress" names are known; they use fixed screen
            // positions because they point at things outside mMenuElements.
            switch (miscTarget.Target)
            {
                case "hammer":
                    tuto.DisplayTutorialAnimation(new Vector2(680, 663), TutorialAnimationType.arrow_on_top_down);
                    break;
            }
        }
        if (hudtarget != null)
        {
            switch (hudtarget.Target)
            {
                case "egg_progress":
                    tuto.DisplayTutorialAnimation(new Vector2(200, 683), TutorialAnimationType.arrow_on_top_down);
                    break;
            }
        }
    }

    public bool IsMenuControlled()
    {
        return mScenario_IsMenuControlled;
    }
    /// <summary>
    /// True for any UID not recorded by OnScenarioLock, including every UID right after an
    /// Everything or None event clears the set.
    /// </summary>
    public bool IsMenuItemLocked(int UID)
    {
        return (!mScenario_UnlockedMenu.Contains(UID));
    }

    /// <summary>
    /// Scenario lock method
    /// </summary>
    public void OnScenarioLock(ScenarioManager.ScenarioUnlocked unlock)
    {
        if (unlock as ScenarioManager.ScenarioUnlocked.Everything != null)
        {
            mScenario_IsMenuControlled = false;
            mScenario_UnlockedMenu.Clear();
        

           
        }
        if (unlock as ScenarioManager.ScenarioUnlocked.None != null)
        {
            mScenario_IsMenuControlled = true;
            mScenario_UnlockedMenu.Clear();
        }
        ScenarioManager.ScenarioUnlocked.Menu menuUnlock = unlock as ScenarioManager.ScenarioUnlocked.Menu;
        if (menuUnlock != null)
        {
            mScenario_UnlockedMenu[menuUnlock.UID] = menuUnlock.UID;
        }
        ScenarioManager.ScenarioUnlocked.MenuRange menuUnlockR = unlock as ScenarioManager.ScenarioUnlocked.MenuRange;
        if (menuUnlockR != null)
        {
            // The range is inclusive: Min 1013 and Max 1016 adds four UIDs. If Min exceeds Max,
            // nothing is added.
            for (int i = menuUnlockR.Min; i <= menuUnlockR.Max; i++)
            {
                mScenario_UnlockedMenu[i] = i;
            }
        }
    }
    public bool IsTutoTooltip()
    {
        return mScenario_IsTutoTooltip;
    }
    /// <summary>
    /// true if item locked
    /// </summary>
    public bool IsItemLocked(int menuID)
    {

        if (mScenario_UnlockedMenu.Contains(menuID))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Calls Dispose(false), which releases nothing, so the WWW object is released only through an
    /// explicit Dispose call.
    /// </summary>
    ~BottomMenuGUI()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);

        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (disposing == true)
        {
            if (www != null)
            {
                // Nulled after disposal so a second Dispose call skips it.
                www.Dispose();
                www = null;
            }
        }
    }

    /// <summary>
    /// Builds elements for mCurrentMenu; if the menu is unknown it returns and leaves the list as
    /// it is. The selection title and text references are cleared first, so they point only at text
    /// items of the menu being built and not at destroyed ones.
    /// </summary>
    private void CreateMenuElements()
    {
        MenuInfo menuInfo = GetMenuInfo(mCurrentMenu);

        if (menuInfo == null)
            return;

        mSelectionTitle = null;
        mSelectionText = null;

        foreach (MenuItemInfo MenuItem in menuInfo.menuItems)
        {
            if (MenuItem.type == "button")
            {
                mMenuElements.Add(CreateButton(MenuItem, menuInfo.script));
            }
            else if (MenuItem.type == "progress_bar")
            {
                mMenuElements.Add(CreateProgressBar(MenuItem, menuInfo.script));
            }
            else if (MenuItem.type == "split_progress_bar")
            {
                mMenuElements.Add(CreateSplitProgressBar(MenuItem, menuInfo.script));
            }
            else if (MenuItem.type == "text")
            {
                mMenuElements.Add(CreateText(MenuItem, menuInfo.script));
            }
            else
            {
                // Unknown item types are logged and skipped; the remaining items are still built.
                Debug.LogError("BottomMenuGUI.cs -> UNKNOWN MENU TYPE");
            }
        }
    }

    /// <summary>
    /// Each element's sprites are freed before its GameObject is destroyed. Unity's Destroy is
    /// deferred to the end of the frame, but the list is cleared at once, so later code never sees
    /// the old elements.
    /// </summary>
    public void FreeMenuElements()
    {
        foreach (Object o in mMenuElements)
        {
            if (o is Button)
            {
                ((Button)o).FreeButton();
                Destroy(((Button)o).gameObject);
            }
            else if (o is ProgressBar)
            {
                ((ProgressBar)o).FreeSprite();
                Destroy(((ProgressBar)o).gameObject);
            }
            else if (o is SplitProgressBar)
            {
                ((SplitProgressBar)o).FreeSprite();
                Destroy(((SplitProgressBar)o).gameObject);
            }
            else if (o is TextMesh)
            {
                Destroy(((TextMesh)o).gameObject);
            }
        }
        mMenuElements.Clear();
    }

    /// <summary>
    /// Menu positions come from the config in 1024-wide coordinates. On 3:2 screens they move by
    /// the same 32/64 px inset as the bar: (900, 700) becomes (868, 636); other ratios keep it
    /// unchanged.
    /// </summary>
    public static Vector2 GetButtonPositionWithNeededOffset(Vector2 OriginalPosition)
    {
        if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
            return new Vector2(1024 - (1024 - OriginalPosition.x) - 32, OriginalPosition.y - 64);
        else
            return new Vector2(1024 - (1024 - OriginalPosition.x), OriginalPosition.y);
    }

    /// <summary>
    /// A button is locked when its unlockedLevel is above the current level. A locked button gets
    /// the "button_locked" sprite for all four states, no action or tooltips, and no script
    /// component. An unlocked one gets the menu's script attached and sprites named from itemName:
    /// "foo" gives "foo_normal", "foo_down" and "foo_disable".
    /// </summary>
    private Button CreateButton(MenuItemInfo menuItem, string script)
    {
        GameObject btnObj = (GameObject)GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/Button"));

        Button btn = btnObj.GetComponent<Button>();
        Vector2 newPosition = GetButtonPositionWithNeededOffset(new Vector2(menuItem.positionX, menuItem.positionY));

        if (menuItem.unlockedLevel > LevelLoader.Instance.GetCurrentLevel())
        {
            btn.Init("button_locked",
                "button_locked",
                "button_locked",
                "button_locked",
                newPosition,
                string.Empty,
                0,
                false,
                false,
                false,
                string.Empty,
                string.Empty,
                CreateTextLabelForButton());
        }
        else
        {
            // The menu's SCRIPT value is added by component name, so every unlocked button in a
            // menu shares the same behaviour script.
            btnObj.AddComponent(script);

            bool _itemAvailable = true;

            // These three item names use the market rollover sprite; every other button uses the
            // simple rollover shifted 2 px left.
            if (menuItem.itemName == "custom_exchange_button" || menuItem.itemName == "exchange_button" || menuItem.itemName == "button_market")
            {
                btn.Init(menuItem.itemName + "_normal",
                        menuItem.itemName + "_down",
                        "button_market_rollover",
                        menuItem.itemName + "_disable",
                        newPosition,
                        menuItem.action,
						menuItem.submenuID,
                        _itemAvailable,
                        menuItem.hasResourcePopup,
                        menuItem.hasTextPopup,
                        menuItem.tooltipTextID,
                        menuItem.tooltipTitleID,
                        CreateTextLabelForButton());
            }
            else
            {
                btn.Init(menuItem.itemName + "_normal",
                        menuItem.itemName + "_down",
                        "button_simple_rollover",
                        menuItem.itemName + "_disable",
                        newPosition,
                        menuItem.action,
						menuItem.submenuID,
                        _itemAvailable,
                        menuItem.hasResourcePopup,
                        menuItem.hasTextPopup,
                        menuItem.tooltipTextID,
                        menuItem.tooltipTitleID,
                        CreateTextLabelForButton());

                btn.ApplyOffsetToOverSprite(new Vector2(-2, 0));
            }
        }
        // Set on locked buttons too, so scenario targets can still find them by UID.
        btn.UID = menuItem.buttonUID;

        return btn;
    }

    /// <summary>
    /// Every button label gets the same style: size 28 in dark red (145, 16, 16), drawn 22 px below
    /// the button origin and scaled to 0.9 while pressed. The text is set directly rather than
    /// looked up in the locale.
    /// </summary>
    private static Button.TextLabel CreateTextLabelForButton()
    {
        Button.TextLabel textLabel = new Button.TextLabel();

        textLabel.characterSize = 28;
        textLabel.color = new Color(145f / 255f, 16f / 255f, 16f / 255f);
        textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
        textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
        textLabel.position = new Vector2(0f, 22f);
        textLabel.pressedPositionScale = 0.9f;
        textLabel.pressedScale = 0.9f;
        textLabel.textFromLocal = false;

        return textLabel;
    }

    /// <summary>
    /// mCurrentBuilding must be set, because every branch reads it. itemName chooses the bar's art
    /// prefix, its position rule and its value delegate. The prefix becomes three sprite names:
    /// "time_bar_large" gives "time_bar_large_back", "_loadingbar" and "_front".
    /// </summary>
    private ProgressBar CreateProgressBar(MenuItemInfo menuItem, string script)
    {
        GameObject progObj = (GameObject)GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/ProgressBar"));
        ProgressBar prog = progObj.GetComponent<ProgressBar>();
        Vector2 newPosition;
        string progressType = menuItem.itemName;
        Vector2 progressOffset = new Vector2(15, 8);

        if (menuItem.itemName == "rent_progress" || menuItem.itemName == "egg_progress")
        {
            // Egg bars take their colour from the building. A food or stone egg uses the food-egg
            // art while not in Wait_Egg_Mature, and a mature egg switches to the yellow bar; any
            // other building type keeps "egg_progress" as its prefix.
            if (menuItem.itemName == "egg_progress")
            {
                prog.SetColorDelegate(mCurrentBuilding.GetProgressBarColor);

                if (mCurrentBuilding.CurrentState.BuildingStateID != Building.BuildingStateID.Wait_Egg_Mature)
                {
                    switch (mCurrentBuilding.GetBuildingInfo().buildingTypeID)
                    {
                        case BuildingTypeID.FoodEgg:
                        case BuildingTypeID.StoneEgg:
                            progressType = "time_bar_foodegg";
                            break;

                        case BuildingTypeID.FastEgg:
                            progressType = "time_bar_fastegg";
                            break;

                        case BuildingTypeID.SlowEgg:
                            progressType = "time_bar_slowegg";
                            break;
                    }
                }
                else
                {
                    progressType = "time_bar_medium_yellow";
                }
            }
            else
            {
                progressType = "time_bar_medium_yellow";
            }

            // The value source depends on the building: markets and ports report trade
            // availability, special buildings report general progress, and all others report rent.
            if (mCurrentBuilding.GetBuildingInfo().buildingTypeID == BuildingTypeID.Market
                || mCurrentBuilding.GetBuildingInfo().IsPort)
            {
                prog.SetDelegate(mCurrentBuilding.GetTradeAvailableProgress);
            }
            else if (mCurrentBuilding.GetBuildingInfo().IsSpecial)
            {
                prog.SetDelegate(mCurrentBuilding.GetProgress);
            }
            else
            {
                prog.SetDelegate(mCurrentBuilding.GetRentProgress);
            }

            // Unlike buttons, this bar moves right by 32 on 3:2 screens: (100, 700) becomes (132,
            // 636).
            if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
                newPosition = new Vector2(menuItem.positionX + 32, menuItem.positionY - 64);
            else
                newPosition = new Vector2(menuItem.positionX, menuItem.positionY);
        }
        else if (menuItem.itemName == "temple_progress")
        {
            Building.BankingFunctionnality outBank;
            // The smoker delegate and large art are used only when the building has a banking
            // functionality; otherwise the prefix stays "temple_progress" and no delegate is set.
            if (Building.BaseFunctionnality.GetThisFunctionnality(mCurrentBuilding.BuildingFunctionnality, out outBank))
            {
                prog.SetDelegate(outBank.GetSmokerProgress);
                progressType = "time_bar_large";
            }
            if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
                newPosition = new Vector2(1024 - (1024 - menuItem.positionX) - 32, menuItem.positionY - 64);
            else
                newPosition = new Vector2(1024 - (1024 - menuItem.positionX), menuItem.positionY);
        }
        else
        {
            progressType = "time_bar_large";
            // The large bar's fill is inset one more pixel each way than the default (15, 8).
            progressOffset = new Vector2(15 + 2, 8 + 1);
            prog.SetDelegate(mCurrentBuilding.GetProgress);
            if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
                newPosition = new Vector2(1024 - (1024 - menuItem.positionX) - 32, menuItem.positionY - 64);
            else
                newPosition = new Vector2(1024 - (1024 - menuItem.positionX), menuItem.positionY);
        }

        prog.Init(progressType + "_back",
            progressType + "_loadingbar",
            progressType + "_front",
            newPosition,
            progressOffset,
            ProgressBar.Orientation.Horizontal,
            ProgressBar.Direction.Fill);
        // Called once right after Init, in addition to the engine's per-frame calls.
        prog.Update();

        return prog;
    }

    /// <summary>
    /// Needs mCurrentBuilding. The value comes from the eater functionality's character count when
    /// the building has one. The building's WorkersCost is passed as the last Init argument.
    /// Sprites are named itemName plus "_on" and "_off".
    /// </summary>
    private SplitProgressBar CreateSplitProgressBar(MenuItemInfo menuItem, string script)
    {
        GameObject progObj = (GameObject)GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/SplitProgressBar"));
        SplitProgressBar prog = progObj.GetComponent<SplitProgressBar>();

        Vector2 newPosition;

        Building.EaterFunctionnality outFunct;
        if (Building.BaseFunctionnality.GetThisFunctionnality(mCurrentBuilding.BuildingFunctionnality, out outFunct))
        {
            prog.SetDelegate(outFunct.GetEaterCharacterCount);
        }

        if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
            newPosition = new Vector2(1024 - (1024 - menuItem.positionX) - 32, menuItem.positionY - 64);
        else
            newPosition = new Vector2(1024 - (1024 - menuItem.positionX), menuItem.positionY);

        prog.Init(menuItem.itemName + "_on",
            menuItem.itemName + "_off",
            new Vector2(-3, -1),
            newPosition,
            SplitProgressBar.Orientation.Horizontal,
            SplitProgressBar.Direction.Fill,
            mCurrentBuilding.GetBuildingInfo().WorkersCost);
        prog.Update();

        return prog;
    }

    private TextMesh CreateText(MenuItemInfo menuItem, string script)
    {
        GameObject textObj = LocalizationManager.GetInstance().CreateTextMeshFromLocale(menuItem.textID, menuItem.font);

        TextMesh txt = textObj.GetComponent<TextMesh>();

        // The text items with UIDs 2055 and 2056 become the selection title and text that
        // UpdateInteractionSection fills for treasure buildings.
        if (menuItem.buttonUID == 2055)
        {
            mSelectionTitle = txt;
        }
        else if (menuItem.buttonUID == 2056)
        {
            mSelectionText = txt;
        }

        Vector2 newPosition;
        // Config y is negated for world space, and 3:2 screens add 64: y 700 becomes -636 on 3:2
        // and -700 otherwise. x is used as given.
        if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
            newPosition = new Vector2(1024 - (1024 - menuItem.positionX), -menuItem.positionY + 64);
        else
            newPosition = new Vector2(1024 - (1024 - menuItem.positionX), -menuItem.positionY);
        txt.transform.position = newPosition;

        return txt;
    }

    /// <summary>
    /// Coroutine: yielding the WWW object waits until its download finishes, then its text goes
    /// through the same parser as LoadMenuFromConfig.
    /// </summary>
    private IEnumerator getConfig()
    {
        yield return www;

        string configstring = www.text;

        List<Node> config_array = new List<Node>();

        config_array = ConfigManager.getConfig(configstring);

        ParseConfig(config_array);
    }

    /// <summary>
    /// Walks the flat node list as a small state machine. A MENU or MENU_ITEM begin node starts a
    /// fresh key/value table. Value nodes are stored in the table of the last section begun. Ending
    /// a MENU_ITEM turns its table into a MenuItemInfo and queues it. Ending a MENU collects every
    /// queued item into that menu. Missing numeric or boolean keys become 0 or false through
    /// Convert, and missing strings stay null.
    /// </summary>
    private void ParseConfig(List<Node> config_array)
    {
        Hashtable MenuHashtable = new Hashtable();
        Hashtable MenuItemHashtable = new Hashtable();

        List<MenuItemInfo> MenuItemList = new List<MenuItemInfo>();

        string section = string.Empty;

        foreach (Node node in config_array)
        {
            if (node is BeginSectionNode)
            {

                if (node.name == "MENU")
                {
                    MenuHashtable = new Hashtable();

                }
                else if (node.name == "MENU_ITEM")
                {
                    MenuItemHashtable = new Hashtable();

                }
                section = node.name;

            }
            else if (node is EndSectionNode && node.name == "MENU")
            {
                MenuInfo menu = new MenuInfo();

                menu.menuID = Convert.ToInt32(MenuHashtable["MENUID"]);
                menu.script = (string)MenuHashtable["SCRIPT"];
                menu.menuItems = new List<MenuItemInfo>();

                // The items are copied into a new list because MenuItemList is cleared and reused
                // for the next MENU.
                foreach (MenuItemInfo menuitem in MenuItemList)
                {
                    MenuItemInfo itemCopy = new MenuItemInfo();

                    itemCopy.itemName = menuitem.itemName;
                    itemCopy.textID = menuitem.textID;
                    itemCopy.buttonUID = menuitem.buttonUID;
                    itemCopy.type = menuitem.type;
                    itemCopy.unlockedLevel = menuitem.unlockedLevel;
                    itemCopy.submenuID = menuitem.submenuID;
                    itemCopy.action = menuitem.action;
                    itemCopy.positionX = menuitem.positionX;
                    itemCopy.positionY = menuitem.positionY;

                    itemCopy.hasResourcePopup = menuitem.hasResourcePopup;
                    itemCopy.hasTextPopup = menuitem.hasTextPopup;
                    itemCopy.tooltipTitleID = menuitem.tooltipTitleID;
                    itemCopy.tooltipTextID = menuitem.tooltipTextID;
                    itemCopy.font = menuitem.font;

                    menu.menuItems.Add(itemCopy);
                }

                // Adding a MENUID already present throws, which stops parsing of the remaining
                // nodes.
                MenuInfoTable.Add(Convert.ToInt32(MenuHashtable["MENUID"]), menu);
                MenuItemList.Clear();

            }
            else if (node is EndSectionNode && node.name == "MENU_ITEM")
            {
                MenuItemInfo menuItemInfo = new MenuItemInfo();

                menuItemInfo.buttonUID = Convert.ToInt32(MenuItemHashtable["BUTTONUID"]);
                menuItemInfo.itemName = (string)MenuItemHashtable["ITEMNAME"];
                menuItemInfo.textID = (string)MenuItemHashtable["TEXTID"];
                menuItemInfo.type = (string)MenuItemHashtable["TYPE"];
				menuItemInfo.submenuID = Convert.ToInt32(MenuItemHashtable["SUBMENUID"]);
                menuItemInfo.unlockedLevel = Convert.ToInt32(MenuItemHashtable["UNLOCKEDLEVEL"]);
                menuItemInfo.action = (string)MenuItemHashtable["ACTION"];
                menuItemInfo.positionX = Convert.ToInt32(MenuItemHashtable["POSITIONX"]);
                menuItemInfo.positionY = Convert.ToInt32(MenuItemHashtable["POSITIONY"]);

                menuItemInfo.hasResourcePopup = Convert.ToBoolean(MenuItemHashtable["HASRESOURCEPOPUP"]);
                menuItemInfo.hasTextPopup = Convert.ToBoolean(MenuItemHashtable["HASTEXTPOPUP"]);
                menuItemInfo.tooltipTitleID = (string)MenuItemHashtable["TOOLTIP_TITLE_ID"];
                menuItemInfo.tooltipTextID = (string)MenuItemHashtable["TOOLTIP_TEXT_ID"];
                menuItemInfo.font = (string)MenuItemHashtable["FONT"];

                MenuItemList.Add(menuItemInfo);

            }
            else if (section == "MENU")
            {

                // Assumes every node inside a section that is not a begin or end node is a
                // ValueNode; any other node type makes the cast null and the access throw.
                MenuHashtable[node.name] = (node as ValueNode).value;

            }
            else if (section == "MENU_ITEM")
            {

                MenuItemHashtable[node.name] = (node as ValueNode).value;
            }
        }
    }

    /// <summary>
    /// When the flag is set, the config is read from a file path relative to the working directory.
    /// Otherwise it comes from the bundled "Configs/Menu" asset. A missing asset parses an empty
    /// list, so no menus exist and every GetMenuInfo call returns null.
    /// </summary>
    private void LoadMenuFromConfig()
    {
        string configstring;
        if (ConfigSwitcher.IsLoadFromSVN == true)
        {
            configstring = System.IO.File.ReadAllText("SVN/Configs/Menu.txt");

        }
        else
        {
            TextAsset asset = AssetLoader.Load<TextAsset>("Configs/Menu");

			List<Node> config_array = new List<Node>();
			if (asset != null)
			{
	            config_array = ConfigManager.getConfig(asset);			
			}
            

            ParseConfig(config_array);

            return;
        }

        ParseConfig(ConfigManager.getConfig(configstring));
    }

    /// <summary>
    /// Hashtable returns null for a missing key, so an unknown ID yields null. The catch returns
    /// null only when the lookup or cast throws.
    /// </summary>
    public MenuInfo GetMenuInfo(int menuID)
    {
        MenuInfo menu;

        try
        {
            menu = (MenuInfo)MenuInfoTable[menuID];
        }
        catch
        {
            Debug.LogWarning("Unknown Menu");
            return null;
        }

        return menu;
    }

    /// <summary>
    /// Runs the interaction check every frame, so state changes such as a building becoming busy or
    /// inaccessible swap the menu without an explicit call.
    /// </summary>
    void Update()
    {
        UpdateInteractionSection();
    }

    public int GetCurrentBuildingID()
    {
        // Returns 0 when nothing is selected and logs a warning, instead of dereferencing null.
        if (mCurrentBuilding == null)
        {
            Debug.LogWarning("Crash évité GetCurrentBuildingID");
            return 0;
        }
        return mCurrentBuilding.GetUniqueID();
    }

    public void CloseMenu()
    {
        // SetCurrentMenu hides the level ID, so it has to be shown again afterwards.
        SetCurrentMenu(null as Building);
        mLevelID.renderer.enabled = true;
    }

    /// <summary>
    /// Popups close when deselecting or when the new building has a different menu. For a build
    /// site, reselecting the same building while the house or special submenu is open keeps that
    /// submenu. Passing null keeps mCurrentMenu here, but UpdateInfoSection then resets it to 0.
    /// </summary>
    public void SetCurrentMenu(Building building)
    {
        if (building == null || mCurrentMenu != building.GetMenuID())
        {
            HidePopup();
        }
        mLevelID.renderer.enabled = false;

        Building previousBuilding = mCurrentBuilding;

        mCurrentBuilding = building;

        FreeMenuElements();

        if (mCurrentBuilding)
        {
            if(mCurrentBuilding.GetMenuID() == (int) MenuUniqueID.MenuBuildSite)
            {
                if ((mCurrentMenu == (int) (MenuUniqueID.SubmenuHouse) || mCurrentMenu == (int) (MenuUniqueID.SubmenuSpecial) )  && previousBuilding == mCurrentBuilding)
                {
                    //keep the submenu already open
                }
                else
                {
                    mCurrentMenu = mCurrentBuilding.GetMenuID();
                }
            }
            else
            {
                mCurrentMenu = mCurrentBuilding.GetMenuID();
            }
        }


        UpdateInfoSection();
        UpdateInteractionSection();
    }

    /// <summary>
    /// Swaps only the menu elements; the icon, name and description stay as they are. The closing
    /// interaction check may redirect again, for example to the progress menu if the building is
    /// busy.
    /// </summary>
    public void SetCurrentMenu(int menuID)
    {
        if (mCurrentMenu != menuID)
        {
            HidePopup();
        }
        mCurrentMenu = menuID;

        FreeMenuElements();
        CreateMenuElements();

        UpdateInteractionSection();
    }

    public void UpdateMenu()
    {
        UpdateInfoSection();
        UpdateInteractionSection();
    }

    /// <summary>
    /// Releases the previous icon sprite, then fills the info area from the building or clears it.
    /// It always ends by rebuilding the menu elements, so the interaction section that runs after
    /// it sees a fresh menu.
    /// </summary>
    private void UpdateInfoSection()
    {
        if (mCurrentSelectionIcon != null)
        {
            mCurrentSelectionIcon.FreeSprite();
            mCurrentSelectionIcon = null;
        }

        if (mCurrentBuilding == null)
        {
            mSelectionDescription.text = string.Empty;
            mSelectionName.text = string.Empty;

            mCurrentSelectionIcon = null;

            mCurrentMenu = 0;
        }
        else
        {
            mCurrentSelectionIcon = SpriteSet.InstanciateSprite(mCurrentBuilding.GetIconName());
            // Layer 2 draws the icon above the two bar halves on layers 0 and 1.
            mCurrentSelectionIcon.SetDrawLayer(2);
            mCurrentSelectionIcon.hidden = false;

            mSelectionDescription.text = mCurrentBuilding.InfoText;
            mSelectionName.text = mCurrentBuilding.DisplayName;

            // The two positions differ by (+32, -64), the same inset the bar uses on 3:2 screens.
            if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
                mCurrentSelectionIcon.SetPosition(70, 648);
            else
                mCurrentSelectionIcon.SetPosition(38, 712);

            mCurrentSelectionIcon.SetZ(-720);
        }

        FreeMenuElements();
        CreateMenuElements();

    }

    /// <summary>
    /// SetCurrentMenu(int) calls back into this method. The recursion stops because mCurrentMenu
    /// already equals the requested menu on the second pass. Example: a busy building sets
    /// ProgressBar, and the re-entry finds mCurrentMenu == ProgressBar and does nothing. With no
    /// building, SetCurrentMenu(null) makes UpdateInfoSection set the menu to 0, which ends the
    /// recursion.
    /// </summary>
    private void UpdateInteractionSection()
    {
        if (mCurrentBuilding)
        {
            if (mCurrentBuilding.IsAccessible() == false)
            {
                if (mCurrentMenu != (int)MenuUniqueID.InnaccessibleText)
                {
                    SetCurrentMenu((int)MenuUniqueID.InnaccessibleText);
                }
            }
            else
            {
                mSelectionDescription.text = mCurrentBuilding.InfoText;
                // Busy states show the progress bar menu, other states show the building's menu
                switch (mCurrentBuilding.CurrentState.BuildingStateID)
                {
                    // These busy states show the progress-bar menu in place of the building's
                    // menu.
                    case Building.BuildingStateID.Construction_Default:
                    case Building.BuildingStateID.Collect_Default:
                    case Building.BuildingStateID.Collect_Bank:
                    case Building.BuildingStateID.Upgrade_Default:
                    case Building.BuildingStateID.Upgrade_DigTreasure:
                    case Building.BuildingStateID.Destroy_Default:
                    case Building.BuildingStateID.Destroy_Embellish:
                    case Building.BuildingStateID.Destroy_Croco:
                    case Building.BuildingStateID.Destroy_Obstacle:
                    case Building.BuildingStateID.Destroy_Bridge:
                    case Building.BuildingStateID.Destroy_Nomad:
                    case Building.BuildingStateID.Trading_Port:
                    case Building.BuildingStateID.Trading_Market:
                    case Building.BuildingStateID.Repair_Embellish:
                    case Building.BuildingStateID.Activate_Port:
                    case Building.BuildingStateID.SpruceUp:
                    case Building.BuildingStateID.Training:
                    case Building.BuildingStateID.DigStone:
                    case Building.BuildingStateID.HarvestEgg:
                    case Building.BuildingStateID.Wait_Worker:
                    case Building.BuildingStateID.Wait_Priest:
                        if (mCurrentMenu != (int)MenuUniqueID.ProgressBar)
                        {
                            SetCurrentMenu((int)MenuUniqueID.ProgressBar);
                        }
                        break;
                    default:
                        // Returning from a busy state restores the building's own menu.
                        if (mCurrentMenu == (int)MenuUniqueID.ProgressBar)
                        {
                            SetCurrentMenu(mCurrentBuilding.GetMenuID());
                        }
                        // Requires the treasure menu to define the 2055 and 2056 text items,
                        // because the title and text are dereferenced without a null check. Both
                        // are shown with "pregnant" or "dead" texts only when the building is idle
                        // and has a treasure functionality; otherwise they are hidden.
                        if (mCurrentBuilding.GetBuildingInfo().IsTreasure ||
                            mCurrentBuilding.GetBuildingInfo().IsTreasureUncovered)
                        {
                            if (mCurrentBuilding.CurrentState.BuildingStateID == Building.BuildingStateID.Idle_Treasure)
                            {
                                Building.TreasureFunctionnality tf;

                                if (Building.BaseFunctionnality.GetThisFunctionnality(mCurrentBuilding.BuildingFunctionnality, out tf))
                                {
                                    if (tf.IsCurrentlyHarvestable())
                                    {
                                        mSelectionTitle.renderer.enabled = true;
                                        mSelectionText.renderer.enabled = true;

                                        mSelectionTitle.text =
                                            LocalizationManager.GetInstance().GetLocalizedText("PLANT_PREGNANT_TITLE").str;
                                        mSelectionText.text =
                                            LocalizationManager.GetInstance().GetLocalizedText("PLANT_PREGNANT_TEXT").str;
                                    }
                                    else
                                    {
                                        mSelectionTitle.renderer.enabled = true;
                                        mSelectionText.renderer.enabled = true;

                                        mSelectionTitle.text =
                                            LocalizationManager.GetInstance().GetLocalizedText("PLANT_DEAD_TITLE").str;
                                        mSelectionText.text =
                                            LocalizationManager.GetInstance().GetLocalizedText("PLANT_DEAD_TEXT").str;
                                    }
                                }
                                else
                                {
                                    mSelectionTitle.renderer.enabled = false;
                                    mSelectionText.renderer.enabled = false;
                                }
                            }
                            else
                            {
                                mSelectionTitle.renderer.enabled = false;
                                mSelectionText.renderer.enabled = false;
                            }
                        }
                        break;
                }
            }
        }
        else
        {
            if (mCurrentMenu != 0)
            {
                // mCurrentBuilding is null here, so this clears the selection and resets the menu
                // to 0.
                SetCurrentMenu(mCurrentBuilding);
            }
        }
    }

    /// <summary>
    /// Needs a selected building. After the building cancels its action, its own menu is rebuilt.
    /// </summary>
    public void CancelAction()
    {
        mCurrentBuilding.CancelAction();
        SetCurrentMenu(mCurrentBuilding.GetMenuID());
    }

    /// <summary>
    /// Either popup may not exist yet before Start has created it, so each is checked for null.
    /// </summary>
    private void HidePopup()
    {
        if (mTextPopup != null)
        {
            mTextPopup.ShowPopup(false);
        }
        if (mResourcePopup != null)
        {
            mResourcePopup.ShowPopup(false);
        }
    }
    public int GetCurrentMenu()
    {
        return mCurrentMenu;
    }
}
