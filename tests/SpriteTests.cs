/*
 * Checks sprites from the SpriteSet registry: creating them by sheet constant or by name, timed
 * animation and its completion delegate, depth from vertical position, and the manager's merged
 * mesh. Each test starts with Host.Reset. Host.RunFrames then advances time, and the managers
 * update animations, Z order and mesh inside those frames.
 */
using UnityEngine;
using Xunit;

public class SpriteTests
{
	[Fact]
	public void SpriteIsCreatedByNameAndAnUnlistedOneIsRefused()
	{
		Host.Reset();
		Sprite sprite = SpriteSet.InstanciateSprite(SpriteSheet.gui_pause_menu.button_pause_normal);
		sprite.SetPosition(new Vector2(100f, 50f));
		Assert.Equal("button_pause_normal", sprite.GetGameObject().name);
		// The center is the position plus half the size; a 40 by 20 sprite placed at (100, 50) has
		// its center at (120, 60).
		Assert.Equal(new Vector2(100f, 50f) + new Vector2(sprite.width, sprite.height) * 0.5f, sprite.GetCenterPosition());
		// A sprite made from a plain name shares its manager with the sprite made from the sheet
		// constant.
		Assert.Same(sprite.manager, SpriteSet.InstanciateSprite("filter_pause").manager);
		// A name the registry does not list gives null instead of a sprite.
		Assert.Null(SpriteSet.InstanciateSprite("no_such_sprite"));
	}

	[Fact]
	public void AnimationAdvancesWithTimeAndCallsItsDelegateOnceAtTheEnd()
	{
		Host.Reset();
		Sprite monkey = SpriteSet.InstanciateAnimatedSprite("monkey");
		int calls = 0;
		monkey.PlayAnim("talk_bottom", false);
		monkey.SetAnimCompleteDelegate(() => calls++);
		Host.RunFrames(3);
		Assert.Equal(1, monkey.CurrentFrame);
		Host.RunFrames(30);
		// The animation does not loop, so the delegate fires exactly once. The animation then
		// stops with its ratio held at 1.
		Assert.Equal(1, calls);
		Assert.False(monkey.IsAnimPlaying("talk_bottom"));
		Assert.Equal(1f, monkey.GetAnimRatio());
	}

	[Fact]
	public void LoopingAnimationCountsItsLoops()
	{
		Host.Reset();
		Sprite monkey = SpriteSet.InstanciateAnimatedSprite("monkey");
		int calls = 0;
		monkey.PlayAnim("warning_bottom", true);
		monkey.SetAnimCompleteDelegate(() => calls++);
		Host.RunFrames(20);
		// Looping calls the delegate once per completed loop, two in 20 frames, and the animation
		// keeps playing.
		Assert.Equal(2, monkey.GetLoopCount());
		Assert.Equal(2, calls);
		Assert.True(monkey.IsAnimPlaying("warning_bottom"));
	}

	[Fact]
	public void ZManagerPutsLowerSpritesInFront()
	{
		Host.Reset();
		Sprite back = SpriteSet.InstanciateSprite("nest", true);
		Sprite front = SpriteSet.InstanciateSprite("nest", true);
		back.SetCenterPosition(100f, 100f);
		front.SetCenterPosition(100f, 300f);
		Host.RunFrames(1);
		// Z is read only after a frame has run. The sprite at the larger y gets the smaller Z;
		// moving the other sprite further still swaps their order.
		Assert.True(front.GetZ() < back.GetZ());
		back.SetCenterPosition(100f, 400f);
		Host.RunFrames(1);
		Assert.True(back.GetZ() < front.GetZ());
	}

	[Fact]
	public void ManagerDrawsVisibleSpritesByLayerThenFromFarToNear()
	{
		Host.Reset();
		Sprite top = SpriteSet.InstanciateSprite(SpriteSheet.gui_pause_menu.button_pause_down);
		Sprite far = SpriteSet.InstanciateSprite(SpriteSheet.gui_pause_menu.button_pause_normal);
		Sprite near = SpriteSet.InstanciateSprite(SpriteSheet.gui_pause_menu.button_pause_rollover);
		Sprite hidden = SpriteSet.InstanciateSprite(SpriteSheet.gui_pause_menu.button_pause_disable);
		top.SetDrawLayer(SpriteDrawLayerAbove.LayerOne);
		top.SetZ(-100f);
		far.SetDrawLayer(SpriteDrawLayer.INGAME_HUD);
		far.SetZ(-10f);
		near.SetDrawLayer(SpriteDrawLayer.INGAME_HUD);
		near.SetZ(-20f);
		hidden.hidden = true;
		Host.RunFrames(1);
		Vector3[] vertices = top.manager.GetComponent<MeshFilter>().mesh.vertices;
		// Three visible quads of four vertices each; the hidden sprite adds none.
		Assert.Equal(12, vertices.Length);
		// The first corner of each quad shows the draw order. Within INGAME_HUD the sprite at -10
		// comes before the one at -20. The LayerOne sprite comes last even with its -100 Z, so the
		// layer decides before Z does.
		Assert.Equal(new float[] { -10f, -20f, -100f }, new float[] { vertices[0].z, vertices[4].z, vertices[8].z });
	}
}
