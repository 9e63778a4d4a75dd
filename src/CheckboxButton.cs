/*
 * Drives a sprite-drawn push button with a text caption. It builds normal, down, over and disabled
 * sprites by name from SpriteSet, plus up to two optional overlay sets. It places them and keeps a
 * BoxCollider centred on the normal sprite. A press starts when the component gets an
 * OnHitByRayCast message, which Update sends itself when DoesItsOwnRaycasting is set. Each later
 * frame Update tracks the pointer, swaps normal and down sprites, and on mouse-up over the button
 * sends OnButtonClicked and raises the event. Init must run before anything touches the sprites:
 * Start runs it only when InstanciatedFromCode is false, otherwise a public Init overload must be
 * called. The nested TextLabel owns a TextMesh child that mirrors the button's pushed, disabled
 * and visible states.
 */
using System;
using UnityEngine;

public class CheckboxButton : MonoBehaviour
{
	private const int IPOD_OFFSET_X = 32;

	private const int IPOD_OFFSET_Y = 64;

	private const float BUTTON_INFO_TRIGGER_TIME = 0.3f;

	/// <summary>
	/// Top-left corner of the button in sprite coordinates, where y grows downward.
	/// InitButtonSprite places every sprite here, and InputIsOverButton hit-tests against it after
	/// negating the world y.
	/// </summary>
	public Vector2 ScreenPosition = new Vector2(0f, 0f);

	public bool RepositionWithPlateform = true;

	/// <summary>
	/// Logical enabled flag. Init pushes it into the Enabled setter, SetEnabled changes it, and
	/// Update cancels any press while it is false.
	/// </summary>
	public bool ButtonIsEnable = true;

	public bool ButtonIsVisible = true;

	/// <summary>
	/// When false, Start calls Init for a button placed in a scene. When true, the creator must
	/// call one of the public Init overloads.
	/// </summary>
	public bool InstanciatedFromCode = true;

	public int mSubMenuID;

	/// <summary>
	/// Required. An empty Down, Over or Disabled name makes CreateButtonSprites use another
	/// instance of this sprite for that state.
	/// </summary>
	public string NormalSpriteName = string.Empty;

	public string DownSpriteName = string.Empty;

	public string OverSpriteName = string.Empty;

	public string DisabledSpriteName = string.Empty;

	/// <summary>
	/// Overlay names that are null or empty leave that overlay sprite uncreated. The rest of the
	/// class tests only the normal overlay for null and then uses the other three directly, so each
	/// overlay set needs all four names.
	/// </summary>
	public string NormalOverlaySpriteName = string.Empty;

	public string DownOverlaySpriteName = string.Empty;

	public string OverOverlaySpriteName = string.Empty;

	public string DisabledOverlaySpriteName = string.Empty;

	public string SecondNormalOverlaySpriteName = string.Empty;

	public string SecondDownOverlaySpriteName = string.Empty;

	public string SecondOverOverlaySpriteName = string.Empty;

	public string SecondDisabledOverlaySpriteName = string.Empty;

	/// <summary>
	/// Added to the base position when each sprite of the first overlay set is placed.
	/// SecondOverlayOffset does the same for the second set.
	/// </summary>
	public Vector2 OverlayOffset = default(Vector2);

	public Vector2 SecondOverlayOffset = default(Vector2);

	/// <summary>
	/// If either popup flag is set, OnButtonInfo switches mIsInfoMode on.
	/// </summary>
	public bool mHasResourcePopup;

	public bool mHasTextPopup;

	public string mAssociatedAction = string.Empty;

	public string mTooltipTitleID = string.Empty;

	public string mTooltipTextID = string.Empty;

	/// <summary>
	/// Base sprites. CreateButtonSprites fills all four, so after Init they are non-null until
	/// FreeButton or UpdateSprite releases them.
	/// </summary>
	private Sprite mNormalButtonSprite;

	private Sprite mDownButtonSprite;

	private Sprite mOverButtonSprite;

	private Sprite mDisabledButtonSprite;

	private Sprite mNormalOverlayButtonSprite;

	private Sprite mDownOverlayButtonSprite;

	private Sprite mOverOverlayButtonSprite;

	private Sprite mDisabledOverlayButtonSprite;

	private Sprite mSecondNormalOverlayButtonSprite;

	private Sprite mSecondDownOverlayButtonSprite;

	private Sprite mSecondOverOverlayButtonSprite;

	private Sprite mSecondDisabledOverlayButtonSprite;

	/// <summary>
	/// Margins that enlarge both the BoxCollider and the rectangle tested by InputIsOverButton, in
	/// the same units as sprite width and height.
	/// </summary>
	public CheckboxButton.ColliderResize colliderResize = new CheckboxButton.ColliderResize();

	public bool OverEnabled = true;

	/// <summary>
	/// When set, Update casts its own ray on mouse-down and sends OnHitByRayCast to this object if
	/// the collider is hit.
	/// </summary>
	public bool DoesItsOwnRaycasting;

	/// <summary>
	/// Replaces Camera.mainCamera in InputIsOverButton when assigned.
	/// </summary>
	public Camera cameraOverride;

	/// <summary>
	/// Started by a press (enabled or not). Updated each frame while pushed or after a click on a
	/// disabled button. Stopped and reset by ReleaseButton and OnButtonInfo.
	/// </summary>
	private Timer mHoldTimer = new Timer();

	private bool mPushed;

	/// <summary>
	/// Set while an enabled, visible, hover-enabled button is under the pointer. SetVisible reads
	/// it to choose the hover branch.
	/// </summary>
	private bool mOver;

	/// <summary>
	/// Set by OnButtonInfo when a popup is configured, and cleared every frame in Update after the
	/// hover messages have run.
	/// </summary>
	private bool mIsInfoMode;

	/// <summary>
	/// Records that OnButtonInfo was sent, so OnButtonQuit is sent only once when the pointer
	/// leaves.
	/// </summary>
	private bool mIsInfoModePC;

	private bool mClickOnDisabled;

	/// <summary>
	/// Set by the Ctrl+6 cheat. While true, SetEnabled ignores every call.
	/// </summary>
	private bool mForceDisable;

	public CheckboxButton.TextLabel textLabel = new CheckboxButton.TextLabel();

	/// <summary>
	/// Raised after the OnButtonClicked message, only on a mouse-up that happens over the button.
	/// </summary>
	public event CheckboxButton.ButtonEmptyDelegate OnButtonClicked;

