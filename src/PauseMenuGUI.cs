/*
 * Builds the pause menu when its object starts. It creates four localized pause buttons and, when
 * cheats are enabled, a second column of five cheat buttons, plus a translucent full-screen
 * background sprite. Each button is cloned from the same button prefab and given an
 * InGamePauseMenuScript. It is then initialised with an action string taken from an enum member
 * name and parented to this object. FreeButton releases the sprite and buttons, and PauseManager
 * calls it just before destroying this object.
 */
using UnityEngine;


public class PauseMenuGUI : MonoBehaviour {

        /// <summary>
        /// This array is allocated only when ConfigSwitcher.IsCheatEnabled is set at Start.
        /// FreeButton reads the flag again to decide whether to touch it.
        /// </summary>
        private Button[] mCheatButtons;
        private string[] mCheatButtonsActionArray;

        private Button[] mPauseButtonArray;
        private string[] mPauseButtonActionArray;
        private string[] mPauseButtonTextArray;

        private Sprite mBackgroundSprite;
	void Start () {
                if (ConfigSwitcher.IsCheatEnabled) {
                        mCheatButtons = new Button[5];
                        InitCheatButtons();
                        for(int i = 0; i < 5; i++){
                                GameObject item = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
                                item.AddComponent<InGamePauseMenuScript>();

                                mCheatButtons[i] = item.GetComponent<Button>();
                                mCheatButtons[i].Init(
                                        "button_pause_normal",
                                        "button_pause_down",
                                        "button_pause_rollover",
                                        "button_pause_disable",
                                        GetCheatButtonPosition(i),
                                        mCheatButtonsActionArray[i],
                                        0,
                                        true, false, false,
                                        string.Empty, string.Empty, CreateTextLabelForButton());

                                // Cheat buttons show their raw action name, while the pause
                                // buttons below get localized text.
                                mCheatButtons[i].textLabel.Text = mCheatButtonsActionArray[i];
                                mCheatButtons[i].transform.parent = gameObject.transform;
                                mCheatButtons[i].SetZ(-900);
                        }
                }

                // The action and text arrays must be filled before the loop, because it indexes
                // both by button number.
                mPauseButtonArray = new Button[4];
		InitPauseButtonActionArray();
                InitPauseButtonTextArray();
                for (int i = 0; i < 4; i++) {
                        GameObject item = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
                        item.AddComponent<InGamePauseMenuScript>();

			mPauseButtonArray[i] = item.GetComponent<Button>();
			mPauseButtonArray[i].Init("button_pause_normal",
										"button_pause_down",
										"button_pause_rollover",
										"button_pause_disable",
										GetButtonPosition(i),
										mPauseButtonActionArray[i],
										0,
										true, false, false, string.Empty, string.Empty, CreateTextLabelForButton());
                        mPauseButtonArray[i].textLabel.Text = LocalizationManager.GetInstance().GetLocalizedText(mPauseButtonTextArray[i]).str;
                        mPauseButtonArray[i].transform.parent = gameObject.transform;
                        mPauseButtonArray[i].SetZ(-900);
		}

                CreateBackgroundFilter();
	}

        private void InitCheatButtons() {
                mCheatButtonsActionArray = new string[5];
                mCheatButtonsActionArray[0] = CheatButtonsItem.IncrementTime.ToString();
                mCheatButtonsActionArray[1] = CheatButtonsItem.DecrementTime.ToString();
                mCheatButtonsActionArray[2] = CheatButtonsItem.PassGold.ToString();
                mCheatButtonsActionArray[3] = CheatButtonsItem.PassOK.ToString();
                mCheatButtonsActionArray[4] = CheatButtonsItem.MaxResources.ToString();
        }

        /// <summary>
        /// Uses the same layout as GetButtonPosition, shifted 250 units along x. The count is fixed
        /// at 4, so the even offset (0, 22) always applies. For i = 0 the row index is -2, giving
        /// (512 - 125, 384 - 200 + 22) + (250, 0) = (637, 206). Each later button moves 100 along
        /// y, so i = 4 lands at (637, 606).
        /// </summary>
        private static Vector2 GetCheatButtonPosition(int i) {
                Vector2 positionBase = Vector2.zero; //using this formula to calculate position for each button
                Vector2 offsetBase = Vector2.zero; //keep buttons in center. Assuming 4 buttons, 
                positionBase = new Vector2(512, 384);   
                int totalButtonNum = 4;
                if (totalButtonNum % 2 == 1) {
                        offsetBase = new Vector2(0, -28);
                } else {
                        offsetBase = new Vector2(0, 22);
                }
                int index = -(2 - i);
                positionBase += new Vector2(-125 + offsetBase.x, (100) * index + offsetBase.y);
                return positionBase + new Vector2(250, 0) ;
        }

