/*
 * Runs the level editor's mode for placing and editing animated decorations. DrawGUI writes the
 * user's choices into shared fields: the selected list entry, the New and Delete flags, the text
 * buffers and the sprite-picker choice. Update then acts on those fields. It handles the flags,
 * rebuilds the selection when the selected entry's reference differs from last frame's, moves the
 * decoration with the arrow keys, swaps its sprite, and writes the buffers back into its AnimInfo.
 * EnterState must run before Update, because it creates the keyboard timer and fills both lists.
 * Every add or remove touches ld.mDecorAnimList and mDecorList together so the two stay in step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class DecoAnimPlacementState : LevelDesigner.ILevelDesignerState
{
	/// <summary>
	/// One entry of the decorations list: a decoration plus its label. ToString returns only the
	/// label.
	/// </summary>
	public class DecorAnimStringPair
	{
		public string mString;
		public DecorAnim mDecorAnim;

		public DecorAnimStringPair(DecorAnim da, string s)
		{
			mDecorAnim = da;
			mString = s;
		}

		public override string ToString()
		{
			return mString;
		}
	}

	/// <summary>
	/// One entry of the sprite picker. CreateNewSelection matches entries on mSpriteName alone,
	/// while ToString shows both parts, e.g. sprite "dodo" with animation "idle" gives "dodo-idle".
	/// </summary>
	public class AnimationSpriteValues
	{
		public string mAnimationName;
		public string mSpriteName;
		
		public AnimationSpriteValues(string anim, string sprite)
		{
			mAnimationName = anim;
			mSpriteName = sprite;
		}

		public override string ToString()
		{
			return mSpriteName + "-" + mAnimationName;
		}
	}

	/// <summary>
	/// PosX/PosY text. UpdateSelectedDecorUI copies it from the sprite's position every frame and
	/// never reads it back.
	/// </summary>
	private string mSelectedDecorationPosX = string.Empty;
	private string mSelectedDecorationPosY = string.Empty;
	
	/// <summary>
	/// Scroll of the decorations list. Adding or cloning sets its y to int.MaxValue to push the
	/// view to the far end, where the new entry was appended.
	/// </summary>
	private Vector2 mScrollbarPos = new Vector2(0, 0);
	private Vector2 mSpriteScrollBarPos = new Vector2(0, 0);
	private Vector2 mFormScrollBarPos = new Vector2(0,0);
	
	/// <summary>
	/// One DecorAnimStringPair per DecorAnim in ld.mDecorAnimList, in matching order until entries
	/// are removed.
	/// </summary>
	private ArrayList mDecorList = new ArrayList();
	/// <summary>
	/// AnimationSpriteValues entries for the sprite picker, appended by EnterState.
	/// </summary>
	private ArrayList mAnimationList = new ArrayList();
		
	/// <summary>
	/// The selected DecorAnimStringPair, set by the list widget in DrawGUI or directly by clone,
	/// new and delete. Only its reference is compared.
	/// </summary>
	private object mDecorSelection;
	/// <summary>
	/// The sprite-picker choice. mPreviousDecorationAnim holds the value seen at the last check, so
	/// a different reference means the user picked another sprite.
	/// </summary>
	private object mSelectedDecorationAnim;
	private object mPreviousDecorationAnim;
	/// <summary>
	/// mDecorSelection as it stood at the end of the last Update; a difference triggers a selection
	/// rebuild.
	/// </summary>
	private object mPreviousFrameDecorSelection;

	/// <summary>
	/// The decoration being edited. While selected it carries a DragComponent and a BoxCollider and
	/// sits one unit lower on z.
	/// </summary>
	private DecorAnim mSelectedAnim;

	/// <summary>
	/// Form values are kept as strings so a half-typed entry survives between frames.
	/// UpdateSelectedDecorUI parses them back every frame.
	/// </summary>
	private string mSelectedActionSound = string.Empty;
	private string mSelectedRandomSound = string.Empty;
	private string mSelectedLoopSound = string.Empty;
	private string mSelectedRandomSoundMinFreq = string.Empty;
	private string mSelectedRandomSoundMaxFreq = string.Empty;
	private string mSelectedDestX = string.Empty;
	private string mSelectedDestY = string.Empty;
	private string mSelectedSpeed = string.Empty;
	private string mSelectedLoop = string.Empty;
	private string mSelectedMinFrequency = string.Empty;
	private string mSelectedMaxFrequency = string.Empty;
	private string mSelectedLayer = string.Empty;
	
	/// <summary>
	/// Set by the Delete and New buttons in DrawGUI, consumed and cleared by the next Update.
	/// </summary>
	private bool mDelete;
	private bool mNew;
	
	/// <summary>
	/// Measures how long an arrow key has been held, for key repeat. It is created in EnterState.
	/// </summary>
	private Timer mKeyboardTimer;

	public DecoAnimPlacementState()
	{
	}
	
	/// <summary>
	/// Undoes what CreateNewSelection did to mSelectedAnim's object: it moves it back +1 on z,
	/// removes the drag component and collider, and clears the picker choice. It does nothing when
	/// mSelectedAnim is null, and it leaves mSelectedAnim set for the caller to replace.
	/// </summary>
	public void ClearSelection()
	{
		if(mSelectedAnim != null)
		{
			mSelectedAnim.GetSprite().GetGameObject().transform.position += new Vector3(0,0,1);
			mSelectedAnim.GetSprite().GetGameObject().GetComponent<DragComponent>().DestroyComponent();
			mSelectedDecorationAnim = null;

			GameObject.Destroy(mSelectedAnim.GetSprite().GetGameObject().GetComponent<BoxCollider>());
		}
	}
	
	/// <summary>
	/// Makes the decoration in mDecorSelection the edited one: it moves it -1 on z, which
	/// ClearSelection undoes, makes it draggable and clickable, and loads its AnimInfo into the
	/// text buffers. A null selection only clears mSelectedAnim.
	/// </summary>
	public void CreateNewSelection()
	{
		if( mDecorSelection != null )
		{
			mSelectedAnim = (mDecorSelection as DecorAnimStringPair).mDecorAnim;
			mSelectedAnim.GetSprite().GetGameObject().transform.position += new Vector3(0,0,-1);
			// Current and previous picker values are both set to the match, so
			// isCurrentSelectionSpriteChanged reports no change for a freshly made selection. When
			// several entries share the sprite name, the last one wins.
			foreach (object animationsprite in mAnimationList)
			{
				string name = (animationsprite as AnimationSpriteValues).mSpriteName;
				if (name == mSelectedAnim.GetAnimInfo().spriteName)
				{
					mSelectedDecorationAnim = animationsprite;
					mPreviousDecorationAnim = mSelectedDecorationAnim;
				}

			}

			DragComponent dc = mSelectedAnim.GetSprite().GetGameObject().AddComponent<DragComponent>();
			if(mSelectedAnim != null)
			{
				dc.Init(mSelectedAnim.GetSprite());

				// A collider the size of the sprite with depth 1, on the same object as the
				// DragComponent.
				BoxCollider bx = mSelectedAnim.GetSprite().GetGameObject().AddComponent<BoxCollider>();
				bx.size = new Vector3(mSelectedAnim.GetSprite().width, mSelectedAnim.GetSprite().height, 1);
			
				mSelectedActionSound = mSelectedAnim.GetAnimInfo().actionSoundName;
				mSelectedLoopSound = mSelectedAnim.GetAnimInfo().loopSoundName;
				mSelectedRandomSound = mSelectedAnim.GetAnimInfo().randomSoundName;
				mSelectedRandomSoundMinFreq = mSelectedAnim.GetAnimInfo().randomSoundMinFrequency.ToString();
				mSelectedRandomSoundMaxFreq = mSelectedAnim.GetAnimInfo().randomSoundMaxFrequency.ToString();
				mSelectedMaxFrequency = mSelectedAnim.GetAnimInfo().maxFrequency.ToString();
				mSelectedMaxFrequency = mSelectedAnim.GetAnimInfo().maxFrequency.ToString();
				mSelectedMinFrequency = mSelectedAnim.GetAnimInfo().minFrequency.ToString();
				// Loop is shown as "0" or "1". UpdateSelectedDecorUI reads any value above 0 back
				// as true.
				mSelectedLoop = ( mSelectedAnim.GetAnimInfo().loop == false ) ? "0" : "1";
				// Invariant culture keeps the decimal point a dot, e.g. "0.5", matching the
				// invariant float.Parse in UpdateSelectedDecorUI.
				mSelectedSpeed = mSelectedAnim.GetAnimInfo().speedVariation.ToString(CultureInfo.InvariantCulture);
				// Destination is truncated for the integer fields, e.g. 12.7 shows as "12".
				mSelectedDestX = ((int)mSelectedAnim.GetAnimInfo().destination.x).ToString();
				mSelectedDestY = ((int)mSelectedAnim.GetAnimInfo().destination.y).ToString();
				mSelectedLayer = mSelectedAnim.GetAnimInfo().layer.ToString();
			}
		}
		else
		{
			mSelectedAnim = null;
		}
	}
	
	/// <summary>
	/// Order matters here. Delete and New run first so their change to mDecorSelection is picked up
	/// by the change check in the same frame. ClearSelection must run before CreateNewSelection
	/// because it still acts on the old mSelectedAnim. The selection is recorded last so the next
	/// frame compares against this frame's final value.
	/// </summary>
	public void Update(LevelDesigner ld) 
	{
		// Called every frame, before CheckInputs reads the timer.
		mKeyboardTimer.ForceUpdate();

		// DeleteCurrentSelection needs mSelectedAnim to be set. The Delete button is only drawn
		// while mDecorSelection is non-null.
		if (mDelete)
			DeleteCurrentSelection(ld);

		if (mNew) 
			AddNewDecor(ld);
		
		// After a delete, mDecorSelection is null while last frame's was not. ClearSelection then
		// does nothing and CreateNewSelection leaves mSelectedAnim null.
		if( isSelectionChanged() == true )
		{
			this.ClearSelection();
			this.CreateNewSelection();
		}
		
		if( mSelectedAnim != null )
		{	
			CheckInputs(ld);
			
			// The check also records the current picker value, so it is called once per frame at
			// most.
			if( isCurrentSelectionSpriteChanged() == true )
				ChangeSelectionSprite(ld);
			
			UpdateSelectedDecorUI();
		}

		mPreviousFrameDecorSelection = mDecorSelection;
	}

	/// <summary>
	/// Nudges the selection one unit per step. The two axes are handled separately, so diagonal
	/// moves are possible; Down beats Up and Left beats Right. While a key is held, it moves every
	/// frame once the timer passes 0.2. Each release adds one more step, so a short tap moves
	/// exactly one unit.
	/// </summary>
	private void CheckInputs(LevelDesigner ld)
	{
		bool ArrowKeyPressed = Input.GetKey(KeyCode.DownArrow) 
			|| Input.GetKey(KeyCode.UpArrow) 
				|| Input.GetKey(KeyCode.LeftArrow) 
				|| Input.GetKey(KeyCode.RightArrow);

		if (ArrowKeyPressed) {
			mKeyboardTimer.startTime();
			if (mKeyboardTimer.getTime() > .2) {
				if (Input.GetKey (KeyCode.DownArrow)) {
					mSelectedAnim.GetSprite ().GetGameObject ().transform.position += new Vector3 (0, -1, 0);
				} else if (Input.GetKey (KeyCode.UpArrow)) {
					mSelectedAnim.GetSprite ().GetGameObject ().transform.position += new Vector3 (0, 1, 0);
				}

				if (Input.GetKey (KeyCode.LeftArrow)) {
					mSelectedAnim.GetSprite ().GetGameObject ().transform.position += new Vector3 (-1, 0, 0);
				} else if (Input.GetKey (KeyCode.RightArrow)) {
					mSelectedAnim.GetSprite ().GetGameObject ().transform.position += new Vector3 (1, 0, 0);
				}
			}
		} else {
			// With no arrow held the timer is reset, so the next press waits out the delay again.
			mKeyboardTimer.resetTime();
		}

		if( Input.GetKeyUp(KeyCode.DownArrow) )
		{	
			mSelectedAnim.GetSprite().GetGameObject().transform.position += new Vector3(0,-1,0);
		}
		else if( Input.GetKeyUp(KeyCode.UpArrow) )
		{			
			mSelectedAnim.GetSprite().GetGameObject().transform.position += new Vector3(0,1,0);
		}
		
		if( Input.GetKeyUp(KeyCode.LeftArrow))
		{	
			mSelectedAnim.GetSprite().GetGameObject().transform.position += new Vector3(-1,0,0);
		}
		else if(Input.GetKeyUp(KeyCode.RightArrow) )
		{		
			mSelectedAnim.GetSprite().GetGameObject().transform.position += new Vector3(1,0,0);
		}

		// Releasing D duplicates the selected decoration.
		if( Input.GetKeyUp(KeyCode.D))
		{
			this.CloneSelected(ld);
		}
	}
	
	/// <summary>
	/// Creates a copy of the selection at the same position, with the picker's sprite name and the
	/// current animation, sounds, layer, destination, loop, frequencies and speed. The random-sound
	/// values are not passed on. The copy is registered in both lists, the original is restored to
	/// its unselected state, and the copy becomes the selection.
	/// </summary>
	private void CloneSelected(LevelDesigner ld)
	{
		DecorAnim da =  LevelElementFactory.CreateDecorsAnimElement(
			(mSelectedDecorationAnim as AnimationSpriteValues).mSpriteName, 
    		mSelectedAnim.GetAnimInfo().animName,
			mSelectedAnim.GetAnimInfo().actionSoundName,
			mSelectedAnim.GetAnimInfo().loopSoundName,
			(int)mSelectedAnim.GetSprite().GetPosition().x,
			(int)mSelectedAnim.GetSprite().GetPosition().y,
			mSelectedAnim.GetAnimInfo().layer,
			(int)mSelectedAnim.GetAnimInfo().destination.x,
			(int)mSelectedAnim.GetAnimInfo().destination.y,
			mSelectedAnim.GetAnimInfo().loop,
			mSelectedAnim.GetAnimInfo().minFrequency,
			mSelectedAnim.GetAnimInfo().maxFrequency,
			mSelectedAnim.GetAnimInfo().speedVariation);

		DecorAnimStringPair das = new DecorAnimStringPair(da, da.GetSprite().Name);
		// mDecorSelection already points at the copy, and Update records it at the end of this
		// frame, so the selection is not rebuilt again next frame.
		mDecorSelection = das;
		
		ld.mDecorAnimList.Add(da);
		mDecorList.Add(das);

    	mSelectedAnim.GetSprite().GetGameObject().GetComponent<DragComponent>().DestroyComponent();
		GameObject.Destroy(mSelectedAnim.GetSprite().GetGameObject().GetComponent<BoxCollider>());
		
		mSelectedAnim.GetSprite().GetGameObject().transform.position += new Vector3(0,0,1);
		mSelectedAnim = das.mDecorAnim;
		// This fresh object is not in mAnimationList; CreateNewSelection replaces it with the
		// matching list entry if there is one.
		mSelectedDecorationAnim = new AnimationSpriteValues(das.mDecorAnim.GetAnimInfo().animName,das.mDecorAnim.GetSprite().Name);

		this.CreateNewSelection();
		
		mScrollbarPos = new Vector2(0, int.MaxValue );
	}
	
	/// <summary>
	/// Replaces the selected decoration with one built from the chosen sprite and animation.
	/// Position, layer, destination, loop, frequencies, speed and loop sound carry over, and the
	/// old object is then fully removed. isCurrentSelectionSpriteChanged has already copied the new
	/// choice into mPreviousDecorationAnim, so the guard skips a cleared picker choice.
	/// </summary>
	private void ChangeSelectionSprite(LevelDesigner ld)
	{
		if( mPreviousDecorationAnim != null )
		{

			DecorAnim da = LevelElementFactory.CreateDecorsAnimElement(
				(mSelectedDecorationAnim as AnimationSpriteValues).mSpriteName, 
				(mSelectedDecorationAnim as AnimationSpriteValues).mAnimationName, 
			    mSelectedAnim.GetAnimInfo().actionSoundName,
				mSelectedAnim.GetAnimInfo().loopSoundName,
				(int)mSelectedAnim.GetSprite().GetPosition().x,
				(int)mSelectedAnim.GetSprite().GetPosition().y,
				mSelectedAnim.GetAnimInfo().layer,
				(int)mSelectedAnim.GetAnimInfo().destination.x,
				(int)mSelectedAnim.GetAnimInfo().destination.y,
				mSelectedAnim.GetAnimInfo().loop,
				mSelectedAnim.GetAnimInfo().minFrequency,
				mSelectedAnim.GetAnimInfo().maxFrequency,
				mSelectedAnim.GetAnimInfo().speedVariation);

			// Sound presets by sprite name. They overwrite the action sound carried over from the
			// old decoration. Random-sound sprites get a 5 to 15 range; unlisted names clear both
			// sounds and zero the range. CreateNewSelection later loads these values into the
			// buffers, so UpdateSelectedDecorUI does not overwrite them with old text.
			switch( da.GetAnimInfo().spriteName)
			{
			case "fennec":
				da.GetAnimInfo().actionSoundName = "88_fennec_cry";
				da.GetAnimInfo().randomSoundName = string.Empty;
				da.GetAnimInfo().randomSoundMinFrequency = 0;
				da.GetAnimInfo().randomSoundMaxFrequency = 0;
				break;
			case "cavern_water_drop_v1":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "059_cavern_water_drop_v1";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "cavern_water_drop_v2":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "060_cavern_water_drop_v2";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "cavern_wind":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "061_cavern_wind";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "cavern_bird_cry_1":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "062_cavern_cry_1";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "cavern_bird_cry_2":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "063_cavern_cry_2";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "env_cicadas":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "094_env_cicadas";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "env_river":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "093_env_river";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "waves":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "105_waves";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "wind":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "106_wind";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "bird_cry1":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "107_bird_cry1";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "bird_cry2":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "108_bird_cry2";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "bird_cry3":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "109_bird_cry3";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "waterfall_loop":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "110_waterfall_loop";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "bird_cry_4":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "111_bird_cry_4";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "bird_cry_5":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "112_bird_cry_5";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "cavern_frog":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "113_cavern_frog";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "generic_cry_1":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "114_generic_cry_1";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "generic_cry_2":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "115_generic_cry_2";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "cavern_bird_cry_3":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "116_cavern_bird_cry_3";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "cavern_cry_2":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "117_cavern_cry_2";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "cavern_monkey":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "118_cavern_monkey";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "monkey_cry_1":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "118_cavern_monkey";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "generic_cry_3":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "118_cavern_monkey";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;

			case "dodo":
				da.GetAnimInfo().actionSoundName = "088_dodo_action";
				da.GetAnimInfo().randomSoundName = string.Empty;
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "stegosaurus":
				da.GetAnimInfo().actionSoundName = "091_stego_action";
				da.GetAnimInfo().randomSoundName = string.Empty;
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "pterodactyl_background":
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = "089_ptero_action";
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			case "hippopotame":
				da.GetAnimInfo().actionSoundName = "121_hippopotamus_cry";
				da.GetAnimInfo().randomSoundName = string.Empty;
				da.GetAnimInfo().randomSoundMinFrequency = 5;
				da.GetAnimInfo().randomSoundMaxFrequency = 15;
				break;
			default:
				da.GetAnimInfo().actionSoundName = string.Empty;
				da.GetAnimInfo().randomSoundName = string.Empty;
				da.GetAnimInfo().randomSoundMinFrequency = 0;
				da.GetAnimInfo().randomSoundMaxFrequency = 0;
				break;
			}

			// Looks up the scene object named "SpriteUpdater" on each call; it must exist.
			GameObject.Find("SpriteUpdater").GetComponent<SpriteUpdater>().RemoveSprite(mSelectedAnim.GetSprite());
					
			ld.mDecorAnimList.Remove(mSelectedAnim);
			mDecorList.Remove(mDecorSelection);

			mSelectedAnim.GetSprite().GetGameObject().GetComponent<DragComponent>().DestroyComponent();
			// mSelectedAnim still refers to the old decoration here, so its z and collider are
			// restored before its sprite is freed.
			ClearSelection();
			mSelectedAnim.GetSprite().FreeSprite();
			// Destroys the GameObject holding the DecorAnim component itself, not only the
			// sprite's object.
			GameObject.Destroy(mSelectedAnim.gameObject);
			
			DecorAnimStringPair das = new DecorAnimStringPair(da, da.GetSprite().Name);

			// Set before Update records the selection, so no second rebuild happens next frame.
			mDecorSelection = das;
	
			ld.mDecorAnimList.Add(da);
			mDecorList.Add(das);
				
			mSelectedAnim = das.mDecorAnim;
			mSelectedDecorationAnim = new AnimationSpriteValues(das.mDecorAnim.GetAnimInfo().animName,das.mDecorAnim.GetSprite().Name) ;
			
			this.CreateNewSelection();
		}
	}
	
	/// <summary>
	/// Removes the selected decoration from the sprite updater and both lists, frees its sprite and
	/// destroys it. Its collider and z offset are not undone, because the object goes away.
	/// Clearing mDecorSelection makes the change check later in the same Update leave mSelectedAnim
	/// null.
	/// </summary>
	private void DeleteCurrentSelection(LevelDesigner ld)
	{
			mSelectedAnim.GetSprite().GetGameObject().GetComponent<DragComponent>().DestroyComponent();
			GameObject.Find("SpriteUpdater").GetComponent<SpriteUpdater>().RemoveSprite(mSelectedAnim.GetSprite());
		
			ld.mDecorAnimList.Remove(mSelectedAnim);
			mDecorList.Remove(mDecorSelection);
		
			mSelectedAnim.GetSprite().FreeSprite();
		
		GameObject.Destroy(mSelectedAnim.gameObject);
			mSelectedAnim = null;
		
			mDecorSelection = null;
			mDelete = false;
	}
	
	/// <summary>
	/// Adds a stegosaurus at (256, 512) on layer 10, with destination equal to position, no loop,
	/// frequencies 5 to 10 and speed 0. It is selected through mDecorSelection, so the change check
	/// in this same Update builds its selection.
	/// </summary>
	private void AddNewDecor(LevelDesigner ld)
	{
		DecorAnim da =  LevelElementFactory.CreateDecorsAnimElement(
			"stegosaurus", 
			"idle_left",
			"091_stego_action",
			string.Empty,
			256,
			512,
			10,
			256,
			512,
			false,
			5,
			10,
			0);
		ld.mDecorAnimList.Add(da);

		DecorAnimStringPair das = new DecorAnimStringPair(da, "stegosaurus");
		mDecorList.Add(das);
		mDecorSelection = das;
		mScrollbarPos = new Vector2(0, int.MaxValue);
		
		mNew = false;
	}
	
	/// <summary>
	/// Runs every frame while a decoration is selected. It shows the live position and writes every
	/// edited field back into AnimInfo. An empty numeric field, as while a value is retyped, reads
	/// as zero.
	/// </summary>
	private void UpdateSelectedDecorUI()
	{
		// The sprite's own position is the source for PosX/PosY.
		mSelectedDecorationPosX = (mSelectedAnim.GetSprite().GetPosition().x).ToString();
		mSelectedDecorationPosY = (mSelectedAnim.GetSprite().GetPosition().y).ToString();
		
		mSelectedAnim.GetAnimInfo().destination.x = ToIntOrZero(mSelectedDestX);
		mSelectedAnim.GetAnimInfo().destination.y = ToIntOrZero(mSelectedDestY);
		
		mSelectedAnim.GetAnimInfo().actionSoundName = mSelectedActionSound;		
		mSelectedAnim.GetAnimInfo().loopSoundName = mSelectedLoopSound;
		mSelectedAnim.GetAnimInfo().randomSoundName = mSelectedRandomSound;
		mSelectedAnim.GetAnimInfo().randomSoundMinFrequency = ToIntOrZero(mSelectedRandomSoundMinFreq);
		mSelectedAnim.GetAnimInfo().randomSoundMaxFrequency = ToIntOrZero(mSelectedRandomSoundMaxFreq);
		mSelectedAnim.GetAnimInfo().maxFrequency = ToIntOrZero(mSelectedMaxFrequency);
		mSelectedAnim.GetAnimInfo().minFrequency = ToIntOrZero(mSelectedMinFrequency);

        int loopInt = ToIntOrZero(mSelectedLoop);
        // Empty or "0" gives false; "1" or any larger number gives true.
        mSelectedAnim.GetAnimInfo().loop = loopInt <= 0 ? false : true;

		mSelectedAnim.GetAnimInfo().layer = ToIntOrZero(mSelectedLayer);
		// Parsed with the same invariant culture used for display, e.g. "0.25" gives 0.25f.
		mSelectedAnim.GetAnimInfo().speedVariation = mSelectedSpeed.Length == 0 ? 0f : float.Parse(mSelectedSpeed, CultureInfo.InvariantCulture);
	}
	
	/// <summary>
	/// Empty text gives 0, e.g. while a field is being retyped; otherwise int.Parse with the
	/// current culture, e.g. "12" gives 12. int.Parse throws on text it cannot read and on values
	/// beyond the int range.
	/// </summary>
	private static int ToIntOrZero(string text)
	{
		return text.Length == 0 ? 0 : int.Parse(text);
	}
	
	/// <summary>
	/// Compares references: the same pair object means no change, even if its contents changed.
	/// </summary>
	private bool isSelectionChanged()
	{
		return (mPreviousFrameDecorSelection != mDecorSelection) ? true : false;
	}
	
	/// <summary>
	/// Reports whether the picker changed since the last call and records the current value, so a
	/// second call in the same frame returns false.
	/// </summary>
	private bool isCurrentSelectionSpriteChanged()
	{
		bool val = (mSelectedDecorationAnim != mPreviousDecorationAnim);
		mPreviousDecorationAnim = mSelectedDecorationAnim;
		return val; 
	}
	
	/// <summary>
	/// Draws the decorations list with New and Delete on the right, and the selected decoration's
	/// form and sprite picker on the left. It only writes fields; Update applies them.
	/// </summary>
	public void DrawGUI(LevelDesigner ld)
	{	
		GUI.Label(new Rect(ld.DockingPoint.x +(180), ld.DockingPoint.y+110, 125,30), "Decorations :");
		
		GUILayout.BeginArea( new Rect(ld.DockingPoint.x +(180), ld.DockingPoint.y+140, 125, 550));	
			mScrollbarPos = GUILayout.BeginScrollView(mScrollbarPos, false, true, GUILayout.Width(120), GUILayout.Height(470));
				// The widget's return value replaces the selection directly; Update notices the
				// new reference and rebuilds.
				mDecorSelection = SelectList.CreateSelectList(mDecorList, mDecorSelection, SelectList.RegStyle, SelectList.SelectedStyle);
			GUILayout.EndScrollView();
		
			mNew = GUILayout.Button("New");
			if( mDecorSelection != null) 
			{
				mDelete = GUILayout.Button("Delete");
				DecorAnimStringPair das = mDecorSelection as DecorAnimStringPair;
				// Keeps the selected decoration's GameObject active while it is selected.
				das.mDecorAnim.GetSprite().GetGameObject().active = true;
			}
		GUILayout.EndArea();
		
		GUILayout.BeginArea( new Rect(ld.DockingPoint.x +(20), ld.DockingPoint.y+120, 140, 560));
		
			if(mDecorSelection != null)
			{
				mFormScrollBarPos = GUILayout.BeginScrollView(mFormScrollBarPos, false, true, GUILayout.Width(140), GUILayout.Height(350));
				
				GUILayout.Label("PosX : ");
				// Each numeric buffer passes through ClearNonNumericInString before it is drawn
				// and again after the user edits it. So both the shown text and the text
				// UpdateSelectedDecorUI parses have been through it.
				mSelectedDecorationPosX = StringUtils.ClearNonNumericInString(mSelectedDecorationPosX);
				mSelectedDecorationPosX = GUILayout.TextField(mSelectedDecorationPosX);
				mSelectedDecorationPosX = StringUtils.ClearNonNumericInString(mSelectedDecorationPosX);
				
				GUILayout.Label("PosY : ");
				mSelectedDecorationPosY = StringUtils.ClearNonNumericInString(mSelectedDecorationPosY);
				mSelectedDecorationPosY = GUILayout.TextField(mSelectedDecorationPosY);
				mSelectedDecorationPosY = StringUtils.ClearNonNumericInString(mSelectedDecorationPosY);

				GUILayout.Label("Layer : ");
				mSelectedLayer = StringUtils.ClearNonNumericInString(mSelectedLayer);
				mSelectedLayer = GUILayout.TextField(mSelectedLayer);
				mSelectedLayer = StringUtils.ClearNonNumericInString(mSelectedLayer);
				
				GUILayout.Label("DestX : ");
				mSelectedDestX = StringUtils.ClearNonNumericInString(mSelectedDestX);
				mSelectedDestX = GUILayout.TextField(mSelectedDestX);
				mSelectedDestX = StringUtils.ClearNonNumericInString(mSelectedDestX);
				
				GUILayout.Label("DestY : ");
				mSelectedDestY = StringUtils.ClearNonNumericInString(mSelectedDestY);
				mSelectedDestY = GUILayout.TextField(mSelectedDestY);
				mSelectedDestY = StringUtils.ClearNonNumericInString(mSelectedDestY);
						
				GUILayout.Label("Speed : ");
				mSelectedSpeed = StringUtils.ClearNonNumericInString(mSelectedSpeed);
				mSelectedSpeed = GUILayout.TextField(mSelectedSpeed);
				mSelectedSpeed = StringUtils.ClearNonNumericInString(mSelectedSpeed);
				
				GUILayout.Label("Loop : ");
				mSelectedLoop = StringUtils.ClearNonNumericInString(mSelectedLoop);
				mSelectedLoop = GUILayout.TextField(mSelectedLoop);
				mSelectedLoop = StringUtils.ClearNonNumericInString(mSelectedLoop);
				
				GUILayout.Label("MinFrequency : ");
				mSelectedMinFrequency = StringUtils.ClearNonNumericInString(mSelectedMinFrequency);		
				mSelectedMinFrequency = GUILayout.TextField(mSelectedMinFrequency);
				mSelectedMinFrequency = StringUtils.ClearNonNumericInString(mSelectedMinFrequency);
				
				GUILayout.Label("MaxFrequency : ");
				mSelectedMaxFrequency = StringUtils.ClearNonNumericInString(mSelectedMaxFrequency);
				mSelectedMaxFrequency = GUILayout.TextField(mSelectedMaxFrequency);
				mSelectedMaxFrequency = StringUtils.ClearNonNumericInString(mSelectedMaxFrequency);
				

				GUILayout.Label("Action Sound : ");
				// Sound names copied from AnimInfo may be null; TextField is always given a
				// string.
				if (mSelectedActionSound == null)
				{
					mSelectedActionSound = string.Empty;
				}
				mSelectedActionSound = GUILayout.TextField(mSelectedActionSound);

				GUILayout.Label("Loop Sound : ");
				if (mSelectedLoopSound == null)
				{
					mSelectedLoopSound = string.Empty;
				}
				mSelectedLoopSound = GUILayout.TextField(mSelectedLoopSound);

				GUILayout.Label("Random Sound : ");
				if (mSelectedRandomSound == null)
				{
					mSelectedRandomSound = string.Empty;
				}
				mSelectedRandomSound = GUILayout.TextField(mSelectedRandomSound);


				GUILayout.Label("Sound Min Freq : ");
				mSelectedRandomSoundMinFreq = StringUtils.ClearNonNumericInString(mSelectedRandomSoundMinFreq);
				mSelectedRandomSoundMinFreq = GUILayout.TextField(mSelectedRandomSoundMinFreq);
				mSelectedRandomSoundMinFreq = StringUtils.ClearNonNumericInString(mSelectedRandomSoundMinFreq);	
				
				GUILayout.Label("Sound Max Freq : ");
				mSelectedRandomSoundMaxFreq = StringUtils.ClearNonNumericInString(mSelectedRandomSoundMaxFreq);
				mSelectedRandomSoundMaxFreq = GUILayout.TextField(mSelectedRandomSoundMaxFreq);
				mSelectedRandomSoundMaxFreq = StringUtils.ClearNonNumericInString(mSelectedRandomSoundMaxFreq);
				
				GUILayout.EndScrollView();
				
				
				GUILayout.Label("Sprite: ");
				mSpriteScrollBarPos = GUILayout.BeginScrollView(mSpriteScrollBarPos, false, true, GUILayout.Width(140), GUILayout.Height(160));
				// Choosing another entry changes the reference that
				// isCurrentSelectionSpriteChanged checks, which leads Update to call
				// ChangeSelectionSprite.
				mSelectedDecorationAnim = SelectList.CreateSelectList(mAnimationList, mSelectedDecorationAnim, SelectList.RegStyle, SelectList.SelectedStyle);
				GUILayout.EndScrollView();
			}
		GUILayout.EndArea();
	}

	/// <summary>
	/// Must run before Update, which uses the timer. Both sprite sheets append to mAnimationList.
	/// </summary>
	public void EnterState(LevelDesigner ld)
	{
		mKeyboardTimer = new Timer();
		FillDecorList(ld);
		FillSpriteList("decors_anim_over_gui");
		FillSpriteList("decors_anim_under_building");

		// Appended after both sheets, so this entry is last in the picker.
		mAnimationList.Add(new AnimationSpriteValues("dummy","sound"));

	}
	
	/// <summary>
	/// Nulls the selection first, then strips the drag component and collider and restores z on the
	/// edited decoration.
	/// </summary>
	public void LeaveState(LevelDesigner ld)
	{
		mDecorSelection = null;
		ClearSelection();
	}

	/// <summary>
	/// Rebuilds the list from the level's decorations, labelled by sprite name. Every entry must be
	/// a DecorAnim.
	/// </summary>
	private void FillDecorList(LevelDesigner ld)
	{
		mDecorList.Clear();
		foreach(object obj in ld.mDecorAnimList )
		{
			DecorAnim d = obj as DecorAnim;
			DecorAnimStringPair das = new DecorAnimStringPair(d, d.GetSprite().Name);
			mDecorList.Add(das);
		}
	}

	/// <summary>
	/// Looks up "SpriteSheets/" plus the set name; a missing set logs an error and adds nothing.
	/// </summary>
	private void FillSpriteList(string spritesetname)
	{
		SpriteManagerInfo mgrInfo = SpriteSet.GetManagerInfo("SpriteSheets/" + spritesetname);
		if (mgrInfo == null)
		{
			Debug.LogError("Sprite manager info not found: " + spritesetname);
			return;
		}
		BuildList(mgrInfo);
	}
	
	/// <summary>
	/// Adds at most one picker entry per sprite: the first animation, in Animations.Values order,
	/// that qualifies. An animation qualifies if it is not the sprite's default, is named "dummy",
	/// or belongs to a sprite named in the condition, for which even the default counts. For
	/// example, a sprite with default "idle" and "walk" yields "walk". A sprite whose only
	/// animation is its default, and which is not one of those exceptions, gets no entry. The casts
	/// to object make the default-animation test a reference comparison.
	/// </summary>
	private void BuildList(SpriteManagerInfo mgrInfo)
	{
		foreach(SpriteInfo info in mgrInfo.SpriteInfos)
		{
			foreach(AnimationInfo anim in info.Animations.Values)
				if ((object)info.DefaultAnim != (object)anim || anim.Name == "dummy" || info.name.Contains("ptero") || info.name == "volcano_smoke01" || info.name == "wave" || info.name == "waterdrop")
				{        
					mAnimationList.Add(new AnimationSpriteValues(anim.Name, info.name));
					break;
				}
		}
	}
}