	public Sprite NormalButtonSprite
	{
		get
		{
			return this.mNormalButtonSprite;
		}
		set
		{
			this.mNormalButtonSprite = value;
		}
	}

	public Sprite DownButtonSprite
	{
		get
		{
			return this.mDownButtonSprite;
		}
		set
		{
			this.mDownButtonSprite = value;
		}
	}

	/// <summary>
	/// Routes every press-state change through the label, so the caption's scale and offset follow
	/// the button.
	/// </summary>
	private bool Pushed
	{
		get
		{
			return this.mPushed;
		}
		set
		{
			this.mPushed = value;
			this.textLabel.Pushed = value;
		}
	}

	/// <summary>
	/// The getter reports the MonoBehaviour's enabled flag, not ButtonIsEnable. The setter only
	/// updates visuals: for a visible button, false hides the normal sprite (and normal overlays),
	/// shows the disabled ones and hides the down sprite. It needs the normal and disabled sprites
	/// to exist, and the disabled overlay whenever the normal overlay exists.
	/// </summary>
	public bool Enabled
	{
		get
		{
			return base.enabled;
		}
		private set
		{
			this.textLabel.Disabled = !value;
			if (this.ButtonIsVisible)
			{
				this.mNormalButtonSprite.hidden = !value;
				if (this.mDownButtonSprite != null)
				{
					this.mDownButtonSprite.hidden = true;
				}
				this.mDisabledButtonSprite.hidden = value;
				if (this.mNormalOverlayButtonSprite != null)
				{
					this.mNormalOverlayButtonSprite.hidden = !value;
					this.mDisabledOverlayButtonSprite.hidden = value;
				}
				if (this.mSecondNormalOverlayButtonSprite != null)
				{
					this.mSecondNormalOverlayButtonSprite.hidden = !value;
					this.mSecondDisabledOverlayButtonSprite.hidden = value;
				}
			}
		}
	}

	public int UID { get; set; }

	/// <summary>
	/// Delegates to the normal sprite, so it is only valid after Init.
	/// </summary>
	public Vector2 GetCenterPosition()
	{
		return this.mNormalButtonSprite.GetCenterPosition();
	}

	public float GetZ()
	{
		return this.mNormalButtonSprite.GetZ();
	}

	/// <summary>
	/// Moves only the base sprites that exist. Overlay sprites keep the z that InitButtonSprite
	/// gave them.
	/// </summary>
	public void SetZ(float z)
	{
		if (this.mNormalButtonSprite != null)
		{
			this.mNormalButtonSprite.SetZ(z);
		}
		if (this.mDownButtonSprite != null)
		{
			this.mDownButtonSprite.SetZ(z);
		}
		if (this.mDisabledButtonSprite != null)
		{
			this.mDisabledButtonSprite.SetZ(z);
		}
		if (this.mOverButtonSprite != null)
		{
			this.mOverButtonSprite.SetZ(z);
		}
	}

	private void Start()
	{
		if (!this.InstanciatedFromCode)
		{
			this.Init();
		}
	}

	/// <summary>
	/// Replaces any first overlay set, then re-layers and re-places every sprite. InitButtonSprite
	/// also reapplies the enabled visuals and hides down and over states. The base sprites must
	/// already exist, so this needs a prior Init.
	/// </summary>
	public void AddOverlay(string normalOverlaySpriteName, string downOverlaySpriteName, string overOverlaySpriteName, string disableOverlaySpriteName, Vector2 overlayOffset)
	{
		this.NormalOverlaySpriteName = normalOverlaySpriteName;
		this.DownOverlaySpriteName = downOverlaySpriteName;
		this.OverOverlaySpriteName = overOverlaySpriteName;
		this.DisabledOverlaySpriteName = disableOverlaySpriteName;
		this.OverlayOffset = overlayOffset;
		this.ClearSpriteOverlay();
		this.CreateOverlay();
		this.SetSpriteToAppropriateLayer();
		this.InitButtonSprite();
	}

	public void AddSecondOverlay(string normalOverlaySpriteName, string downOverlaySpriteName, string overOverlaySpriteName, string disableOverlaySpriteName, Vector2 overlayOffset)
	{
		this.SecondNormalOverlaySpriteName = normalOverlaySpriteName;
		this.SecondDownOverlaySpriteName = downOverlaySpriteName;
		this.SecondOverOverlaySpriteName = overOverlaySpriteName;
		this.SecondDisabledOverlaySpriteName = disableOverlaySpriteName;
		this.SecondOverlayOffset = overlayOffset;
		this.ClearSecondSpriteOverlay();
		this.CreateSecondOverlay();
		this.SetSpriteToAppropriateLayer();
		this.InitButtonSprite();
	}

	/// <summary>
	/// Frees each existing first-overlay sprite and nulls the field, so CreateOverlay starts from
	/// an empty set.
	/// </summary>
	private void ClearSpriteOverlay()
	{
		if (this.mNormalOverlayButtonSprite != null)
		{
			this.mNormalOverlayButtonSprite.FreeSprite();
			this.mNormalOverlayButtonSprite = null;
		}
		if (this.mDownOverlayButtonSprite != null)
		{
			this.mDownOverlayButtonSprite.FreeSprite();
			this.mDownOverlayButtonSprite = null;
		}
		if (this.mOverOverlayButtonSprite != null)
		{
			this.mOverOverlayButtonSprite.FreeSprite();
			this.mOverOverlayButtonSprite = null;
		}
		if (this.mDisabledOverlayButtonSprite != null)
		{
			this.mDisabledOverlayButtonSprite.FreeSprite();
			this.mDisabledOverlayButtonSprite = null;
		}
	}

	private void ClearSecondSpriteOverlay()
	{
		if (this.mSecondNormalOverlayButtonSprite != null)
		{
			this.mSecondNormalOverlayButtonSprite.FreeSprite();
			this.mSecondNormalOverlayButtonSprite = null;
		}
		if (this.mSecondDownOverlayButtonSprite != null)
		{
			this.mSecondDownOverlayButtonSprite.FreeSprite();
			this.mSecondDownOverlayButtonSprite = null;
		}
		if (this.mSecondOverOverlayButtonSprite != null)
		{
			this.mSecondOverOverlayButtonSprite.FreeSprite();
			this.mSecondOverOverlayButtonSprite = null;
		}
		if (this.mSecondDisabledOverlayButtonSprite != null)
		{
			this.mSecondDisabledOverlayButtonSprite.FreeSprite();
			this.mSecondDisabledOverlayButtonSprite = null;
		}
	}

