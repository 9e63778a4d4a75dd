/*
 * Shows a tooltip made of a background, a title, a separator, plus and minus icons and up to 23
 * resource slots, each an icon sprite with a number. Init builds every sprite and text once.
 * SetValue stores a value and flags its slot. SetPosition and UpdateItemPosition lay the flagged
 * slots out in a cost row and a production row, and ShowPopup applies visibility. Update runs each
 * frame: it recolors cost numbers red when the player cannot afford them and toggles the popup off
 * and on so newly flagged slots appear. Init must run before any other member, since the fields it
 * fills are used without null checks.
 */
using System;
using UnityEngine;

public class ResourcePopup : MonoBehaviour
{
	/// <summary>
	/// Values index the four parallel arrays: 0 to 7 are costs, 8 to 16 production and 17 to 22 the
	/// rest. ResourceItemCount, 23, equals the array length used by every loop.
	/// </summary>
	public enum ResourceItem
	{
		StoneCost,
		GoldCost,
		WorkerCost,
		ShaggyMammothCost,
		TriceratopCost,
		PriestCost,
		GroomedMammothCost,
		OstrichCost,
		GoldProduction,
		StoneProduction,
		JoyProduction,
		WorkerProduction,
		ShaggyMammothProduction,
		TriceratopProduction,
		PriestProduction,
		GroomedMammothProduction,
		OstrichProduction,
		FirstSetSpruce,
		SecondSetSpruce,
		StoneEggProduction,
		FoodEggProduction,
		SlowEggProduction,
		FastEggProduction,
		ResourceItemCount
	}

	/// <summary>
	/// Top-left screen position of the popup after clamping; every child offset is added to it.
	/// </summary>
	private Vector2 mScreenPosition = Vector2.zero;

	private bool mIsVisible;

	private Sprite mBackgroundSprite;

	private Sprite mSeparatorSprite;

	private Sprite mPlusSprite;

	private Sprite mMinusSprite;

	/// <summary>
	/// Indexed by ResourceItem value; Init fills all 23 entries.
	/// </summary>
	private Sprite[] mResourceSprite;

	private TextMesh[] mResourceText;

	/// <summary>
	/// Set by SetValue and cleared by ResetValue; only flagged slots are laid out and shown.
	/// </summary>
	private bool[] mIsResourceDisplayed;

	/// <summary>
	/// Last value given per slot, compared against the player's stock by UpdateColor.
	/// </summary>
	private int[] mResourceValue;

	private TextMesh mTitleText;