        private void CreateBackgroundFilter() {
        		// A 1024 by 1024 sprite centred at (512, 512) spans the layout space the button
        		// positions use. Its partial alpha, set below, leaves the scene visible behind the
        		// menu.
        		mBackgroundSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui_pause_menu.filter_pause);
        		mBackgroundSprite.SetSizeXY(1024, 1024);
        		mBackgroundSprite.SetCenterPosition(512, 512);
        		mBackgroundSprite.SetZ(-890);
        		mBackgroundSprite.hidden = false;
			mBackgroundSprite.SetDrawLayer(SpriteDrawLayer.INGAME_HUD);
        		mBackgroundSprite.SetColor(new Color(1,1,1,0.3607843f));
        }

        private void InitPauseButtonTextArray() {
                mPauseButtonTextArray = new string[4];
                // Entries are indexed by enum value, so Resume, Restart, Main_Menu and World_Map
                // must have values 0 to 3. The strings are localization keys that Start looks up.
                mPauseButtonTextArray[(int)(PauseButtonItem.Resume)] = "RESUME";
				mPauseButtonTextArray[(int)(PauseButtonItem.Restart)] = "RESTART";
				mPauseButtonTextArray[(int)(PauseButtonItem.Main_Menu)] = "MAIN_MENU";
				mPauseButtonTextArray[(int)(PauseButtonItem.World_Map)] = "WORLD_MAP";
        }

        /// <summary>
        /// Returns a new label for each call, sharing font, material, size and pressed scaling.
        /// Start sets the label's text after Init.
        /// </summary>
        private static Button.TextLabel CreateTextLabelForButton() {
                Button.TextLabel label = new Button.TextLabel();
                label.characterSize = 28;
                label.color = new Color(145.0f / 255.0f, 16.0f / 255.0f, 16.0f / 255.0f);
                label.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
                label.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlackPauseMenu");
                label.position = new Vector2(0.0f, 0.0f);
                label.pressedPositionScale = 0.9f;
                label.pressedScale = 0.9f;
                label.textFromLocal = false;
                return label;
        }

	private void InitPauseButtonActionArray()
	{
		mPauseButtonActionArray = new string[4];
		for (int i = 0; i < 4; i++) {
			// Casting 0 to 3 to PauseButtonItem yields the enum member names used as button
			// actions. They line up with the text keys stored at the same enum values.
			mPauseButtonActionArray[i] = ((PauseButtonItem)i).ToString();
		}
	}

	private static Vector2 GetButtonPosition(int i)
	{
		Vector2 positionBase = Vector2.zero; //using this formula to calculate position for each button
		Vector2 offsetBase = Vector2.zero; //keep buttons in center. Assuming 4 buttons, 
		positionBase = new Vector2(512, 384);    //so, except the color under the buttons is 
		int totalButtonNum = 4;     //uneven from the center, the distance's correct
		if (totalButtonNum % 2 == 1) {
			offsetBase = new Vector2(0, -28);
		} else {
			offsetBase = new Vector2(0, 22);
		}
		// For i = 0 to 3 this gives rows -2 to 1. With the fixed offset of 22, the buttons land at
		// y = 206, 306, 406 and 506, all at x = 387.
		int index = -(2-i);
		positionBase += new Vector2(-125 + offsetBase.x, (100) * index + offsetBase.y);
		return positionBase;
	}

        /// <summary>
        /// The loop counts match the 4 pause and 5 cheat buttons built in Start. The cheat branch
        /// relies on IsCheatEnabled being unchanged since then, because mCheatButtons exists only
        /// if it was set.
        /// </summary>
        public void FreeButton() {
                mBackgroundSprite.FreeSprite();
                mBackgroundSprite = null;

                for (int i = 0; i < 4; ++i)
                {
                        mPauseButtonArray[i].FreeButton();
                }
                if (ConfigSwitcher.IsCheatEnabled) {
                        for (int i = 0; i < 5; i++) {
                                mCheatButtons[i].FreeButton();
                        }
                }
        }
}