	/// <summary>
	/// Each sprite is created independently from its name, so a partly filled set can come out of
	/// here, even though other methods expect all four.
	/// </summary>
	private void CreateOverlay()
	{
		if (!string.IsNullOrEmpty(this.NormalOverlaySpriteName))
		{
			this.mNormalOverlayButtonSprite = SpriteSet.InstanciateSprite(this.NormalOverlaySpriteName);
		}
		if (!string.IsNullOrEmpty(this.DownOverlaySpriteName))
		{
			this.mDownOverlayButtonSprite = SpriteSet.InstanciateSprite(this.DownOverlaySpriteName);
		}
		if (!string.IsNullOrEmpty(this.OverOverlaySpriteName))
		{
			this.mOverOverlayButtonSprite = SpriteSet.InstanciateSprite(this.OverOverlaySpriteName);
		}
		if (!string.IsNullOrEmpty(this.DisabledOverlaySpriteName))
		{
			this.mDisabledOverlayButtonSprite = SpriteSet.InstanciateSprite(this.DisabledOverlaySpriteName);
		}
	}

	private void CreateSecondOverlay()
	{
		if (!string.IsNullOrEmpty(this.SecondNormalOverlaySpriteName))
		{
			this.mSecondNormalOverlayButtonSprite = SpriteSet.InstanciateSprite(this.SecondNormalOverlaySpriteName);
		}
		if (!string.IsNullOrEmpty(this.SecondDownOverlaySpriteName))
		{
			this.mSecondDownOverlayButtonSprite = SpriteSet.InstanciateSprite(this.SecondDownOverlaySpriteName);
		}
		if (!string.IsNullOrEmpty(this.SecondOverOverlaySpriteName))
		{
			this.mSecondOverOverlayButtonSprite = SpriteSet.InstanciateSprite(this.SecondOverOverlaySpriteName);
		}
		if (!string.IsNullOrEmpty(this.SecondDisabledOverlaySpriteName))
		{
			this.mSecondDisabledOverlayButtonSprite = SpriteSet.InstanciateSprite(this.SecondDisabledOverlaySpriteName);
		}
	}

	/// <summary>
	/// Copies a template button's settings at a new position. The TextLabel object is shared by
	/// reference, so after textLabel.Init the template's label fields point at the text mesh
	/// created for this button.
	/// </summary>
	public void Init(CheckboxButton button, Vector2 screenPos)
	{
		this.textLabel = button.textLabel;
		this.Init(button.NormalSpriteName, button.DownSpriteName, button.OverSpriteName, button.DisabledSpriteName, screenPos, button.mAssociatedAction, button.mSubMenuID, button.ButtonIsEnable, button.mHasResourcePopup, button.mHasTextPopup, button.mTooltipTitleID, button.mTooltipTextID);
	}

	public void Init(string normalSpriteName, string downSpriteName, string overSpriteName, string disableSpriteName, Vector2 screenPos, string associatedAction, int submenuID, bool isEnable, bool hasResourcePopup, bool hasTextPopup, string tooltipTextID, string tooltipTitleID, CheckboxButton.TextLabel text)
	{
		this.textLabel = text;
		this.Init(normalSpriteName, downSpriteName, overSpriteName, disableSpriteName, screenPos, associatedAction, submenuID, isEnable, hasResourcePopup, hasTextPopup, tooltipTitleID, tooltipTextID);
	}

	/// <summary>
	/// Stores all settings, then runs the full build in the private Init.
	/// </summary>
	public void Init(string normalSpriteName, string downSpriteName, string overSpriteName, string disableSpriteName, Vector2 screenPos, string associatedAction, int submenuID, bool isEnable, bool hasResourcePopup, bool hasTextPopup, string tooltipTitleID, string tooltipTextID)
	{
		this.NormalSpriteName = normalSpriteName;
		this.DownSpriteName = downSpriteName;
		this.OverSpriteName = overSpriteName;
		this.DisabledSpriteName = disableSpriteName;
		this.ScreenPosition = screenPos;
		this.mAssociatedAction = associatedAction;
		this.mSubMenuID = submenuID;
		this.ButtonIsEnable = isEnable;
		this.mHasResourcePopup = hasResourcePopup;
		this.mHasTextPopup = hasTextPopup;
		this.mTooltipTitleID = tooltipTitleID;
		this.mTooltipTextID = tooltipTextID;
		this.Init();
	}