	public void Init()
	{
		// The arrays must exist before the indexed sprite assignments below.
		InitArray();
		mBackgroundSprite = SpriteSet.InstanciateSprite("tooltip");
		mBackgroundSprite.SetDrawLayer(3);
		mSeparatorSprite = SpriteSet.InstanciateSprite("tooltip_separate");
		mSeparatorSprite.SetDrawLayer(4);
		mPlusSprite = SpriteSet.InstanciateSprite("icon_tooltip_plus_normal");
		mPlusSprite.SetDrawLayer(5);
		mMinusSprite = SpriteSet.InstanciateSprite("icon_tooltip_moins_normal");
		mMinusSprite.SetDrawLayer(5);
		mResourceSprite[2] = SpriteSet.InstanciateSprite("icon_tooltip_man_normal");
		mResourceSprite[3] = SpriteSet.InstanciateSprite("icon_tooltip_brown_mammoth_normal");
		mResourceSprite[4] = SpriteSet.InstanciateSprite("icon_tooltip_triceratop_normal");
		mResourceSprite[5] = SpriteSet.InstanciateSprite("icon_tooltip_woman_normal");
		mResourceSprite[6] = SpriteSet.InstanciateSprite("icon_tooltip_white_mammoth_normal");
		mResourceSprite[7] = SpriteSet.InstanciateSprite("icon_tooltip_ostrich_normal");
		mResourceSprite[0] = SpriteSet.InstanciateSprite("icon_tooltip_stone_normal");
		mResourceSprite[1] = SpriteSet.InstanciateSprite("icon_tooltip_steak_normal");
		mResourceSprite[8] = SpriteSet.InstanciateSprite("icon_tooltip_steak_normal");
		mResourceSprite[9] = SpriteSet.InstanciateSprite("icon_tooltip_stone_normal");
		mResourceSprite[10] = SpriteSet.InstanciateSprite("top_icon_civilization");
		mResourceSprite[11] = SpriteSet.InstanciateSprite("icon_tooltip_man_normal");
		mResourceSprite[12] = SpriteSet.InstanciateSprite("icon_tooltip_brown_mammoth_normal");
		mResourceSprite[13] = SpriteSet.InstanciateSprite("icon_tooltip_triceratop_normal");
		mResourceSprite[14] = SpriteSet.InstanciateSprite("icon_tooltip_woman_normal");
		mResourceSprite[15] = SpriteSet.InstanciateSprite("icon_tooltip_white_mammoth_normal");
		mResourceSprite[16] = SpriteSet.InstanciateSprite("icon_tooltip_ostrich_normal");
		mResourceSprite[17] = SpriteSet.InstanciateSprite("icon_tooltip_upgrade_mamoth_normal");
		mResourceSprite[18] = SpriteSet.InstanciateSprite("icon_tooltip_upgrade_trice_ostrish_normal");
		mResourceSprite[19] = SpriteSet.InstanciateSprite("icon_tooltip_stone_egg_normal");
		mResourceSprite[20] = SpriteSet.InstanciateSprite("icon_tooltip_food_egg_normal");
		mResourceSprite[21] = SpriteSet.InstanciateSprite("icon_tooltip_slow_egg_normal");
		mResourceSprite[22] = SpriteSet.InstanciateSprite("icon_tooltip_fast_egg_normal");
		// Every index from 0 to 22 is assigned a sprite above, so no element here is null.
		foreach (Sprite sprite in mResourceSprite)
		{
			sprite.SetDrawLayer(5);
			sprite.hidden = true;
		}
		for (int i = 0; i < 23; i++)
		{
			// Each slot gets its own text object, scaled to 0.28 of the prefab size.
			GameObject textObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack")) as GameObject;
			mResourceText[i] = textObject.GetComponent<TextMesh>();
			mResourceText[i].transform.localScale = new Vector3(0.28f, 0.28f, 1f);
		}
		GameObject titleObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack")) as GameObject;
		mTitleText = titleObject.GetComponent<TextMesh>();
		// The starting position goes through the same clamping as any other, so on a ratio other
		// than 3:2 x ends at 726 while y stays 2048.
		SetPosition(new Vector2(2048f, 2048f));
		ShowPopup(false);
		// From here on, scenario begin events are routed to OnScenarioEvent.
		ScenarioManager.RegisterBeginEvent(OnScenarioEvent);
	}

	public void OnScenarioEvent(ScenarioManager.ScenarioEvent scenarioEvent)
	{
		// Events whose target is not a Misc target are ignored.
		ScenarioManager.ScenarioAnimationTarget.Misc misc = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.Misc;
		if (misc != null)
		{
			if (misc.Target == "tooltip")
			{
				TutorialAnimation tutorialAnimation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
				// The title's world y is the negated screen y, so negating it again gives screen
				// coordinates for the animation.
				Vector3 titlePosition = mTitleText.transform.position;
				titlePosition.y = 0f - titlePosition.y;
				Vector2 position = titlePosition + new Vector3(-45f, 12f, 0f);
				tutorialAnimation.DisplayTutorialAnimation(position, scenarioEvent.AnimType);
			}
			else if (misc.Target == "tooltip_minus")
			{
				TutorialAnimation tutorialAnimation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
				Vector2 position = mMinusSprite.GetPosition() + new Vector2(-45f, 5f);
				tutorialAnimation.DisplayTutorialAnimation(position, scenarioEvent.AnimType);
			}
			else if (misc.Target == "tooltip_plus")
			{
				TutorialAnimation tutorialAnimation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
				Vector2 position = mPlusSprite.GetPosition() + new Vector2(-45f, 10f);
				tutorialAnimation.DisplayTutorialAnimation(position, scenarioEvent.AnimType);
			}
		}
	}

	private void InitArray()
	{
		mResourceSprite = new Sprite[23];
		mResourceText = new TextMesh[23];
		mIsResourceDisplayed = new bool[23];
		mResourceValue = new int[23];
	}

