/*
 * Shows an achievement-unlocked banner: Start plays a sound, places a box sprite, fills the text
 * with two localized strings and points the tween's two positions at the text, the first one box
 * width further left. Each frame the box follows the text; once the tween completes, the box
 * sprite is freed and the object destroyed.
 */
using UnityEngine;

public class AchievementDisplay : MonoBehaviour
{
	public string achievementString;
	
	UnityTween tween;
	TextMesh textMesh;
	Sprite bg;

	int xPos = 1024;
	int yPos = 520;
	float textOffsetX = 32.00f;

	void Awake()
	{
		// On 3:2 screens both base coordinates are reduced by 32.
		if(PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
		{
			xPos -= 32;
			yPos -= 32;
		}
	}

	// Use this for initialization
	void Start() 
	{
		AudioManager.PlaySFX("005_worldmap_unlock_level");
		
		bg = SpriteSet.InstanciateSprite("achievement_box");
		
		// scaling the achievement
		gameObject.transform.localScale *= 0.28f;
		
		bg.SetPosition(xPos, yPos);
		
		float offsetY = bg.height * 0.4f;
		textOffsetX += bg.width * 0.5f;
		
		// The text sits half a box width plus 32 to the right of the box, with y negated and moved
		// 0.4 box heights further.
		gameObject.transform.position = new Vector3(xPos + textOffsetX, -yPos - offsetY, 0);
		
		textMesh = gameObject.GetComponent<TextMesh>();
        
		StringSizePair str1 = LocalizationManager.GetInstance().GetLocalizedText("ACHIEVEMENT_UNLOCKED");
		StringSizePair str2 = LocalizationManager.GetInstance().GetLocalizedText("ACHIEVEMENT_" + achievementString.ToUpperInvariant());

		textMesh.characterSize = str1.fontSize;
		textMesh.text = str1.str + "\n" + str2.str;
		
		tween = gameObject.GetComponent<UnityTween>();
		tween.positions[0].tweenValue = gameObject.transform.position;
		tween.positions[1].tweenValue = gameObject.transform.position;
		tween.positions[0].tweenValue.x -= bg.width;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Keeps the box textOffsetX left of the text as the tween moves it, leaving the box's y
		// unchanged.
		bg.SetPosition(gameObject.transform.position.x - textOffsetX, bg.GetPosition().y);
		if (tween.IsTweenCompleted())
		{
			Finish();
		}
	}
	
    void Finish()
	{
		bg.FreeSprite();// destroy background
		Destroy(gameObject);
	}
}
