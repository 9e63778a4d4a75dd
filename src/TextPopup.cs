/*
 * Shows a tooltip with a background sprite, a title line and a body text, both localized from
 * locale IDs. Init must run before the other members. SetPosition moves all three parts together,
 * and ShowPopup toggles them, sending TooltipAppeared each time the popup is shown.
 */
using UnityEngine;

public class TextPopup : MonoBehaviour
{
	private Vector2 mScreenPosition = Vector2.zero;

	private bool mIsVisible;

	private Sprite mBackgroundSprite;

	private TextMesh mTitleText;

	private TextMesh mText;

	public void Init()
	{
		mBackgroundSprite = SpriteSet.InstanciateSprite("tooltip");
		mBackgroundSprite.SetDrawLayer(3);
		GameObject titleObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack")) as GameObject;
		mTitleText = titleObject.GetComponent<TextMesh>();
		GameObject textObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack")) as GameObject;
		mText = textObject.GetComponent<TextMesh>();
		SetPosition(new Vector2(2048f, 2048f));
		ShowPopup(false);
	}

	public void SetPosition(Vector2 pos)
	{
		// If x plus 298 passes 992 on a 3:2 ratio, or 1024 otherwise, x becomes 694 or 726,
		// keeping the right edge within that limit.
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
		mTitleText.transform.position = new Vector3(mScreenPosition.x + 15f, 0f - mScreenPosition.y, 1f);
		// The body text sits 40 units below the title, with y negated for world space.
		mText.transform.position = new Vector3(mScreenPosition.x + 15f, 0f - (mScreenPosition.y + 40f), 1f);
	}

	public void ShowPopup(bool isVisible)
	{
		// Repeating the current state does nothing and sends no trigger.
		if (mIsVisible != isVisible)
		{
			mIsVisible = isVisible;
			mBackgroundSprite.hidden = !isVisible;
			mTitleText.renderer.enabled = isVisible;
			mText.renderer.enabled = isVisible;
			if (isVisible)
			{
				ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.TooltipAppeared());
			}
		}
	}

	public void SetTitle(string localeID)
	{
		StringSizePair localizedText = LocalizationManager.GetInstance().GetLocalizedText(localeID);
		mTitleText.text = localizedText.str;
		mTitleText.gameObject.transform.localScale = new Vector3(1f, 1f, 1f) * localizedText.FontScale();
	}

	public void SetText(string localeID)
	{
		StringSizePair localizedText = LocalizationManager.GetInstance().GetLocalizedText(localeID);
		mText.text = localizedText.str;
		mText.gameObject.transform.localScale = new Vector3(1f, 1f, 1f) * localizedText.FontScale();
		// The text is wrapped to a width of 268 units once its content and scale are set.
		StringUtils.WrapText(mText, 268f);
	}

	public void SetTitleWithNumericalValue(string localeID, int number)
	{
		StringSizePair localizedText = LocalizationManager.GetInstance().GetLocalizedText(localeID);
		mTitleText.text = localizedText.str;
		// Every "%%" in the localized title is replaced by the number.
		mTitleText.text = mTitleText.text.Replace("%%", number.ToString());
		mTitleText.gameObject.transform.localScale = new Vector3(1f, 1f, 1f) * localizedText.FontScale();
	}
}