	public void SetPosition(Vector2 pos)
	{
		// Keeps the popup's right edge on screen. If x plus 298 passes 992 on a 3:2 ratio, or 1024
		// otherwise, x snaps to that limit minus 298. For example, x 800 on 3:2 gives 1098, so x
		// becomes 694.
		if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
		{
			if (pos.x + 288f + 10f > 992f)
			{
				pos.x = 694f;
			}
		}
		else if (pos.x + 288f + 10f > 1024f)
		{
			pos.x = 726f;
		}
		mScreenPosition = pos;
		mBackgroundSprite.SetPosition(mScreenPosition);
		mBackgroundSprite.SetZ(-720f);
		mSeparatorSprite.SetPosition(mScreenPosition + new Vector2(11f, 43f));
		mSeparatorSprite.SetZ(-720f);
		mMinusSprite.SetPosition(mScreenPosition + new Vector2(12f, 40f));
		mMinusSprite.SetZ(-720f);
		mPlusSprite.SetPosition(mScreenPosition + new Vector2(12f, 75f));
		mPlusSprite.SetZ(-720f);
		// Text transforms are placed in world space with y pointing up, hence the negated screen
		// y.
		mTitleText.transform.position = new Vector3(mScreenPosition.x + 15f, 0f - mScreenPosition.y, 1f);
		UpdateItemPosition();
	}

	private void UpdateItemPosition()
	{
		// Places each flagged slot left to right, 121 units apart. Cost slots sit on the upper row
		// (offset -4). From the first flagged slot at index 8 or above, the column restarts on a
		// lower row (offset 33) shifted 6 units left. With slots 0 and 9 flagged, slot 0's icon
		// lands at position plus (40, 29) and slot 9's at position plus (34, 66).
		bool hasProductionRow = false;
		bool hasCostRow = false;
		int rowOffsetY = -4;
		int rowOffsetX = 0;
		int column = 0;
		for (int i = 0; i < 23; i++)
		{
			if (!mIsResourceDisplayed[i])
			{
				continue;
			}
			// Only the first item of 8 or above triggers the row change, since rowOffsetY stays 33
			// afterwards; a cost item shown after it would also land on the lower row, so cost
			// items must keep the lowest indices.
			if ((i >= 8 && i <= 16 && rowOffsetY == -4) || (i >= 17 && rowOffsetY == -4))
			{
				column = 0;
				rowOffsetX = -6;
				rowOffsetY = 33;
				hasProductionRow = true;
			}
			// This is set only while still on the upper row, so it records whether any cost slot
			// is shown.
			if (i >= 0 && i <= 7 && rowOffsetY == -4)
			{
				hasCostRow = true;
			}
			mResourceSprite[i].SetPosition(mScreenPosition + new Vector2(40f + 121f * (float)column + (float)rowOffsetX, 33f + (float)rowOffsetY));
			mResourceSprite[i].SetZ(-720f);
			// The number sits 47 units right of the icon's base x and 2 units lower, and does not
			// take the -6 row shift.
			mResourceText[i].transform.position = new Vector3(mScreenPosition.x + 87f + 121f * (float)column, 0f - (mScreenPosition.y + 35f + (float)rowOffsetY));
			column++;
		}
		// These lines only ever hide. ShowPopup unhides both icons before calling this method, so
		// an icon stays visible only when its row has a slot.
		if (!hasProductionRow)
		{
			mPlusSprite.hidden = true;
		}
		if (!hasCostRow)
		{
			mMinusSprite.hidden = true;
		}
	}

