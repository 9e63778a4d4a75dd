/*
 * Shows a resource icon beside a double arrow at a given point, both bobbing in a loop, and
 * rebuilds them only when the resource type changes. PlayFeedback frees any old sprites and builds
 * new ones through Init and AddTween. The owner must call Update each frame, which calls Transform
 * on both sprites, and can show or hide them with ShowFeedback.
 */
using UnityEngine;

public class SpecialBuildingFeedback
{
    //Spruce FirstBuilding
    private Sprite mResourceSprite;
    private Sprite mArrowSprite;
    private ResourceType mCurrentType;
    private Vector3 mPosition = new Vector3();

    public void PlayFeedback(Vector3 position, ResourceType type)
    {
        // Repeated calls with the same type return at once, so a new position is ignored until the
        // type changes.
        if (mCurrentType != type)
        {
            mPosition = position;
            // y is negated here, and AddTween negates it back for the tween targets.
            mPosition.y = -mPosition.y;
            mCurrentType = type;
            // Old sprites are released before new ones are made, so at most one pair exists at a
            // time.
            FreeSprite();
            Init();
        }
    }

    private void FreeSprite()
    {
        if (mResourceSprite != null)
        {
            mResourceSprite.FreeSprite();
            mResourceSprite = null;
        }

        if (mArrowSprite != null)
        {
            mArrowSprite.FreeSprite();
            mArrowSprite = null;
        }
    }

    private void Init()
    {
        mResourceSprite = SpriteSet.InstanciateSprite(GetResourceSpriteName(mCurrentType));
        // The icon sits 20 units right of the point and the arrow 50 units right, both slightly
        // offset in y.
        mResourceSprite.SetCenterPosition(new Vector2(mPosition.x + 20, mPosition.y - 21));
        mResourceSprite.SetZ(-720f);

        mArrowSprite = SpriteSet.InstanciateSprite("tuto1_arrow_double");
        mArrowSprite.SetCenterPosition(new Vector2(mPosition.x + 50, mPosition.y - 19));
        mArrowSprite.SetZ(-720f);

        AddTween(mResourceSprite, mResourceSprite.GetCenterPosition());
        AddTween(mArrowSprite, mArrowSprite.GetCenterPosition());
    }

    private static void AddTween(Sprite sp, Vector2 position)
    {
        UnityTween ut = sp.GetGameObject().AddComponent<UnityTween>();
        // Two steps: move to the start point over 0.25, then after a 0.25 delay move 10 units
        // along tween y over 0.25. loopArray repeats the pair.
        ut.positions = new TweenPositionObject[2];
        var tweenObject = new TweenPositionObject();
        tweenObject.delay = 0.0f;
        tweenObject.ease = Ease.EaseInSine;
        tweenObject.totalTime = 0.25f;
        tweenObject.tweenValue.x = position.x;
        tweenObject.tweenValue.y = -position.y;
        tweenObject.tweenValue.z = -720f;
        ut.positions[0] = tweenObject;

        tweenObject = new TweenPositionObject();
        tweenObject.delay = 0.25f;
        tweenObject.ease = Ease.EaseOutSine;
        tweenObject.totalTime = 0.25f;
        tweenObject.tweenValue.x = position.x;
        tweenObject.tweenValue.y = -position.y + 10;
        tweenObject.tweenValue.z = -720f;

        ut.positions[1] = tweenObject;

        ut.loopArray = true;
    }

    private static string GetResourceSpriteName(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.Food:
                return "top_icon_steak";
            case ResourceType.Stone:
                return "top_icon_rock";

            case ResourceType.SpruceFirstSet:
                return "top_icon_brown_mamoth";
            case ResourceType.SpruceSecondSet:
                return "top_icon_triceratops";
            default:
                // Any other type yields an empty sprite name.
                return string.Empty;
        }
    }

    public void Update()
    {

        if (mResourceSprite != null)
            mResourceSprite.Transform();
        if (mArrowSprite != null)
            mArrowSprite.Transform();
    }

    public void ShowFeedback(bool show)
    {
        // Acts only when the current visibility differs from the request. Checking mResourceSprite
        // alone is enough because both sprites are created and freed together.
        if (mResourceSprite != null && mResourceSprite.hidden == show)
        {
            mResourceSprite.hidden = !show;
            mArrowSprite.hidden = !show;
        }
    }
}
