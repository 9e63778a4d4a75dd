using UnityEngine;

/// <summary>
/// A sprite radio button with a label: the normal image while unselected, the down image while
/// selected. A press selects it through RadioButtonIsSelected, which a RadioButtonGroup
/// rebroadcasts to every sibling; the others get OnButtonUnselected. A release over the button
/// after a press on it sends OnButtonClicked. Unlike RadioButtonGeneric it sends no
/// OnButtonSelected: LevelRadioButton and CinematicRadioButton select themselves on the click.
/// </summary>
public class RadioButton : MonoBehaviour
{
	public Vector2 ScreenPosition = new Vector2(0f, 0f);

	public string NormalSpriteName = string.Empty;

	public string DownSpriteName = string.Empty;

	public bool mHasResourcePopup;

	public Button.TextLabel textLabel = new Button.TextLabel();

	private Sprite mNormalButtonSprite;

	private Sprite mDownButtonSprite;

	private bool mSelected;

	private bool mPressed;

	private bool mEnabled = true;

	public Sprite NormalButtonSprite
	{
		get
		{
			return mNormalButtonSprite;
		}
	}

	public Sprite DownButtonSprite
	{
		get
		{
			return mDownButtonSprite;
		}
	}

	public bool ButtonIsEnabled
	{
		set
		{
			mEnabled = value;
			textLabel.Disabled = !value;
			if (!value)
			{
				mPressed = false;
			}
		}
	}

	/// <summary>
	/// Callers pass the prefab's own sprite names back with the position.
	/// </summary>
	public void Init(string normalSpriteName, string downSpriteName, Vector2 screenPos, bool hasResourcePopup)
	{
		NormalSpriteName = normalSpriteName;
		DownSpriteName = downSpriteName;
		ScreenPosition = screenPos;
		mHasResourcePopup = hasResourcePopup;
		mNormalButtonSprite = SpriteSet.InstanciateSprite(NormalSpriteName);
		mDownButtonSprite = SpriteSet.InstanciateSprite(DownSpriteName.Length == 0 ? NormalSpriteName : DownSpriteName);
		mNormalButtonSprite.SetDrawLayer(2);
		mDownButtonSprite.SetDrawLayer(2);
		mNormalButtonSprite.SetPosition(ScreenPosition);
		mNormalButtonSprite.SetZ(-720f);
		ResetDownSpritePosition();
		// The object sits at the sprite's centre in world space (y up), where the collider is.
		base.transform.position = new Vector3(ScreenPosition.x + mNormalButtonSprite.width / 2f, -ScreenPosition.y - mNormalButtonSprite.height / 2f, base.transform.position.z);
		BoxCollider box = base.gameObject.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = base.gameObject.AddComponent<BoxCollider>();
		}
		box.size = new Vector3(mNormalButtonSprite.width, mNormalButtonSprite.height, 1f);
		textLabel.Init(this);
		textLabel.Disabled = !mEnabled;
		ShowSelection();
		base.SendMessage("OnButtonInit", SendMessageOptions.DontRequireReceiver);
	}

	public float GetZ()
	{
		return mNormalButtonSprite.GetZ();
	}

	public void ResetDownSpritePosition()
	{
		mDownButtonSprite.SetPosition(ScreenPosition);
		mDownButtonSprite.SetZ(-720f);
	}

	/// <summary>
	/// Pushes the sprites' tweened transforms to their meshes.
	/// </summary>
	public void UpdateTransform()
	{
		mNormalButtonSprite.Transform();
		mDownButtonSprite.Transform();
	}

	private void ShowSelection()
	{
		mNormalButtonSprite.hidden = mSelected;
		mDownButtonSprite.hidden = !mSelected;
	}

	private void OnHitByRayCast()
	{
		if (mEnabled)
		{
			mPressed = true;
			base.SendMessageUpwards("RadioButtonIsSelected", (object)this, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void RadioButtonIsSelected(object obj)
	{
		if ((obj as RadioButton) != this)
		{
			mSelected = false;
			mPressed = false;
			base.SendMessage("OnButtonUnselected", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			mSelected = true;
		}
		ShowSelection();
	}

	private void Update()
	{
		if (mPressed && Input.GetMouseButtonUp(0))
		{
			mPressed = false;
			base.SendMessage("OnButtonQuit", SendMessageOptions.DontRequireReceiver);
			if (InputIsOverButton())
			{
				base.SendMessage("OnButtonClicked", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private bool InputIsOverButton()
	{
		Camera camera = Camera.mainCamera;
		Vector3 v = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, camera.nearClipPlane));
		// The hit test runs in the sprite's screen space, where y grows downward.
		v.y = -v.y;
		return v.x >= ScreenPosition.x && v.x <= ScreenPosition.x + mNormalButtonSprite.width && v.y >= ScreenPosition.y && v.y <= ScreenPosition.y + mNormalButtonSprite.height;
	}
}