	public void ShowPopup(bool isVisible)
	{
		// An unchanged state means no work and no trigger.
		if (mIsVisible == isVisible)
		{
			return;
		}
		mIsVisible = isVisible;
		mBackgroundSprite.hidden = !isVisible;
		mSeparatorSprite.hidden = !isVisible;
		mPlusSprite.hidden = !isVisible;
		mMinusSprite.hidden = !isVisible;
		mTitleText.renderer.enabled = isVisible;
		// This runs after the plus and minus icons have been unhidden, so it can hide the one
		// whose row is empty.
		UpdateItemPosition();
		for (int i = 0; i < 23; i++)
		{
			// A slot shows only when the popup is visible and SetValue has flagged it.
			mResourceSprite[i].hidden = !(isVisible && mIsResourceDisplayed[i]);
			mResourceText[i].renderer.enabled = isVisible && mIsResourceDisplayed[i];
		}
		if (isVisible)
		{
			ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.TooltipAppeared());
		}
	}

	public void SetValue(ResourceItem item, int value)
	{
		// Worker and priest slots are redirected by the current spruce type. With the first set,
		// WorkerCost becomes ShaggyMammothCost (slot 3); with the second, TriceratopCost (slot 4).
		// Any other type keeps the slot as given.
		if (item == ResourceItem.WorkerCost)
		{
			if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
			{
				item = ResourceItem.ShaggyMammothCost;
			}
			else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
			{
				item = ResourceItem.TriceratopCost;
			}
		}
		if (item == ResourceItem.WorkerProduction)
		{
			if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
			{
				item = ResourceItem.ShaggyMammothProduction;
			}
			else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
			{
				item = ResourceItem.TriceratopProduction;
			}
		}
		if (item == ResourceItem.PriestCost)
		{
			if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
			{
				item = ResourceItem.GroomedMammothCost;
			}
			else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
			{
				item = ResourceItem.OstrichCost;
			}
		}
		if (item == ResourceItem.PriestProduction)
		{
			if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
			{
				item = ResourceItem.GroomedMammothProduction;
			}
			else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
			{
				item = ResourceItem.OstrichProduction;
			}
		}
		// A negative value is stored but leaves the text as it was; the slot is flagged either
		// way.
		mResourceValue[(int)item] = value;
		if (value >= 0)
		{
			mResourceText[(int)item].text = value.ToString();
			mResourceText[(int)item].renderer.material.color = GUIConstant.GREEN;
		}
		UpdateColor();
		// The flag only takes effect when layout and visibility are next applied, which Update
		// does each frame.
		mIsResourceDisplayed[(int)item] = true;
	}

	public void Update()
	{
		UpdateColor();
		UpdateIcon();
	}

	private void UpdateColor()
	{
		// Every number starts green and only cost slots can turn red; production and other slots
		// stay green.
		for (int i = 0; i < 23; i++)
		{
			mResourceText[i].renderer.material.color = GUIConstant.GREEN;
			switch ((ResourceItem)i)
			{
			case ResourceItem.WorkerCost:
			case ResourceItem.ShaggyMammothCost:
			case ResourceItem.TriceratopCost:
				// The number turns red when available builders are fewer than the cost, for
				// example 2 builders against a cost of 3. It also turns red when slot 3 is shown
				// outside the first spruce set, or slot 4 outside the second.
				if (ResourceManager.Instance().GetAvailableBuilders() < mResourceValue[i] || (i == 3 && CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_FirstSet) || (i == 4 && CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_SecondSet))
				{
					mResourceText[i].renderer.material.color = GUIConstant.RED;
				}
				break;
			case ResourceItem.PriestCost:
			case ResourceItem.GroomedMammothCost:
			case ResourceItem.OstrichCost:
				// Same rule with available priests, with slot 6 tied to the first spruce set and
				// slot 7 to the second.
				if (ResourceManager.Instance().GetAvailablePriests() < mResourceValue[i] || (i == 6 && CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_FirstSet) || (i == 7 && CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_SecondSet))
				{
					mResourceText[i].renderer.material.color = GUIConstant.RED;
				}
				break;
			case ResourceItem.StoneCost:
				if (ResourceManager.Instance().GetStone() < mResourceValue[i])
				{
					mResourceText[i].renderer.material.color = GUIConstant.RED;
				}
				break;
			case ResourceItem.GoldCost:
				if (ResourceManager.Instance().GetGold() < mResourceValue[i])
				{
					mResourceText[i].renderer.material.color = GUIConstant.RED;
				}
				break;
			}
		}
	}

	private void UpdateIcon()
	{
		// Hiding and reshowing reapplies layout and per-slot visibility; while the popup is
		// visible, this also sends TooltipAppeared again on every call.
		bool wasVisible = mIsVisible;
		ShowPopup(false);
		ShowPopup(wasVisible);
	}

	public void SetTitle(string localeID)
	{
		StringSizePair localizedText = LocalizationManager.GetInstance().GetLocalizedText(localeID);
		mTitleText.text = localizedText.str;
		mTitleText.gameObject.transform.localScale = new Vector3(1f, 1f, 1f) * localizedText.FontScale();
	}

	public void SetTitleWithNumericalValue(string localeID, int number)
	{
		StringSizePair localizedText = LocalizationManager.GetInstance().GetLocalizedText(localeID);
		mTitleText.text = localizedText.str;
		// Every "%%" in the localized text is replaced, so a text of "Level %%" with 3 reads
		// "Level 3".
		mTitleText.text = mTitleText.text.Replace("%%", number.ToString());
		mTitleText.gameObject.transform.localScale = new Vector3(1f, 1f, 1f) * localizedText.FontScale();
	}

	public void ResetValue()
	{
		// Texts and sprites are left as they are; cleared slots disappear on the next visibility
		// pass.
		for (int i = 0; i < 23; i++)
		{
			mResourceValue[i] = 0;
			mIsResourceDisplayed[i] = false;
		}
	}
}