	/// <summary>
	/// The order matters. Sprites must exist before layering and placement. The collider reads the
	/// normal sprite's size. The label's Init reads the sprite manager and the -800 z that
	/// InitButtonSprite sets. Enabled and SetVisible then settle which sprites show. OnButtonInit
	/// finally tells other components on this GameObject that the button is built.
	/// </summary>
	private void Init()
	{
		this.CreateButtonSprites();
		this.SetSpriteToAppropriateLayer();
		this.InitButtonSprite();
		this.SetBoxColliderPosition();
		this.textLabel.Init(this);
		this.Enabled = this.ButtonIsEnable;
		this.SetVisible(this.ButtonIsVisible);
		base.SendMessage("OnButtonInit", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Shifts only the over sprite. A later SetButtonPosition or InitButtonSprite overwrites the
	/// shift, and the hit area does not change.
	/// </summary>
	public void ApplyOffsetToOverSprite(Vector2 v)
	{
		this.mOverButtonSprite.SetPosition(this.mOverButtonSprite.GetPosition() + v);
	}

	public void ApplyOffsetToDownSprite(Vector2 v)
	{
		this.mDownButtonSprite.SetPosition(this.mDownButtonSprite.GetPosition() + v);
	}

	/// <summary>
	/// Frees every base sprite through FreeSprite and clears the references. Overlay sets are freed
	/// only when their normal sprite exists, and then all four sprites of that set are freed.
	/// </summary>
	public void FreeButton()
	{
		this.ButtonIsEnable = false;
		this.mNormalButtonSprite.FreeSprite();
		this.mDownButtonSprite.FreeSprite();
		this.mOverButtonSprite.FreeSprite();
		this.mDisabledButtonSprite.FreeSprite();
		this.mNormalButtonSprite = null;
		this.mDownButtonSprite = null;
		this.mOverButtonSprite = null;
		this.mDisabledButtonSprite = null;
		if (this.mNormalOverlayButtonSprite != null)
		{
			this.mNormalOverlayButtonSprite.FreeSprite();
			this.mDownOverlayButtonSprite.FreeSprite();
			this.mOverOverlayButtonSprite.FreeSprite();
			this.mDisabledOverlayButtonSprite.FreeSprite();
			this.mNormalOverlayButtonSprite = null;
			this.mDownOverlayButtonSprite = null;
			this.mOverOverlayButtonSprite = null;
			this.mDisabledOverlayButtonSprite = null;
		}
		if (this.mSecondNormalOverlayButtonSprite != null)
		{
			this.mSecondNormalOverlayButtonSprite.FreeSprite();
			this.mSecondDownOverlayButtonSprite.FreeSprite();
			this.mSecondOverOverlayButtonSprite.FreeSprite();
			this.mSecondDisabledOverlayButtonSprite.FreeSprite();
			this.mSecondNormalOverlayButtonSprite = null;
			this.mSecondDownOverlayButtonSprite = null;
			this.mSecondOverOverlayButtonSprite = null;
			this.mSecondDisabledOverlayButtonSprite = null;
		}
	}

	/// <summary>
	/// Each state gets its own sprite instance, even when it falls back to the normal name, so the
	/// states can be hidden independently. For example, DownSpriteName "" gives a down sprite that
	/// is a second copy of the normal one.
	/// </summary>
	private void CreateButtonSprites()
	{
		this.mNormalButtonSprite = SpriteSet.InstanciateSprite(this.NormalSpriteName);
		// Tests Length rather than IsNullOrEmpty, so these base names are expected to be non-null
		// strings.
		if (this.DownSpriteName.Length == 0)
		{
			this.mDownButtonSprite = SpriteSet.InstanciateSprite(this.NormalSpriteName);
		}
		else
		{
			this.mDownButtonSprite = SpriteSet.InstanciateSprite(this.DownSpriteName);
		}
		if (this.OverSpriteName.Length == 0)
		{
			this.mOverButtonSprite = SpriteSet.InstanciateSprite(this.NormalSpriteName);
		}
		else
		{
			this.mOverButtonSprite = SpriteSet.InstanciateSprite(this.OverSpriteName);
		}
		if (this.DisabledSpriteName.Length == 0)
		{
			this.mDisabledButtonSprite = SpriteSet.InstanciateSprite(this.NormalSpriteName);
		}
		else
		{
			this.mDisabledButtonSprite = SpriteSet.InstanciateSprite(this.DisabledSpriteName);
		}
	}

	/// <summary>
	/// Base states go on layer 2, both overlay sets on layer 3 above them, and the over sprite on
	/// layer 4 above the overlays.
	/// </summary>
	private void SetSpriteToAppropriateLayer()
	{
		this.mNormalButtonSprite.SetDrawLayer(2);
		this.mDownButtonSprite.SetDrawLayer(2);
		this.mOverButtonSprite.SetDrawLayer(4);
		this.mDisabledButtonSprite.SetDrawLayer(2);
		if (this.mNormalOverlayButtonSprite != null)
		{
			this.mNormalOverlayButtonSprite.SetDrawLayer(3);
			this.mDownOverlayButtonSprite.SetDrawLayer(3);
			this.mOverOverlayButtonSprite.SetDrawLayer(3);
			this.mDisabledOverlayButtonSprite.SetDrawLayer(3);
		}
		if (this.mSecondNormalOverlayButtonSprite != null)
		{
			this.mSecondNormalOverlayButtonSprite.SetDrawLayer(3);
			this.mSecondDownOverlayButtonSprite.SetDrawLayer(3);
			this.mSecondOverOverlayButtonSprite.SetDrawLayer(3);
			this.mSecondDisabledOverlayButtonSprite.SetDrawLayer(3);
		}
	}

	/// <summary>
	/// Moves all sprites and the collider to NewPosition. ScreenPosition is left unchanged, and
	/// InputIsOverButton keeps testing against it. Only the first overlay set gets its z reset
	/// here.
	/// </summary>
	public void SetButtonPosition(Vector2 NewPosition)
	{
		this.mNormalButtonSprite.SetPosition(NewPosition);
		this.mDownButtonSprite.SetPosition(NewPosition);
		this.mOverButtonSprite.SetPosition(NewPosition);
		this.mDisabledButtonSprite.SetPosition(NewPosition);
		if (this.mNormalOverlayButtonSprite != null)
		{
			this.mNormalOverlayButtonSprite.SetPosition(NewPosition + this.OverlayOffset);
			this.mDownOverlayButtonSprite.SetPosition(NewPosition + this.OverlayOffset);
			this.mOverOverlayButtonSprite.SetPosition(NewPosition + this.OverlayOffset);
			this.mDisabledOverlayButtonSprite.SetPosition(NewPosition + this.OverlayOffset);
			this.mNormalOverlayButtonSprite.SetZ(-800f);
			this.mDownOverlayButtonSprite.SetZ(-800f);
			this.mOverOverlayButtonSprite.SetZ(-800f);
			this.mDisabledOverlayButtonSprite.SetZ(-800f);
		}
		if (this.mSecondNormalOverlayButtonSprite != null)
		{
			this.mSecondNormalOverlayButtonSprite.SetPosition(NewPosition + this.SecondOverlayOffset);
			this.mSecondDownOverlayButtonSprite.SetPosition(NewPosition + this.SecondOverlayOffset);
			this.mSecondOverOverlayButtonSprite.SetPosition(NewPosition + this.SecondOverlayOffset);
			this.mSecondDisabledOverlayButtonSprite.SetPosition(NewPosition + this.SecondOverlayOffset);
		}
		this.SetBoxColliderPosition();
	}

	/// <summary>
	/// Places every sprite at ScreenPosition (overlays shifted by their offsets) at z -800. It then
	/// applies the enabled visuals and hides the down and over states, so only the normal or
	/// disabled set remains shown.
	/// </summary>
	private void InitButtonSprite()
	{
		this.mNormalButtonSprite.SetPosition(this.ScreenPosition);
		this.mDownButtonSprite.SetPosition(this.ScreenPosition);
		this.mOverButtonSprite.SetPosition(this.ScreenPosition);
		this.mDisabledButtonSprite.SetPosition(this.ScreenPosition);
		this.mNormalButtonSprite.SetZ(-800f);
		this.mDownButtonSprite.SetZ(-800f);
		this.mOverButtonSprite.SetZ(-800f);
		this.mDisabledButtonSprite.SetZ(-800f);
		if (this.mNormalOverlayButtonSprite != null)
		{
			this.mNormalOverlayButtonSprite.SetPosition(this.ScreenPosition + this.OverlayOffset);
			this.mDownOverlayButtonSprite.SetPosition(this.ScreenPosition + this.OverlayOffset);
			this.mOverOverlayButtonSprite.SetPosition(this.ScreenPosition + this.OverlayOffset);
			this.mDisabledOverlayButtonSprite.SetPosition(this.ScreenPosition + this.OverlayOffset);
			this.mNormalOverlayButtonSprite.SetZ(-800f);
			this.mDownOverlayButtonSprite.SetZ(-800f);
			this.mOverOverlayButtonSprite.SetZ(-800f);
			this.mDisabledOverlayButtonSprite.SetZ(-800f);
		}
		if (this.mSecondNormalOverlayButtonSprite != null)
		{
			this.mSecondNormalOverlayButtonSprite.SetPosition(this.ScreenPosition + this.SecondOverlayOffset);
			this.mSecondDownOverlayButtonSprite.SetPosition(this.ScreenPosition + this.SecondOverlayOffset);
			this.mSecondOverOverlayButtonSprite.SetPosition(this.ScreenPosition + this.SecondOverlayOffset);
			this.mSecondDisabledOverlayButtonSprite.SetPosition(this.ScreenPosition + this.SecondOverlayOffset);
			this.mSecondNormalOverlayButtonSprite.SetZ(-800f);
			this.mSecondDownOverlayButtonSprite.SetZ(-800f);
			this.mSecondOverOverlayButtonSprite.SetZ(-800f);
			this.mSecondDisabledOverlayButtonSprite.SetZ(-800f);
		}
		// The Enabled setter already hides the down sprite but never touches the over sprite, so
		// the explicit hides below are still needed.
		this.Enabled = this.ButtonIsEnable;
		this.mDownButtonSprite.hidden = true;
		this.mOverButtonSprite.hidden = true;
		if (this.mNormalOverlayButtonSprite != null)
		{
			this.mDownOverlayButtonSprite.hidden = true;
			this.mOverOverlayButtonSprite.hidden = true;
		}
		if (this.mSecondNormalOverlayButtonSprite != null)
		{
			this.mSecondDownOverlayButtonSprite.hidden = true;
			this.mSecondOverOverlayButtonSprite.hidden = true;
		}
	}

	/// <summary>
	/// Converts the normal sprite's top-left position, where y points down, into the world-space
	/// centre where y points up. For a sprite at (100, 50) of size 64x32, x becomes 100 + 32 = 132
	/// and y becomes -50 - 16 = -66.
	/// </summary>
	private void SetBoxColliderPosition()
	{
		Vector2 screenPosition = this.mNormalButtonSprite.GetPosition();
		screenPosition.x += this.mNormalButtonSprite.width / 2f;
		screenPosition.y = -screenPosition.y - this.mNormalButtonSprite.height / 2f;
		base.gameObject.transform.position = screenPosition;
		this.UpdateColliderSize();
	}

	public void SetColliderResize(CheckboxButton.ColliderResize resize)
	{
		this.colliderResize = resize;
		this.UpdateColliderSize();
	}

	/// <summary>
	/// Adds a BoxCollider the first time it is needed. Its size is the sprite size plus the summed
	/// margins, and its centre is shifted by the margin imbalance. For example, left 4 and right 10
	/// widen it by 14 and move the centre 3 to the right.
	/// </summary>
	public void UpdateColliderSize()
	{
		BoxCollider box = base.gameObject.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = base.gameObject.AddComponent<BoxCollider>();
		}
		box.size = new Vector3(this.mNormalButtonSprite.width + this.colliderResize.getSize().x, this.mNormalButtonSprite.height + this.colliderResize.getSize().y, 1f);
		box.center = new Vector3(this.colliderResize.getCenter().x, this.colliderResize.getCenter().y, 0f);
	}

	/// <summary>
	/// Per-frame flow: optional self raycast on mouse-down, press cancel when disabled or hidden,
	/// hover enter and leave messages, press tracking and release, then cheat keys.
	/// </summary>
	private void Update()
	{
		if (this.DoesItsOwnRaycasting && Input.GetMouseButtonDown(0))
		{
			RaycastHit[] hits;
			// The camera is looked up by name each click, with a second name tried when the first
			// is absent.
			GameObject cameraGO = GameObject.Find("AutoAdjustingCamera");
			if (cameraGO == null)
			{
				cameraGO = GameObject.Find("AutoAdjustingCamera_2");
			}
			Camera cam = cameraGO.GetComponent<Camera>();
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			hits = Physics.RaycastAll(ray);
			for (int i = 0; i < hits.Length; i++)
			{
				RaycastHit hit = hits[i];
				GameObject other = hit.collider.gameObject;
				// Only hits on this object count. The message goes to its own components, where
				// OnHitByRayCast starts the press.
				if (other == base.gameObject)
				{
					other.SendMessage("OnHitByRayCast", hits.Length, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		// Disabling or hiding the button drops any press in progress without sending a click.
		if (!this.ButtonIsEnable || !this.ButtonIsVisible)
		{
			this.Pushed = false;
		}
		if (this.ButtonIsVisible)
		{
			if (this.InputIsOverButton() && !PauseManager.Instance().IsPauseActivated())
			{
				// Sent every frame the pointer is over the button. The local OnButtonInfo
				// therefore stops and resets the hold timer on each of those frames.
				base.SendMessage("OnButtonInfo", SendMessageOptions.DontRequireReceiver);
				this.mIsInfoModePC = true;
				if (this.ButtonIsEnable && !this.mNormalButtonSprite.hidden && this.OverEnabled)
				{
					this.mOver = true;
				}
			}
			else if (this.mIsInfoModePC)
			{
				// Sent once on leaving, guarded by mIsInfoModePC. The over sprite is hidden only
				// if the hover state had been set.
				base.SendMessage("OnButtonQuit", SendMessageOptions.DontRequireReceiver);
				this.mIsInfoModePC = false;
				if (this.mOver && this.OverEnabled)
				{
					this.mOver = false;
					this.mOverButtonSprite.hidden = true;
				}
			}
		}
		// Reset after this frame's OnButtonInfo has already run, so the release check below sees
		// false.
		this.mIsInfoMode = false;
		if (this.Pushed)
		{
			this.mOverButtonSprite.hidden = true;
			this.mHoldTimer.Update();
			// On release, OnButtonQuit is always sent, but a click fires only if the pointer is
			// still over the button. The return skips the cheat-key checks for this frame.
			if (Input.GetMouseButtonUp(0))
			{
				base.SendMessage("OnButtonQuit", SendMessageOptions.DontRequireReceiver);
				if (this.InputIsOverButton() && !this.mIsInfoMode)
				{
					base.SendMessage("OnButtonClicked", SendMessageOptions.DontRequireReceiver);
					if (this.OnButtonClicked != null)
					{
						this.OnButtonClicked(this);
					}
				}
				this.ReleaseButton();
				return;
			}
			else if (this.InputIsOverButton())
			{
				this.mNormalButtonSprite.hidden = true;
				this.mDownButtonSprite.hidden = false;
				this.textLabel.Pushed = true;
				if (this.mNormalOverlayButtonSprite != null)
				{
					this.mNormalOverlayButtonSprite.hidden = true;
					this.mDownOverlayButtonSprite.hidden = false;
				}
				if (this.mSecondNormalOverlayButtonSprite != null)
				{
					this.mSecondNormalOverlayButtonSprite.hidden = true;
					this.mSecondDownOverlayButtonSprite.hidden = false;
				}
			}
			else
			{
				this.mNormalButtonSprite.hidden = false;
				this.mDownButtonSprite.hidden = true;
				this.textLabel.Pushed = false;
				if (this.mNormalOverlayButtonSprite != null)
				{
					this.mNormalOverlayButtonSprite.hidden = false;
					this.mDownOverlayButtonSprite.hidden = true;
				}
				if (this.mSecondNormalOverlayButtonSprite != null)
				{
					this.mSecondNormalOverlayButtonSprite.hidden = false;
					this.mSecondDownOverlayButtonSprite.hidden = true;
				}
			}
		}
		else if (this.mClickOnDisabled)
		{
			this.mHoldTimer.Update();
		}
		if (ConfigSwitcher.IsCheatEnabled)
		{
			// Ctrl+6 toggles a forced disable. When enabling, mForceDisable is cleared before
			// SetEnabled so the call is not ignored. When disabling, it is set after the call for
			// the same reason.
			if ((Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6)) && (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
			{
				if (this.ButtonIsEnable)
				{
					this.SetEnabled(false);
					this.mForceDisable = true;
				}
				else
				{
					this.mForceDisable = false;
					this.SetEnabled(true);
				}
			}
			else if ((Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7)) && (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
			{
				// Ctrl+7 flips the normal and down sprites' visibility without touching the press
				// state.
				this.mNormalButtonSprite.hidden = !this.mNormalButtonSprite.hidden;
				this.mDownButtonSprite.hidden = !this.mDownButtonSprite.hidden;
			}
		}
	}

	/// <summary>
	/// Hides every sprite first, then shows exactly one state. In order: down when pushed and under
	/// the pointer, normal (with over overlays) when hovering, plain normal otherwise, or the
	/// disabled set when ButtonIsEnable is false. The base over sprite stays hidden in every
	/// branch.
	/// </summary>
	public void SetVisible(bool val)
	{
		this.ButtonIsVisible = val;
		this.mDownButtonSprite.hidden = true;
		this.mOverButtonSprite.hidden = true;
		this.mNormalButtonSprite.hidden = true;
		this.mDisabledButtonSprite.hidden = true;
		if (this.mNormalOverlayButtonSprite != null)
		{
			this.mDownOverlayButtonSprite.hidden = true;
			this.mOverOverlayButtonSprite.hidden = true;
			this.mNormalOverlayButtonSprite.hidden = true;
			this.mDisabledOverlayButtonSprite.hidden = true;
		}
		if (this.mSecondNormalOverlayButtonSprite != null)
		{
			this.mSecondDownOverlayButtonSprite.hidden = true;
			this.mSecondOverOverlayButtonSprite.hidden = true;
			this.mSecondNormalOverlayButtonSprite.hidden = true;
			this.mSecondDisabledOverlayButtonSprite.hidden = true;
		}
		if (this.ButtonIsVisible)
		{
			if (this.ButtonIsEnable)
			{
				if (this.Pushed && this.InputIsOverButton())
				{
					this.mDownButtonSprite.hidden = false;
					if (this.mNormalOverlayButtonSprite != null)
					{
						this.mDownOverlayButtonSprite.hidden = false;
					}
					if (this.mSecondNormalOverlayButtonSprite != null)
					{
						this.mSecondDownOverlayButtonSprite.hidden = false;
					}
				}
				else if (this.mOver && this.OverEnabled)
				{
					this.mNormalButtonSprite.hidden = false;
					if (this.mNormalOverlayButtonSprite != null)
					{
						this.mOverOverlayButtonSprite.hidden = false;
					}
					if (this.mSecondNormalOverlayButtonSprite != null)
					{
						this.mSecondOverOverlayButtonSprite.hidden = false;
					}
					if (this.mNormalOverlayButtonSprite != null)
					{
						this.mNormalOverlayButtonSprite.hidden = false;
					}
					if (this.mSecondNormalOverlayButtonSprite != null)
					{
						this.mSecondNormalOverlayButtonSprite.hidden = false;
					}
				}
				else
				{
					this.mNormalButtonSprite.hidden = false;
					if (this.mNormalOverlayButtonSprite != null)
					{
						this.mNormalOverlayButtonSprite.hidden = false;
					}
					if (this.mSecondNormalOverlayButtonSprite != null)
					{
						this.mSecondNormalOverlayButtonSprite.hidden = false;
					}
				}
			}
			else
			{
				this.mDisabledButtonSprite.hidden = false;
				if (this.mNormalOverlayButtonSprite != null)
				{
					this.mDisabledOverlayButtonSprite.hidden = false;
				}
				if (this.mSecondNormalOverlayButtonSprite != null)
				{
					this.mSecondDisabledOverlayButtonSprite.hidden = false;
				}
			}
		}
		this.textLabel.Visible = this.ButtonIsVisible;
	}

	/// <summary>
	/// Ignores calls while the cheat's forced disable is on, or when the value is unchanged.
	/// Otherwise it updates only what the Enabled setter touches and does not call SetVisible.
	/// </summary>
	public void SetEnabled(bool val)
	{
		if (!this.mForceDisable)
		{
			if (this.ButtonIsEnable == val)
			{
				return;
			}
			this.ButtonIsEnable = val;
			this.Enabled = this.ButtonIsEnable;
		}
	}

	/// <summary>
	/// Returns early when all four names match. Otherwise it frees the base sprites and reruns the
	/// full Init. That rebuilds the collider and caption, while any overlay sprites are kept and
	/// only re-layered and re-placed.
	/// </summary>
	public void UpdateSprite(string normalSpriteName, string downSpriteName, string overSpriteName, string disableSpriteName)
	{
		if (normalSpriteName == this.NormalSpriteName && downSpriteName == this.DownSpriteName && overSpriteName == this.OverSpriteName && disableSpriteName == this.DisabledSpriteName)
		{
			return;
		}
		this.NormalSpriteName = normalSpriteName;
		this.DownSpriteName = downSpriteName;
		this.OverSpriteName = overSpriteName;
		this.DisabledSpriteName = disableSpriteName;
		this.mNormalButtonSprite.FreeSprite();
		this.mDownButtonSprite.FreeSprite();
		this.mOverButtonSprite.FreeSprite();
		this.mDisabledButtonSprite.FreeSprite();
		this.mNormalButtonSprite = null;
		this.mDownButtonSprite = null;
		this.mOverButtonSprite = null;
		this.mDisabledButtonSprite = null;
		this.Init();
	}

	/// <summary>
	/// Starts a press only when the button is both enabled and visible, showing the down set and
	/// restarting the hold timer. A hit on a disabled button just flags mClickOnDisabled and times
	/// the hold. A hit on an enabled but hidden button does nothing.
	/// </summary>
	private void OnHitByRayCast()
	{
		if (this.ButtonIsEnable)
		{
			if (this.ButtonIsVisible)
			{
				this.Pushed = true;
				this.mNormalButtonSprite.hidden = true;
				this.mDownButtonSprite.hidden = false;
				if (this.mNormalOverlayButtonSprite != null)
				{
					this.mNormalOverlayButtonSprite.hidden = true;
					this.mDownOverlayButtonSprite.hidden = false;
				}
				if (this.mSecondNormalOverlayButtonSprite != null)
				{
					this.mSecondNormalOverlayButtonSprite.hidden = true;
					this.mSecondDownOverlayButtonSprite.hidden = false;
				}
				this.mHoldTimer.resetTime();
				this.mHoldTimer.startTime();
			}
		}
		else
		{
			this.mClickOnDisabled = true;
			this.mHoldTimer.resetTime();
			this.mHoldTimer.startTime();
		}
	}

	/// <summary>
	/// Visuals go back to the normal set only for an enabled button. The timer and the info and
	/// disabled-click flags are reset either way.
	/// </summary>
	private void ReleaseButton()
	{
		if (this.ButtonIsEnable)
		{
			this.Pushed = false;
			if (this.mNormalButtonSprite != null)
			{
				this.mNormalButtonSprite.hidden = false;
			}
			if (this.mDownButtonSprite != null)
			{
				this.mDownButtonSprite.hidden = true;
			}
			if (this.mNormalOverlayButtonSprite != null)
			{
				this.mNormalOverlayButtonSprite.hidden = false;
				this.mDownOverlayButtonSprite.hidden = true;
			}
			if (this.mSecondNormalOverlayButtonSprite != null)
			{
				this.mSecondNormalOverlayButtonSprite.hidden = false;
				this.mSecondDownOverlayButtonSprite.hidden = true;
			}
		}
		this.mHoldTimer.stopTime();
		this.mHoldTimer.resetTime();
		this.mIsInfoMode = false;
		this.mClickOnDisabled = false;
	}

	/// <summary>
	/// Received from Update's own hover message. A popup flag turns on info mode.
	/// </summary>
	private void OnButtonInfo()
	{
		this.mHoldTimer.stopTime();
		this.mHoldTimer.resetTime();
		if (this.mHasResourcePopup || this.mHasTextPopup)
		{
			this.mIsInfoMode = true;
		}
	}

	/// <summary>
	/// Projects the mouse to the world at the camera's near plane, negates y into sprite space and
	/// tests the rectangle from ScreenPosition with the normal sprite's size, widened by the
	/// margins. For ScreenPosition (100, 50), size 64x32 and margins left 4, right 10, top 6,
	/// bottom 2, the accepted ranges are x in [96, 174] and y in [44, 84].
	/// </summary>
	public bool InputIsOverButton()
	{
		Camera camera = Camera.mainCamera;
		if (this.cameraOverride != null)
		{
			camera = this.cameraOverride;
		}
		Vector3 epsilon = Vector3.zero;
		Vector3 v = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, camera.nearClipPlane));
		v.y = -v.y;
		if (v.x >= this.ScreenPosition.x - epsilon.x - this.colliderResize.left && v.x <= this.ScreenPosition.x + this.mNormalButtonSprite.width + epsilon.x + this.colliderResize.right && v.y >= this.ScreenPosition.y - epsilon.y - this.colliderResize.top && v.y <= this.ScreenPosition.y + this.mNormalButtonSprite.height + epsilon.y + this.colliderResize.bottom)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Moves the base sprites that exist onto the given layer, with the over sprite two above.
	/// Passing 2 reproduces the base layering of SetSpriteToAppropriateLayer. Overlays are not
	/// moved.
	/// </summary>
	public void SetDrawLayer(int layer)
	{
		if (this.mNormalButtonSprite != null)
		{
			this.mNormalButtonSprite.SetDrawLayer(layer);
		}
		if (this.mDownButtonSprite != null)
		{
			this.mDownButtonSprite.SetDrawLayer(layer);
		}
		if (this.mOverButtonSprite != null)
		{
			this.mOverButtonSprite.SetDrawLayer(layer + 2);
		}
		if (this.mDisabledButtonSprite != null)
		{
			this.mDisabledButtonSprite.SetDrawLayer(layer);
		}
	}

	/// <summary>
	/// Margins that grow the hit area outward on each side.
	/// </summary>
	[Serializable]
	public class ColliderResize
	{
		public int top;

		public int bottom;

		public int left;

		public int right;

		/// <summary>
		/// The centre shift in world space, where y points up. For right 10, left 4, top 6, bottom
		/// 2 it gives (3, 2), so a larger top margin moves the centre upward.
		/// </summary>
		public Vector2 getCenter()
		{
			return new Vector2((float)(this.right - this.left) * 0.5f, (float)(this.top - this.bottom) * 0.5f);
		}

		/// <summary>
		/// The total growth per axis. The same margins give (14, 8).
		/// </summary>
		public Vector2 getSize()
		{
			return new Vector2((float)(this.right + this.left), (float)(this.bottom + this.top));
		}
	}

	/// <summary>
	/// Owns a TextMesh GameObject created from a prefab and parented to the button. The button's
	/// Pushed, Enabled and SetVisible push state into it.
	/// </summary>
	[Serializable]
	public class TextLabel
	{
		public string text = string.Empty;

		/// <summary>
		/// Used as characterSize / 100 for the text scale when the text is not localised, so 28
		/// gives 0.28.
		/// </summary>
		public int characterSize = 28;

		public Vector2 position = new Vector2(0f, 0f);

		private GameObject buttonText;

		private TextMesh textMesh;

		public bool textFromLocal;

		/// <summary>
		/// The localised entry from the last Text assignment. LocalizationSize reads its font
		/// scale.
		/// </summary>
		private StringSizePair local;

		public Material material;

		public string textMeshPrefab = "Prefabs/ButtonText";

		public Font font;

		public float pressedScale = 0.9f;

		public float pressedPositionScale = 0.9f;

		public Color color = new Color(1f, 1f, 1f, 1f);

		public Vector2 scale = new Vector2(1f, 1f);

		private bool pushed;

		/// <summary>
		/// The button's z captured at Init. The caption sits 10 units below it, for example at -810
		/// when the button is at -800.
		/// </summary>
		private float zOffset;

		public string Text
		{
			get
			{
				return this.textMesh.text;
			}
			// On the localised path the value is a lookup key, and the text is resized because the
			// font scale comes from the entry found. On the plain path the string is shown as
			// given and the scale is left alone.
			set
			{
				if (this.textFromLocal)
				{
					this.local = LocalizationManager.GetInstance().GetLocalizedText(value);
					this.textMesh.text = this.local.str;
					this.RepositionAndResize();
				}
				else
				{
					this.textMesh.text = value;
				}
			}
		}

		public bool TextFromLocal
		{
			get
			{
				return this.textFromLocal;
			}
			set
			{
				this.textFromLocal = value;
			}
		}

		public bool Pushed
		{
			get
			{
				return this.pushed;
			}
			// Needs the text object to exist, since RepositionAndResize uses it immediately.
			set
			{
				this.pushed = value;
				this.RepositionAndResize();
			}
		}

		public bool Disabled
		{
			set
			{
				// The null check covers the first Init, where InitButtonSprite sets Enabled before
				// the label's own Init has created the mesh.
				if (this.textMesh != null)
				{
					if (value)
					{
						// Greys the colour using luminance weights 0.3, 0.59 and 0.11, keeping
						// alpha. For example, pure red (1, 0, 0) becomes grey 0.3.
						Vector3 v = new Vector3(this.color.r, this.color.g, this.color.b);
						Vector3 conv = new Vector3(0.3f, 0.59f, 0.11f);
						float c = Vector3.Dot(v, conv);
						this.textMesh.renderer.material.color = new Color(c, c, c, this.color.a);
					}
					else
					{
						this.textMesh.renderer.material.color = this.color;
					}
				}
			}
		}

		public bool Visible
		{
			set
			{
				this.textMesh.gameObject.active = value;
			}
		}

		private float LocalizationSize()
		{
			if (this.textFromLocal)
			{
				return this.local.FontScale();
			}
			return (float)this.characterSize / 100f;
		}

		/// <summary>
		/// Pressed text is scaled and moved toward the button's origin. With characterSize 28,
		/// scale (1, 1), pressedScale 0.9 and position (10, 20), the pressed scale is 0.252 and the
		/// position is (9, 18). Unpressed, they are 0.28 and (10, 20).
		/// </summary>
		private void RepositionAndResize()
		{
			float localScale = this.LocalizationSize();
			if (this.pushed)
			{
				this.buttonText.transform.localScale = new Vector3(this.pressedScale * localScale * this.scale.x, this.pressedScale * localScale * this.scale.y, 1f);
				this.buttonText.transform.localPosition = new Vector3(this.position.x * this.pressedPositionScale, this.position.y * this.pressedPositionScale, this.zOffset - 10f);
			}
			else
			{
				this.buttonText.transform.localScale = new Vector3(localScale * this.scale.x, localScale * this.scale.y, 1f);
				this.buttonText.transform.localPosition = new Vector3(this.position.x, this.position.y, this.zOffset - 10f);
			}
		}

		public void Init(CheckboxButton button)
		{
			// Destroys a previous text object only when it hangs under this same button, as on a
			// re-Init from UpdateSprite. A text object under another button, shared through a
			// template label, is left in place.
			if (this.buttonText != null && this.buttonText.transform.parent == button.transform)
			{
				UnityEngine.Object.Destroy(this.buttonText);
			}
			this.buttonText = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>(this.textMeshPrefab)) as GameObject;
			this.textMesh = this.buttonText.GetComponent<TextMesh>();
			this.textMesh.renderer.material = this.material;
			this.textMesh.renderer.material.color = this.color;
			// One queue step above the sprite manager's queue, so the caption renders after the
			// button sprites.
			this.textMesh.renderer.material.renderQueue = button.NormalButtonSprite.manager.GetRenderQueue() + 1;
			this.textMesh.font = this.font;
			this.buttonText.transform.parent = button.transform;
			this.zOffset = button.GetZ();
			// Re-assigns the stored string through the setter so localisation and sizing run on
			// the new mesh.
			this.Text = this.text;
			this.RepositionAndResize();
		}

		/// <summary>
		/// Same build for a RadioButton, but without the check that destroys a previous text
		/// object.
		/// </summary>
		public void Init(RadioButton button)
		{
			this.buttonText = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>(this.textMeshPrefab)) as GameObject;
			this.textMesh = this.buttonText.GetComponent<TextMesh>();
			this.textMesh.renderer.material = this.material;
			this.textMesh.renderer.material.color = this.color;
			this.textMesh.renderer.material.renderQueue = button.NormalButtonSprite.manager.GetRenderQueue() + 1;
			this.textMesh.font = this.font;
			this.buttonText.transform.parent = button.transform;
			this.zOffset = button.GetZ();
			this.Text = this.text;
			this.RepositionAndResize();
		}
	}

	public delegate void ButtonEmptyDelegate(CheckboxButton button);
}
