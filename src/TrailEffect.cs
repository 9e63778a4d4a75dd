using UnityEngine;

/// <summary>
/// A glow flying in a straight line from one screen point to another (y downward) at speed units
/// per second. It drives itself with a tween on its own sprite; on arrival it calls
/// endTrailDelegate once and frees the sprite.
/// </summary>
public class TrailEffect
{
	public enum Type
	{
		Default,
		Objective
	}

	public delegate void EndTrailDelegate(TrailEffect trail);

	public EndTrailDelegate endTrailDelegate;

	private Sprite mSprite;

	public void Init(float speed, float z, Vector2 from, Vector2 to, Type type)
	{
		mSprite = (type == Type.Objective) ? SpriteSet.InstanciateSprite(SpriteSheet.effects.halo_special) : SpriteSet.InstanciateSprite(SpriteSheet.effects.halo);
		mSprite.SetCenterPosition(from);
		mSprite.SetZ(z);
		mSprite.SetDrawLayer(SpriteDrawLayer.INGAME_HUD);
		mSprite.hidden = false;

		TweenPositionObject move = new TweenPositionObject();
		move.delay = 0f;
		move.ease = Ease.Linear;
		move.totalTime = Vector2.Distance(from, to) / speed;
		// Tween space has y upward.
		move.tweenValue = new Vector3(to.x, -to.y, z);
		move.tweenUpdateDelegate = mSprite.Transform;
		move.SetTweenCompleteDelegate(OnTrailEnd);

		UnityTween tween = mSprite.GetGameObject().AddComponent<UnityTween>();
		tween.positions = new TweenPositionObject[] { move };
		tween.loopArray = false;
	}

	private void OnTrailEnd()
	{
		if (endTrailDelegate != null)
		{
			endTrailDelegate(this);
		}
		mSprite.FreeSprite();
	}
}
