/*
 * Shows a short-lived floating resource gain: a sprite with a text label that moves and fades over
 * mEffectTime and then removes itself. CreateFeedback builds a new GameObject, stores the start
 * position and calls Activate, which builds the sprite, the text and three tweens of equal length.
 * Update waits for the sprite's tween to complete. It then unregisters the text material from
 * EclipseHandler, frees the sprite and destroys the object.
 */
using UnityEngine;

public class ResourceAddedFeedback : MonoBehaviour
{
    private Sprite mSprite;
    private UnityTween mTweenComponent;
    private TextMesh mResourceTextMesh;
    private Vector3 mPosition = new Vector3();
    /// <summary>
    /// Shared by all three tweens, so sprite motion, sprite fade and text fade finish together.
    /// </summary>
    private float mEffectTime = 2.0f;
    //Count time
    private Timer mTimer = new Timer();

    public static void CreateFeedback(Vector3 position, string spriteName, string text)
    {
        // SetPosition must run before Activate, because Activate reads mPosition.
        ResourceAddedFeedback feedback = new GameObject("ResourceAddedFeedback").AddComponent<ResourceAddedFeedback>();
        feedback.SetPosition(position);
        feedback.Activate(spriteName, text);
    }

    private void SetPosition(Vector3 position)
    {
        mPosition = position;
    }

    private void Activate(string spriteName, string text)
    {
        mTimer.resetTime();
        mTimer.startTime();

        mSprite = SpriteSet.InstanciateSprite(spriteName);
        // The sprite starts 18 units below the given position in y.
        mSprite.SetCenterPosition(mPosition + new Vector3(0, -18, 0));
        // -725 sits between GUIConstant's GUI_TEXT_Z (-730) and GUI_SPRITE_Z (-720).
        mSprite.SetZ((float)-725);

        //Calcul The position where it will be animated			

        mTweenComponent = mSprite.GetGameObject().AddComponent<UnityTween>();
        mTweenComponent.positions = new TweenPositionObject[1];
        var tweenObject = new TweenPositionObject();
        tweenObject.delay = 0.0f;
        tweenObject.ease = Ease.Linear;
        tweenObject.totalTime = mEffectTime;
        tweenObject.tweenValue.x = mPosition.x;
        // The tween target uses the negated y of the position, as SpecialBuildingFeedback.AddTween
        // does, plus 100, so the sprite moves away from its start.
        tweenObject.tweenValue.y = -mPosition.y + 100;
        tweenObject.tweenValue.z = -725;
        // The sprite's Transform is handed to the tween as its update callback.
        tweenObject.tweenUpdateDelegate = mSprite.Transform;
        mTweenComponent.positions[0] = tweenObject;

        mTweenComponent.spriteAlphas = new TweenSpriteAlphaObject[1];
        TweenSpriteAlphaObject TweenObj = new TweenSpriteAlphaObject(mSprite);
        TweenObj.delay = 0.0f;
        TweenObj.ease = Ease.Linear;
        TweenObj.totalTime = mEffectTime;
        TweenObj.tweenValue = 0.0f;
        mTweenComponent.spriteAlphas[0] = TweenObj;

        // No looping: the tween completes once, which is what Update waits for.
        mTweenComponent.loopArray = false;

        //Feedback text	
        var textObject = Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlackCentered")) as GameObject;
        textObject.transform.localScale = new Vector3(0.22f, 0.22f, 1);
        textObject.name = "ResourceText";
        mResourceTextMesh = textObject.GetComponent<TextMesh>();
        mResourceTextMesh.text = text;
        mResourceTextMesh.renderer.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlackInGame");
        mResourceTextMesh.renderer.material.color = new Color(255, 255, 255);
        // Parented to the sprite, so the label follows its motion at a fixed local offset of (10,
        // 10).
        mResourceTextMesh.transform.parent = mSprite.GetGameObject().transform;
        mResourceTextMesh.transform.localPosition = new Vector3(10, 10, 0);
        // Lets the eclipse tint the label's material; Update unregisters it before the object is
        // destroyed.
        EclipseHandler.Instance().RegisterMaterial(mResourceTextMesh.renderer.sharedMaterial);

        // The text fades with its own tween on its own object. Update checks only the sprite's
        // tween, which has the same duration.
        UnityTween tweenComponent = textObject.AddComponent<UnityTween>();
        tweenComponent.alphas = new TweenAlphaObject[1];
        TweenAlphaObject TweenObjText = new TweenAlphaObject();
        TweenObjText.delay = 0.0f;
        TweenObjText.ease = Ease.Linear;
        TweenObjText.totalTime = mEffectTime;
        TweenObjText.tweenValue = 0.0f;
        tweenComponent.alphas[0] = TweenObjText;
    }

    // Update is called once per frame
    void Update()
    {
        mTimer.Update();

        // mTweenComponent is only set in Activate, so this component must come from
        // CreateFeedback. Completion triggers the one-time cleanup.
        if (mTweenComponent.IsTweenCompleted())
        {
            EclipseHandler.Instance().UnregisterMaterial(mResourceTextMesh.renderer.sharedMaterial);
            mSprite.FreeSprite();
            mSprite = null;
            Object.Destroy(gameObject);
        }
    }
}
