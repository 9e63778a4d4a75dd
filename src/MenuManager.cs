/*
 * Runs the front-end menu as a state machine. Each screen is a nested class that implements State,
 * and ChangeState always calls LeaveState on the old screen before EnterState on the new one.
 * Unity's Update, OnGUI and the ray-cast message are forwarded to whichever screen is current.
 * Screens build their buttons through the manager's factory methods and are expected to destroy
 * them in LeaveState. Start picks the first screen from ParamsObject.mMenuToLoad or from the save
 * data, and usually holds it in WaitForEndOfAnim until the intro animation reports its end. The
 * title label, the profile label and the SaveGameGlobals singleton are shared by every screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Every nested screen receives this instance as its argument, and most keep it in an mm field.
/// Button callbacks get only the Button, so they need that field to call ChangeState or the
/// factories later.
/// </summary>
public class MenuManager : MonoBehaviour
{
	/// <summary>
	/// Contract for one menu screen. The manager calls EnterState once when the screen becomes
	/// current, Update and OnGui on every frame or GUI event, and LeaveState once just before the
	/// next screen's EnterState. Anything a screen creates in EnterState is meant to be torn down
	/// in its LeaveState.
	/// </summary>
	public interface State
	{
		void EnterState( MenuManager eh );
		void Update(MenuManager eh);
		void OnGui(MenuManager eh);
		void OnHitByRayCast(MenuManager eh);
		void LeaveState( MenuManager eh );
	}
	
	/// <summary>
	/// Placeholder held in mCurrentState before Start runs, so ChangeState and the per-frame
	/// forwarding always have a target. Entering it only clears the title.
	/// </summary>
	private class StateNull : State
	{
		public StateNull()
		{}
		
		public void EnterState( MenuManager eh )
		{
			eh.SetTitle( string.Empty );
		}
		
		public void Update(MenuManager eh)
		{}
		
		public void OnGui(MenuManager eh)
		{}
		
		public void OnHitByRayCast(MenuManager eh)
		{}
		
		public void LeaveState( MenuManager eh )
		{}
	}
	
	/// <summary>
	/// Holds the real first screen while the intro animation plays. Start registers EndOfAnim as
	/// the GUI manager's endOfAnimation callback, and that call is the only way out of this state.
	/// </summary>
	private class WaitForEndOfAnim : State
	{
		/// <summary>
		/// Captured in EnterState because EndOfAnim is called from outside with no manager
		/// argument, so EnterState must have run before EndOfAnim is invoked.
		/// </summary>
		private MenuManager mm;
		private State nextState;
		
		public WaitForEndOfAnim( State nextState )
		{
			this.nextState = nextState;
		}

		public void EnterState( MenuManager mm )
		{
			this.mm = mm;
			mm.SetBFGButtonsVisible(false);
		}

		public void Update(MenuManager mm)
		{
		}
		
		public void OnGui(MenuManager eh)
		{}
		
		public void OnHitByRayCast(MenuManager eh)
		{}

		public void LeaveState( MenuManager mm )
		{
			mm.SetBFGButtonsVisible(true);
		}
		
		/// <summary>
		/// Goes through ChangeState, so this state's LeaveState runs before the held screen's
		/// EnterState.
		/// </summary>
		public void EndOfAnim()
		{
			mm.ChangeState(nextState);
		}
	}
	
	/// <summary>
	/// Startup screen shown when any layer of the save data reports corruption. Entering it calls
	/// Save on every corrupted global, profile or episode record and collects the names of affected
	/// profiles. It then shows one message and waits for OK.
	/// </summary>
	private class CorruptedWarning : State
	{
		protected GameObject messageObject = null;
		private GameObject yesButton = null;

		protected MenuManager mm;

		protected readonly Vector3 messagePosition = new Vector3(747, -324, 0);
		
		public CorruptedWarning(){}

		/// <summary>
		/// If no profile is current after the repair, the player is sent to name one in the current
		/// slot; otherwise straight to the main menu. The button argument is ignored, which lets
		/// Update call this directly for the Enter key.
		/// </summary>
		private void OnYesClicked(Button button)
		{
			if (SaveGameGlobals.Instance.CurrentProfile == null)
			{
				mm.ChangeState(new EnterName(SaveGameGlobals.Instance.CurrentProfileIndex));
			}
			else
			{
				mm.ChangeState(new MainMenu());
			}
		}
		
		/// <summary>
		/// Builds a wrapped, centred label from the localized text for locale, then appends each
		/// profile name in quotes on its own line after a blank line. With profiles A and B the
		/// text becomes the message, an empty line, "A", then "B". The character size comes from
		/// the localized entry.
		/// </summary>
		private GameObject CreateMessage(Vector3 pos, string locale, IList<string> corruptProfiles)
		{
			GameObject go = new GameObject(locale);
			go.transform.localPosition = pos;
			TextLabel tl = go.AddComponent<TextLabel>();
			StringSizePair ssp = LocalizationManager.GetInstance().GetLocalizedText( locale );
			tl.text = ssp.str + "\n";
			
			foreach(string profile in corruptProfiles)
			{
				tl.text += "\n\"" + profile + "\"";
			}

			tl.characterSize = ssp.fontSize;
			tl.textFromLocal = false;
			tl.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
			tl.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
			tl.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
			tl.color = new Color(0.49019608f, 0.019607844f, 0f, 1f);
			tl.WrapText = true;
			tl.MaxWidth = 270f;
			
			tl.Recreate();
			
			return go;
		}
				
		public virtual void EnterState( MenuManager mm )
		{
			this.mm = mm;
			
			mm.SetTitle( "TITLE_MENU_CORRUPT" );
			
			// Tracks only the global record; per-profile problems go into corruptProfiles so the
			// two cases can select different message keys.
			bool corrupted = false;
			List<string> corruptProfiles = new List<string>();
		
			if (SaveGameGlobals.Instance.IsCorrupted)
			{
				corrupted = true;
				// Saving each corrupted record is the repair step on this screen. The check runs
				// only in EnterState, so the screen reflects the save state at the moment of
				// entry.
				SaveGameGlobals.Instance.Save();
			}

			foreach(SaveGameProfile sgp in SaveGameGlobals.Instance.Profiles.Values)
			{
				// One flag covers the profile and all its episodes, so a profile is listed once
				// even when several of its parts are corrupted, while every corrupted episode is
				// still saved.
				bool bad = false;
				if (sgp.IsCorrupted)
				{
					bad = true;
					sgp.Save();
				}
				foreach(SaveGameProfileEpisode sgpe in sgp.Episodes.Values)
				{
					if (sgpe.IsCorrupted)
					{
						bad = true;
						sgpe.Save();
					}
				}
				if (bad == true)
				{
					corruptProfiles.Add(sgp.ProfileName);
				}
			}

			// Suffixes are appended in a fixed order, giving SAVE_ERROR, SAVE_ERROR_GLOBAL,
			// SAVE_ERROR_PROFILE or SAVE_ERROR_GLOBAL_PROFILE. With a bad global record and one
			// bad profile the key is SAVE_ERROR_GLOBAL_PROFILE.
			string locale = "SAVE_ERROR";
			if (corrupted)
				locale += "_GLOBAL";
			if (corruptProfiles.Count > 0)
				locale += "_PROFILE";

			messageObject = CreateMessage(messagePosition, locale, corruptProfiles);
			// Slot 4 is the fifth entry of ButtonPositions, at (620, 452).
			yesButton = mm.CreateButton(mm.ButtonPositions[4], "OK", OnYesClicked);
		}

		public void Update(MenuManager mm)
		{
			// Return or keypad Enter acts like clicking OK. yesButton already exists here because
			// EnterState creates it before the first Update.
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
			{
				OnYesClicked(yesButton.GetComponent<Button>());
			}
		}

		public void OnGui(MenuManager eh)
		{
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
		}

		/// <summary>
		/// Goes through DestroyButton, so FreeButton runs before the object is destroyed. The
		/// message label is destroyed directly.
		/// </summary>
		public void LeaveState( MenuManager mm )
		{
			mm.DestroyButton(yesButton);
			yesButton = null;
			GameObject.Destroy(messageObject);
		}
	}

	/// <summary>
	/// Screen for typing the name of a new profile in a given slot. Text input comes from a
	/// PlatformImplementation (only PC here). This class filters the text, validates it and shows
	/// an error on every frame.
	/// </summary>
	private class EnterName : State
	{
		/// <summary>
		/// Validate rejects a filtered name longer than 8 characters by falling back to the last
		/// accepted name.
		/// </summary>
		private const int maxLength = 8;

		protected GameObject questionObject = null;
		private GameObject errorObject = null;
		private GameObject yesButton = null;
		
		protected MenuManager mm;
		
		protected readonly Vector3 questionPosition = new Vector3(737, -272, 0);
		private readonly Vector3 errorPosition = new Vector3(737, -384, 0);
		
		/// <summary>
		/// Last name that passed filtering. Because Validate restores it when an edit makes the
		/// name too long, typing a ninth character appears to do nothing.
		/// </summary>
		private string lastName = string.Empty;
		private PlatformImplementation impl = new PC();

		/// <summary>
		/// Abstraction over how text is captured. It exposes the field's current text through Name
		/// and reports an Enter key seen during OnGui through EnterPressed, which the outer Update
		/// reads and then clears.
		/// </summary>
		private interface PlatformImplementation
		{
			void EnterState( EnterName en );
			void Update( EnterName en );
			void LeaveState( EnterName en );
			void OnGui( EnterName en );
			void OnHitByRayCast (EnterName en );
			string Name { get; set; }
			bool EnterPressed { get; set; }
		}

		/// <summary>
		/// Captures text with an immediate-mode GUI.TextField drawn in OnGui. The field's content
		/// lives in name, and the outer Update overwrites it with the filtered text each frame.
		/// </summary>
		private class PC : PlatformImplementation
		{
			private GUIStyle style = null;
			private string name = string.Empty;
			/// <summary>
			/// Keyboard focus is given to the field only on the first OnGui call, so the player can
			/// type without clicking it first.
			/// </summary>
			private bool firstFrame = true;

			public PC()
			{
			}
			
			public string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}
			
			public bool EnterPressed { get; set; }
			
			int FontSize
			{
				// Also used as the height of the text field rectangle in OnGui.
				get { return 28; }
			}
			
			public void EnterState( EnterName en )
			{
				//create style to display  
				style = new GUIStyle();
				style.font = AssetLoader.Load<Font>("GUI/LithosPro-BlackGUI");
				style.fontSize = FontSize;
				style.name = "CustomField";
				// textColor is the manager's static colour; OnGui also uses it for the text
				// cursor.
				style.normal.textColor = textColor;
				style.hover.textColor = textColor;
				style.active.textColor = textColor;
				style.focused.textColor = textColor;
				style.alignment =  TextAnchor.UpperCenter;
			}
			
			public void Update( EnterName en)
			{
				style.fontSize = FontSize;
			}

			public void LeaveState( EnterName en )
			{
			}
			
			public void OnGui( EnterName en )
			{
				// These skin settings are global to Unity's immediate-mode GUI, so they apply to
				// every control drawn afterwards, not only this field.
				GUI.skin.settings.selectionColor      = new Color(0.2901961f, 0.14509805f, 0.047058824f, 0.69803923f);
				GUI.skin.settings.cursorFlashSpeed    = 1;
				GUI.skin.settings.cursorColor         = textColor;
				// The fixed rectangle of the text field below is transformed by this matrix before
				// it is drawn.
				GUI.matrix = FullScreenHandler.GuiMatrix;
				// An ArgumentOutOfRangeException raised while drawing or editing the field is
				// swallowed for that event. If the TextField call itself throws, name keeps its
				// previous value.
				try 
            	{
					// Sets the flag only; EnterName.Update checks it together with
					// Input.GetKeyDown and clears it afterwards.
					if (Event.current.Equals(Event.KeyboardEvent("[enter]")) || Event.current.Equals(Event.KeyboardEvent("return"))) 
					{
						EnterPressed = true;
					}					
					string lastString = name;
		            // Names the field so FocusControl can target it on the first frame.
		            GUI.SetNextControlName("MyTextField");
		            name = GUI.TextField(new Rect(570, 320, 342, FontSize), name, style);
					if(firstFrame)
					{
						GUI.FocusControl("MyTextField");
						firstFrame = false;
					}
            	}
            	catch (System.ArgumentOutOfRangeException)
            	{
            	}
			}
			
			public void OnHitByRayCast ( EnterName en)
			{
			}
		}
		
		/// <summary>
		/// Formats the DEFAULT_PROFILE_NAME pattern with the one-based slot number, so slot index 0
		/// fills {0} with 1. The localized font size is carried over unchanged.
		/// </summary>
		private static StringSizePair GetProfileLocale( int profile )
		{
			StringSizePair locale = LocalizationManager.GetInstance().GetLocalizedText( "DEFAULT_PROFILE_NAME" );
			string computed = string.Format(locale.str, (profile + 1));
			return new StringSizePair(computed, locale.fontSize);
		}
		
		/// <summary>
		/// The side effects happen at construction, not in EnterState: the slot's entry in Profiles
		/// is replaced by a new profile and CurrentProfile points to it. The "_" placeholder can
		/// never equal a typed name, because Validate strips underscores.
		/// </summary>
		public EnterName(int index) : base()
		{
			SaveGameProfile profile = new SaveGameProfile( "_" );
			profile.Index = index;
			SaveGameGlobals.Instance.Profiles[index] = profile;
			SaveGameGlobals.Instance.CurrentProfile = profile;
		}

		/// <summary>
		/// Commits the typed name, saves the profile, records its index as current, refreshes the
		/// profile label, then opens the main menu. The name must be assigned before
		/// UpdateProfileLabel, which reads CurrentProfile.ProfileName.
		/// </summary>
		private void OnYesClicked(Button button)
		{
			SaveGameGlobals.Instance.CurrentProfile.ProfileName = impl.Name;
			SaveGameGlobals.Instance.CurrentProfile.Save();
			SaveGames.SetCurrentProfile( SaveGameGlobals.Instance.CurrentProfile.Index );
			
			mm.UpdateProfileLabel();
			mm.ChangeState(new MainMenu());
		}

		private GameObject CreateQuestion(Vector3 pos, string locale)
		{
			GameObject go = new GameObject(locale);
			go.transform.localPosition = pos;
			TextLabel tl = go.AddComponent<TextLabel>();
			StringSizePair ssp = LocalizationManager.GetInstance().GetLocalizedText( locale );
			tl.text = ssp.str;
			tl.characterSize = ssp.fontSize;
			tl.textFromLocal = false;
			tl.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
			tl.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
			tl.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
			tl.color = new Color(0.49019608f, 0.019607844f, 0f, 1f);
			tl.WrapText = true;
			tl.MaxWidth = 378f;
			
			tl.Recreate();
			
			return go;
		}
		
		/// <summary>
		/// Creates an empty label whose text and size are filled in later by SetError. Nothing here
		/// calls Recreate, so the label is first built when EnterState calls SetError right after.
		/// </summary>
		private GameObject CreateError(Vector3 pos)
		{
			GameObject go = new GameObject("Error");
			go.transform.localPosition = pos;
			TextLabel tl = go.AddComponent<TextLabel>();	
			
			tl.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
			tl.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
			tl.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
			tl.color = new Color(0.49019608f, 0.019607844f, 0f, 1f);
			tl.WrapText = true;
			tl.MaxWidth = 378f;
			tl.textFromLocal = false;
						
			return go;
		}

		private Sprite mProfileLabelBackground;
		/// <summary>
		/// Sprite drawn behind the name field, placed at z -805. LeaveState frees it when it is
		/// non-null.
		/// </summary>
		private void CreateProfileLabelBackground()
		{
			mProfileLabelBackground = SpriteSet.InstanciateSprite("profil_box");
			mProfileLabelBackground.hidden = false;
			mProfileLabelBackground.SetDrawLayer(0);
			mProfileLabelBackground.SetPosition( new Vector2(580, 190) );
			mProfileLabelBackground.SetZ(-805);
		}

		/// <summary>
		/// The order of steps matters: errorObject must exist before SetError is called, and Name
		/// must be set before impl.EnterState. The default name is the slot's default text cut to 8
		/// characters. It is not filtered here, so the first Update removes any non-alphanumeric
		/// characters from it.
		/// </summary>
		public virtual void EnterState( MenuManager mm )
		{
			this.mm = mm;
			mm.SetBFGButtonsVisible(false);
			
			mm.SetTitle( "TITLE_MENU_PROFILES" );
			questionObject = CreateQuestion(questionPosition, "ENTER_NAME_QUESTION");			
			errorObject = CreateError(errorPosition);
			SetError("ERROR_NO_ERROR");
			CreateProfileLabelBackground();

			yesButton = mm.CreateButton(mm.ButtonPositions[4], "OK", OnYesClicked);
			yesButton.GetComponent<Button>().SetZ(-850);
			
			string defaultName = GetProfileLocale(SaveGameGlobals.Instance.CurrentProfile.Index).str;
			impl.Name = defaultName.Substring(0, Mathf.Min(maxLength, defaultName.Length));
			lastName = impl.Name.Substring(0, Mathf.Min(maxLength, impl.Name.Length));

			impl.EnterState( this );
		}

		/// <summary>
		/// Runs on every frame. It reads the raw text, filters it, and writes the result back into
		/// the field so the player sees the change. Enter, whether from the keyboard or from the
		/// GUI event flag, confirms only a valid name. EnterPressed is cleared on every frame,
		/// whether or not it was used.
		/// </summary>
		public void Update(MenuManager mm)
		{
			impl.Update( this);
			string name = impl.Name;
			Validate( ref name );
			lastName = name;
			impl.Name = name;

			// IsValid is evaluated twice per frame, and each call rewrites the error label, so
			// both the OK button and the label follow the current text.
			yesButton.GetComponent<Button>().SetEnabled(IsValid(name));
			
			if (IsValid(name))
			{
				if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || impl.EnterPressed)
				{
					OnYesClicked(yesButton.GetComponent<Button>());
				}
			}
			
			impl.EnterPressed = false;
		}

		/// <summary>
		/// Removes every character outside ASCII letters and digits, then restores lastName if more
		/// than 8 characters remain. "Bob Smith!" becomes "BobSmith" (8 characters, kept); "Bob
		/// Smiths" becomes "BobSmiths" (9 characters) and reverts.
		/// </summary>
		private void Validate( ref string name )
		{
			name = Regex.Replace( name, @"[^a-zA-Z0-9]", string.Empty);
			if (name.Length > maxLength)
			{
				name = lastName;
			}
		}
		
		/// <summary>
		/// Rejects an empty name and any name equal, ignoring case, to an existing profile name.
		/// With a profile named "Anna", typing "anna" shows ERROR_DUPLICATE_NAME and disables OK.
		/// On success the label shows ERROR_NO_ERROR.
		/// </summary>
		private bool IsValid( string name )
		{
			if (name.Length == 0)
			{
				SetError( "ERROR_EMPTY_NAME" );
				return false;
			}
			foreach (SaveGameProfile g in SaveGameGlobals.Instance.Profiles.Values)
			{
				if (name.ToLower() == g.ProfileName.ToLower())
				{
					SetError( "ERROR_DUPLICATE_NAME" );
					return false;
				}
			}
			SetError( "ERROR_NO_ERROR" );
			return true;
		}

		/// <summary>
		/// Looks up the message key and rebuilds the error label with the localized text and its
		/// font size.
		/// </summary>
		private void SetError( string message )
		{
			StringSizePair locale = LocalizationManager.GetInstance().GetLocalizedText( message );
			TextLabel tl = errorObject.GetComponent<TextLabel>();
			
			tl.text = locale.str;
			tl.characterSize = locale.fontSize;
			
			tl.Recreate();
		}
		
		public void OnGui(MenuManager eh)
		{
			impl.OnGui( this);
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
			impl.OnHitByRayCast( this);
		}

		/// <summary>
		/// Tears down everything EnterState created: the sprite, the OK button and both labels.
		/// impl.LeaveState is called in between.
		/// </summary>
		public void LeaveState( MenuManager mm )
		{
			mm.SetBFGButtonsVisible(true);
			
			if ( mProfileLabelBackground != null)
			{
				mProfileLabelBackground.FreeSprite();
			}
			impl.LeaveState( this );
			mm.DestroyButton(yesButton);
			yesButton = null;

			GameObject.Destroy(questionObject);
			GameObject.Destroy(errorObject);
		}
	}

	/// <summary>
	/// Base class for yes/no dialogs. Subclasses set the title and question keys and then call
	/// base.EnterState, which creates a label (textFromLocal is true, so question is a key) and
	/// YES/NO buttons in slots 3 and 4. Subclasses override the click handlers, which do nothing
	/// here.
	/// </summary>
	private class Question : State
	{
		protected GameObject questionObject = null;
		private GameObject yesButton = null;
		private GameObject noButton = null;
		
		protected MenuManager mm;
		
		protected string title = string.Empty;
		protected string question = string.Empty;
		protected string param = string.Empty;
		
		protected Vector3 questionPosition = new Vector3(742, -242, 0);
		
		public Question(){}

		protected virtual void OnYesClicked(Button button)
		{}

		protected virtual void OnNoClicked(Button button)
		{}

		/// <summary>
		/// Virtual so that a subclass can change the placement; this version uses pos as given.
		/// </summary>
		public virtual GameObject CreateQuestion(Vector3 pos, string locale)
		{
			GameObject go = new GameObject(locale);
			go.transform.localPosition = pos;
			TextLabel tl = go.AddComponent<TextLabel>();
			tl.text = locale;
			tl.characterSize = 28;
			tl.textFromLocal = true;
			tl.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
			tl.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
			tl.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
			tl.color = new Color(0.49019608f, 0.019607844f, 0f, 1f);
			tl.WrapText = true;
			tl.MaxWidth = 270f;
			tl.Recreate();
			return go;
		}

		public virtual void EnterState( MenuManager mm )
		{
			this.mm = mm;
			
			mm.SetTitle( title );
			questionObject = CreateQuestion(questionPosition, question);			
			
			yesButton = mm.CreateButton(mm.ButtonPositions[3], "YES", OnYesClicked);
			noButton = mm.CreateButton(mm.ButtonPositions[4], "NO", OnNoClicked);
		}

		public void Update(MenuManager mm)
		{
		}
		
		public void OnGui(MenuManager eh)
		{
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
		}

		public void LeaveState( MenuManager mm )
		{
			mm.DestroyButton(yesButton);
			yesButton = null;
			mm.DestroyButton(noButton);
			noButton = null;
			GameObject.Destroy(questionObject);
		}
	}

	/// <summary>
	/// Yes quits the application; No returns to the main menu.
	/// </summary>
	private class QuitConfirm : Question
	{
		public QuitConfirm(){}
		
		protected override void OnYesClicked(Button button)
		{
			Application.Quit();
		}
		
		protected override void OnNoClicked(Button button)
		{
			mm.ChangeState(new MainMenu());
		}
		
		/// <summary>
		/// The keys must be set before base.EnterState reads them.
		/// </summary>
		public override void EnterState( MenuManager mm )
		{
			title = "QUIT";
			question = "CONFIRM_QUIT"; 
			
			base.EnterState( mm );
		}
	}

	/// <summary>
	/// Asks whether to resume the current profile's saved game. EnterState selects the saved
	/// episode and puts the saved level number into the question text.
	/// </summary>
	private class ContinueConfirm : Question
	{
		/// <summary>
		/// Takes the place of questionPosition: the CreateQuestion override ignores its pos
		/// argument and uses this point instead.
		/// </summary>
		protected Vector3 positionofquestion = new Vector3(742, -280, 0);
		
		public ContinueConfirm(){}

		protected override void OnYesClicked(Button button)
		{
			// The work runs as a coroutine on the manager, because this state object is not a
			// MonoBehaviour and cannot start one itself.
			mm.StartCoroutine(WaitForSoundToPlayYES());
		}

		/// <summary>
		/// After a short delay, turns the episode-relative level saved in the profile into an
		/// absolute level by adding the MaxLevel of each ContentList entry before the selected
		/// SaveGameIndex. Saved level 5 in the episode with index 2, after episodes of 40 and 30
		/// levels, loads level 75, while LastLevelPlayed keeps 5.
		/// </summary>
		private IEnumerator WaitForSoundToPlayYES()
		{
			yield return new WaitForSeconds(0.05f); //wait for sound to play a bit
			ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();
			int Level = SaveGameGlobals.Instance.CurrentProfile.GameStateLevelToLoad;
			int iteration = EpisodesManager.Instance.SelectedContent.SaveGameIndex;
			SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelPlayed = Level;

			for(int i = 0; i < iteration; i++)
			{
				Level += ProgressManager.Episodes[EpisodesManager.Instance.ContentList[i].ProductIdentifier].MaxLevel;
			}

			param.mLevelToLoad = Level;
			param.mContinueGame = true;
			// The target level and the continue flag travel through the shared ParamsObject, so
			// they are filled in before LoadLevel.
			LoadLevelHelper.LoadLevel("LevelLoader", new List<LoadingScreenWaitableObject>(), true);
			WorldMapPageHandler.Instance().UpdateCinematicUnlockValue();
		}

		protected override void OnNoClicked(Button button)
		{
			mm.StartCoroutine(WaitForSoundToPlayNO());
		}
						
		/// <summary>
		/// Declining the resume starts afresh. With the old workflow or a freemium save, the first
		/// content is selected and its world map loads; otherwise the episode picker opens.
		/// </summary>
		private IEnumerator WaitForSoundToPlayNO()
		{
			yield return new WaitForSeconds(0.05f); //wait for sound to play a bit
			if (ConfigSwitcher.WIP.IsNewWorkFlowDisabled || SaveGameGlobals.Instance.isFreemium == 1)
			{
				EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[0]);
				ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
				LoadLevelHelper.LoadWorldMap();			
			}
			else
			{
				mm.ChangeState(new Episodes());
			}
		}
		
		public override GameObject CreateQuestion(Vector3 pos, string locale)
		{
			pos = positionofquestion;
			GameObject go = new GameObject(locale);
			go.transform.localPosition = pos;
			TextLabel tl = go.AddComponent<TextLabel>();
			tl.text = locale;
			tl.characterSize = 28;
			tl.textFromLocal = true;
			tl.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
			tl.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
			tl.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
			tl.color = new Color(0.49019608f, 0.019607844f, 0f, 1f);
			tl.WrapText = true;
			tl.MaxWidth = 270f;
			tl.Recreate();
			return go;
		}
		
		/// <summary>
		/// The base class builds the label first, and its text is then edited in place: "%%"
		/// becomes the saved level number and "@@" a line break. TextFromLocal is switched off
		/// around these edits and restored afterwards.
		/// </summary>
		public override void EnterState( MenuManager mm )
		{
			title = "TITLE_MENU_CONTINUE";
			question = "CONTINUE_QUESTION";
			
			base.EnterState( mm );
			
			// GameStateEpisodeToLoad is used as an index into ContentList. The content selected
			// here is what WaitForSoundToPlayYES later reads as SelectedContent.
			EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[SaveGameGlobals.Instance.CurrentProfile.GameStateEpisodeToLoad]);
			ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
			TextLabel tl = questionObject.GetComponent<TextLabel>();
			tl.TextFromLocal = false;
			tl.Text = tl.Text.Replace("%%", SaveGameGlobals.Instance.CurrentProfile.GameStateLevelToLoad.ToString());
			tl.Text = tl.Text.Replace("@@", "\n");
			tl.TextFromLocal = true;
		}
	}

	/// <summary>
	/// Confirms deletion of the profile in slot profileToDelete.
	/// </summary>
	private class DeleteProfileConfirm : Question
	{
		private int profileToDelete;
		
		public DeleteProfileConfirm(int profile)
		{
			profileToDelete = profile;
		}

		/// <summary>
		/// After the profile is deleted, if the removed slot was the current one the player must
		/// name a new profile in it; otherwise the profile list is shown again.
		/// </summary>
		protected override void OnYesClicked(Button button)
		{
			SaveGames.DeleteProfile(profileToDelete);
			if (profileToDelete == SaveGameGlobals.Instance.CurrentProfileIndex)
			{
				mm.ChangeState(new EnterName(SaveGameGlobals.Instance.CurrentProfileIndex));
			}
			else			
			{
				mm.ChangeState(new Profile());
			}
		}
		
		protected override void OnNoClicked(Button button)
		{
			mm.ChangeState(new Profile());
		}
		
		/// <summary>
		/// After "@@" becomes a line break, the text is used as a format string with the profile
		/// name as {0}. The localized text therefore may contain only that one placeholder, or
		/// escaped braces.
		/// </summary>
		public override void EnterState( MenuManager mm )
		{
			title = "TITLE_MENU_DELETE_PROFILE";
			question = "DELETE_QUESTION";
			
			base.EnterState( mm );
			
			TextLabel tl = questionObject.GetComponent<TextLabel>();
			tl.TextFromLocal = false;
			tl.Text = tl.Text.Replace("@@", "\n");
			tl.Text = string.Format(tl.Text, SaveGameGlobals.Instance.Profiles[profileToDelete].ProfileName);
			tl.TextFromLocal = true;
		}
	}

	/// <summary>
	/// Full-screen rating prompt. It hides the menu's 3D assets, shows its own background and text,
	/// and returns to backstate from either button; rating first records HasRatedGame in the saved
	/// globals.
	/// </summary>
	public class RateScreen : State
	{
		private MenuManager mm;
		
		private GameObject ratebutton;
		private GameObject backbutton;
		
		private GameObject bg;
		
		private State backstate;
		
		private TextLabel text;
		
		/// <summary>
		/// Makes the SetBFGButtonsVisible(false) call once, on the first Update after entry,
		/// instead of in EnterState.
		/// </summary>
		bool setbuttonvisiblefalse = false;
	
		public RateScreen(State back)
		{
			backstate = back;
		}
		/// <summary>
		/// The flag is saved and the state changed before the rating call, so the menu is already
		/// back on backstate when that call runs.
		/// </summary>
		private void OnRateClicked(Button button)
		{
			FlurryLibBinding.LogEvent("RATE_IT_NOW_PRESSED");
			SaveGameGlobals.Instance.HasRatedGame = 1;
			SaveGameGlobals.Instance.Save();
			mm.ChangeState(backstate);
			BFGRatingBinding.RateNowButton();
		}

		private void OnBackClicked(Button button)
		{
			mm.ChangeState(backstate);
		}
		
		public void EnterState( MenuManager mm )
		{
			this.mm = mm;
			
			mm.SetTitle( string.Empty );

			bg = ((GameObject) Instantiate(AssetLoader.Load<GameObject>("Prefabs/Background_Purchase_0")));
			bg.transform.position = new Vector3(512, -512, -800);

			// Hides the main menu scene, its background and the profile label while this screen is
			// up; LeaveState shows them again.
			mm.ToggleMenuAssets(false);

			CreateText();
			
			backbutton = mm.CreateMediumButton(new Vector2(610, 460), "RETURN_TO_MENU", OnBackClicked);
			ratebutton = mm.CreateBuyItNowButton(new Vector2(575, 352), "RATE_NOW", OnRateClicked, EpisodesManager.Instance.ContentList[0]);
		}

		public void Update(MenuManager mm)
		{
			if (!setbuttonvisiblefalse)
			{
				mm.SetBFGButtonsVisible(false);
				setbuttonvisiblefalse = true;
			}
		}
		
		public void OnGui(MenuManager eh)
		{
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
		}

		/// <summary>
		/// Undoes EnterState and starts invalidateBFGButtons, which calls
		/// SetBFGButtonsVisible(true) once more after a yield.
		/// </summary>
		public void LeaveState( MenuManager mm )
		{
			mm.DestroyButton(ratebutton);
			ratebutton = null;
			mm.DestroyButton(backbutton);
			backbutton = null;

			RemoveText();
			GameObject.Destroy(bg);

			mm.SetBFGButtonsVisible(true);
			mm.ToggleMenuAssets(true);
			mm.StartCoroutine(mm.invalidateBFGButtons());
		}
		
		/// <summary>
		/// RATE_SCREEN_TEXT is looked up twice, once for its string and once for its font size.
		/// </summary>
		private void CreateText()
		{
			GameObject go = new GameObject("Text");
			go.transform.localPosition = new Vector3(700, -170, 0);
			text = go.AddComponent<TextLabel>();
			
			text.text = LocalizationManager.GetInstance().GetLocalizedText( "RATE_SCREEN_TEXT" ).str;
			text.characterSize = LocalizationManager.GetInstance().GetLocalizedText( "RATE_SCREEN_TEXT" ).fontSize ;
			text.textFromLocal = false;
			text.textMeshPrefab = "Prefabs/MultiLineParagraph";
			text.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
			text.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
			text.color = new Color(0.49019608f, 0.019607844f, 0f, 1f);
			text.WrapText = true;
			text.MaxWidth = 250f;
			
			text.Recreate();
		}
		
		private void RemoveText()
		{
			GameObject.Destroy(text.gameObject);
		}
	}
	
	/// <summary>
	/// Store page for one content item. It shows a matching background and text, a buy/play button
	/// driven by an EpisodeButton component, and a back button. While the item is unpurchased it
	/// adds a restore button, and for the first content, when not purchase-only, a demo button too.
	/// Any change in ownership goes through Reload, which enters a fresh page with the same
	/// arguments.
	/// </summary>
	private class EpisodeDetail : State
	{
		private TextLabel text;
		private GameObject profilelabel;
		private GameObject bg;
		
		private StoreKitProduct Product = null;
		
		private EpisodesManager.GameContent dlc;
		private State backmenu;
		
		private GameObject playdemobutton;
		private bool purchaseonly = false;
		/// <summary>
		/// Set by the restore callbacks or by the 15-second timeout, and consumed by Update, where
		/// the result is handled.
		/// </summary>
		private bool restorationCompleted = false;
		
		private Timer restorationTimer;
		
		private GameObject playorbuybutton;
		private GameObject alreadyPurchasedButton;
		private GameObject backButton;
		
		private MenuManager mm;
		
		private GameObject storeKitManager;
		/// <summary>
		/// Hidden, so every instance is created with its content, its back state and the
		/// purchaseonly flag.
		/// </summary>
		private EpisodeDetail(){}
		
		public EpisodeDetail(EpisodesManager.GameContent dlc, State back, bool purchaseonly)
		{
			this.purchaseonly = purchaseonly;
			backmenu = back;
			this.dlc = dlc;
		}
		
		private void OnBackClicked(Button button)
		{
			mm.ChangeState(backmenu);
		}
				
		/// <summary>
		/// On a device this restarts the timer, subscribes to both restore outcomes, starts a
		/// restore and disables every button until Update handles the result. In the editor the
		/// item is simply marked purchased, saved and reloaded.
		/// </summary>
		private void OnAlreadyPurchasedClicked(Button button)
		{
			if (!Application.isEditor)
			{
				restorationTimer.resetTime();
				restorationTimer.startTime();
				
				StoreKitManager.restoreTransactionsFinished += TransactionRestorationSucceeded;
				StoreKitManager.restoreTransactionsFailed += TransactionRestorationFailed;
				
				StoreKitBinding.restoreCompletedTransactions();
				
				SetButtonsEnable(false);
			}
			else
			{
				SaveGameGlobals.Instance.DLCPurchased[dlc.SaveGameIndex] = 1;
				SaveGameGlobals.Instance.Save();
				Reload(); 
			}
		}
		
		/// <summary>
		/// The demo always plays the first entry of ContentList, whichever item this page shows.
		/// </summary>
		private void OnPlayDemoClicked(Button button)
		{
			EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[0]);
			ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
			LoadLevelHelper.LoadWorldMap();
		}
		
		/// <summary>
		/// Creates a StoreKitManager component on a new object for the life of this page;
		/// LeaveState destroys it and removes the product-list subscription. Update is called once
		/// at the end, so the profile label is hidden from the first frame.
		/// </summary>
		public void EnterState( MenuManager mm )
		{
			this.mm = mm;
			
			restorationTimer = new Timer();
			
			storeKitManager = new GameObject();
			storeKitManager.AddComponent<StoreKitManager>();
			
			StoreKitManager.productListReceived += productListReceived;			
			
			CreateText();
											
			// The background prefab is picked by suffix: Background_Purchase_0 for SaveGameIndex
			// 0, _1 for index 1, and so on.
			bg = (GameObject)Instantiate(AssetLoader.Load<GameObject>("Prefabs/Background_Purchase_" + dlc.SaveGameIndex));
			bg.transform.position = new Vector3(512, -512, -800);

			// The demo button exists only for the base content (index 0), while it is unpurchased
			// and the page was not opened purchase-only.
			if (dlc.SaveGameIndex == 0 && SaveGameGlobals.Instance.DLCPurchased[dlc.SaveGameIndex] == 0 && !purchaseonly)
			{
				playdemobutton = mm.CreateButton(new Vector2(575, 392), "PLAY_DEMO", OnPlayDemoClicked);
			}

			mm.SetBFGButtonsVisible(false);
			mm.ToggleMenuAssets(false);
			
			mm.SetTitle( string.Empty );
			
			profilelabel = GameObject.Find("ProfileLabel");

			backButton = mm.CreateMediumButton(new Vector2(610, 460), "RETURN_TO_MENU", OnBackClicked);
			// The buy button's height depends on what else is shown: 416 when the item is owned
			// (no restore button), 288 when the demo button is present at 392, otherwise 352.
			Vector2 vectorbuynow;
			if (SaveGameGlobals.Instance.DLCPurchased[dlc.SaveGameIndex] == 1)
			{
				vectorbuynow = new Vector2(575, 416);
			}
			else
			{
				if (dlc.SaveGameIndex == 0 && SaveGameGlobals.Instance.DLCPurchased[dlc.SaveGameIndex] == 0 && !purchaseonly)
				{
					vectorbuynow = new Vector2(575, 288);					
				}
				else
				{
					vectorbuynow = new Vector2(575, 352);
				}
			}
			// No click delegate is passed, so only the click sound is wired here. The
			// EpisodeButton component receives the content, the page's other buttons and Reload to
			// call.
			playorbuybutton = mm.CreateBuyItNowButton(vectorbuynow, LocalizationManager.GetInstance().GetLocalizedText( "BUY_IT_NOW_DLC1" ), null, dlc);
			EpisodeButton eb = playorbuybutton.AddComponent<EpisodeButton>();
			eb.gamecontent = dlc;
			eb.buttons.Add(backButton.GetComponent<Button>());
			eb.reloadDelegate = Reload;
			
			if (playdemobutton != null)
				eb.buttons.Add(playdemobutton.GetComponent<Button>());
			
			if (SaveGameGlobals.Instance.DLCPurchased[dlc.SaveGameIndex] == 0)
			{
				alreadyPurchasedButton = mm.CreateButton(new Vector2(575, 456), "ALREADY_PURCHASED", OnAlreadyPurchasedClicked);
				eb.buttons.Add(alreadyPurchasedButton.GetComponent<Button>());
			}
			// Init runs only after every related button has been added to eb.buttons.
			eb.Init();

			Update(mm);

			StoreKitBinding.requestProductData(dlc.ProductIdentifier);
		}

		/// <summary>
		/// Runs on every frame: it hides the profile label's renderer, advances the restore timer
		/// and treats more than 15 seconds as a finished restore. A finished restore searches the
		/// saved transactions for this product; a match marks and saves the purchase and shows the
		/// success alert, otherwise the failure alert appears. In both cases the restore handlers
		/// are removed and the page reloads.
		/// </summary>
		public void Update(MenuManager mm)
		{
			profilelabel.GetComponentInChildren<Renderer>().enabled = false;
			restorationTimer.Update();
			if (restorationTimer.getTime() > 15)
			{
				restorationTimer.stopTime();
				restorationTimer.resetTime();
				restorationCompleted = true;
			}
			
			if (restorationCompleted)
			{
				restorationCompleted = false;
				List<StoreKitTransaction> transactionlist = StoreKitBinding.getAllSavedTransactions();
				bool found = false;
				foreach (StoreKitTransaction transaction in transactionlist)
				{
					if (transaction.productIdentifier == dlc.ProductIdentifier)
					{
						found = true;
					}
				}
				
				if (found)
				{
					SaveGameGlobals.Instance.DLCPurchased[dlc.SaveGameIndex] = 1;
					SaveGameGlobals.Instance.Save();
					EtceteraBinding.hideActivityView();
					EtceteraBinding.showAlertWithTitleMessageAndButton(LocalizationManager.GetInstance().GetLocalizedText( "ALREADY_PURCHASED_SUCCESS_TITLE" ).str,
					                                                   LocalizationManager.GetInstance().GetLocalizedText( "ALREADY_PURCHASED_SUCCESS_BODY" ).str,
					                                                   LocalizationManager.GetInstance().GetLocalizedText( "ALREADY_PURCHASED_SUCCESS_BUTTON" ).str);
				}
				else
				{
					EtceteraBinding.hideActivityView();
					EtceteraBinding.showAlertWithTitleMessageAndButton(LocalizationManager.GetInstance().GetLocalizedText( "ALREADY_PURCHASED_FAILED_TITLE" ).str,
					                                                   LocalizationManager.GetInstance().GetLocalizedText( "ALREADY_PURCHASED_FAILED_BODY" ).str,
					                                                   LocalizationManager.GetInstance().GetLocalizedText( "ALREADY_PURCHASED_FAILED_BUTTON" ).str);
					
				}
				
				StoreKitManager.restoreTransactionsFinished -= TransactionRestorationSucceeded;
				StoreKitManager.restoreTransactionsFailed -= TransactionRestorationFailed;
				
				Reload();
			}
		}
		
		/// <summary>
		/// Goes through ChangeState, so this page's LeaveState runs and a new instance is built;
		/// the current instance is not reused.
		/// </summary>
		public void Reload()
		{
			mm.ChangeState(new EpisodeDetail(dlc, backmenu, purchaseonly));
		}
		
		public void OnGui(MenuManager eh)
		{
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
		}

		/// <summary>
		/// Ends with RestorePurchases, which copies every saved transaction into DLCPurchased for
		/// all content, not only this page's item.
		/// </summary>
		public void LeaveState( MenuManager mm )
		{
			if (playdemobutton != null)
				mm.DestroyButton(playdemobutton);
			playdemobutton = null;
			
			mm.DestroyButton(playorbuybutton);
			playorbuybutton = null;
			mm.DestroyButton(backButton);
			backButton = null;
			
			if (alreadyPurchasedButton != null)
				mm.DestroyButton(alreadyPurchasedButton);
			alreadyPurchasedButton = null;
			
			StoreKitManager.productListReceived -= productListReceived;
			
			GameObject.Destroy(storeKitManager);
			GameObject.Destroy(bg);
			
			RemoveText();
			
			mm.ToggleMenuAssets(true);
			mm.SetBFGButtonsVisible(true);
			
			MenuManager.RestorePurchases();
		}

		/// <summary>
		/// If several entries share the identifier, the last one is kept.
		/// </summary>
		private void productListReceived(List<StoreKitProduct> productList)
		{
			foreach (StoreKitProduct product in productList)
			{
				if (product.productIdentifier == dlc.ProductIdentifier)
				{
					Product = product;
				}
			}
		}
		
		/// <summary>
		/// These two hooks toggle only the back button and leave the others as they are, unlike
		/// SetButtonsEnable.
		/// </summary>
		public void StartNonCancellableAction(EpisodeButton caller)
		{
			backButton.GetComponent<Button>().SetEnabled(false);
		}
		
		public void EndNonCancellableAction(EpisodeButton caller)
		{
			backButton.GetComponent<Button>().SetEnabled(true);
		}
		
		/// <summary>
		/// The demo and restore buttons exist only in some layouts, hence the null checks.
		/// </summary>
		private void SetButtonsEnable(bool enable)
		{
			if(playdemobutton != null)
			{
				playdemobutton.GetComponent<Button>().SetEnabled(enable);
			}
			playorbuybutton.GetComponent<Button>().SetEnabled(enable);
			if(alreadyPurchasedButton != null)
			{
				alreadyPurchasedButton.GetComponent<Button>().SetEnabled(enable);
			}
			backButton.GetComponent<Button>().SetEnabled(enable);
		}
		
		/// <summary>
		/// Both outcomes only set the flag. Update later tells success from failure by searching
		/// the saved transactions, and the error text is not used.
		/// </summary>
		private void TransactionRestorationSucceeded()
		{
			restorationCompleted = true;
		}
		
		private void TransactionRestorationFailed(string error)
		{
			restorationCompleted = true;
		}

		/// <summary>
		/// Only SaveGameIndex 0 and 1 have text keys. Any other index logs an error and skips
		/// assigning text and size, but the label is still styled and built.
		/// </summary>
		private void CreateText()
		{
			GameObject go = new GameObject("Text");
			go.transform.localPosition = new Vector3(700, -170, 0);
			text = go.AddComponent<TextLabel>();
			
			if(dlc.SaveGameIndex == 0)
			{
				text.text = LocalizationManager.GetInstance().GetLocalizedText( "BUY_TEXT" ).str;
				text.characterSize = LocalizationManager.GetInstance().GetLocalizedText( "BUY_TEXT" ).fontSize;
			}
			else if(dlc.SaveGameIndex == 1)
			{
				text.text = LocalizationManager.GetInstance().GetLocalizedText( "BUY_TEXT_DLC1" ).str;
				text.characterSize = LocalizationManager.GetInstance().GetLocalizedText( "BUY_TEXT_DLC1" ).fontSize;
			}
			else
			{
				Debug.LogError("Unknown DLC");
			}
			
			text.textFromLocal = false;
			text.textMeshPrefab = "Prefabs/MultiLineParagraph";
			text.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
			text.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
			text.color = new Color(0.49019608f, 0.019607844f, 0f, 1f);
			text.WrapText = true;
			text.MaxWidth = 250f;
			
			text.Recreate();
		}
		
		private void RemoveText()
		{
			GameObject.Destroy(text.gameObject);
		}
	}
	
	/// <summary>
	/// Message shown when the player tries to delete the current profile; OK returns to the profile
	/// list. Its OK button uses a fixed position instead of a ButtonPositions slot.
	/// </summary>
	private class CannotDeleteProfile : State
	{
		protected GameObject messageObject = null;
		private GameObject okButton = null;
		
		protected MenuManager mm;
		
		protected string title = string.Empty;
		protected string message = string.Empty;
		protected string param = string.Empty;
		
		protected Vector3 messagePosition = new Vector3(742, -242, 0);
		
		public CannotDeleteProfile(){}
		
		protected void OnOkClicked(Button button)
		{
			mm.ChangeState(new Profile());
		}
		
		private GameObject CreateMessage(Vector3 pos, string locale)
		{
			GameObject go = new GameObject(locale);
			go.transform.localPosition = pos;
			TextLabel tl = go.AddComponent<TextLabel>();
			tl.text = locale;
			tl.characterSize = 28;
			tl.textFromLocal = true;
			tl.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
			tl.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
			tl.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
			tl.color = new Color(0.49019608f, 0.019607844f, 0f, 1f);
			tl.WrapText = true;
			tl.MaxWidth = 270f;
			
			tl.Recreate();
			
			return go;
		}
				
		public virtual void EnterState( MenuManager mm )
		{
			this.mm = mm;
			
			mm.SetTitle( "TITLE_MENU_PROFILES" );
			
			messageObject = CreateMessage(messagePosition, "CANNOT_DELETE_PROFILE");
			okButton = mm.CreateButton(new Vector2(617, 414), "OK", OnOkClicked);
		}

		public void Update(MenuManager mm)
		{
		}
		
		public void OnGui(MenuManager eh)
		{
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
		}

		public void LeaveState( MenuManager mm )
		{
			mm.DestroyButton(okButton);
			okButton = null;
			GameObject.Destroy(messageObject);
		}
	}
	
	/// <summary>
	/// Settings screen. It shows an optional language button, fullscreen and HD checkboxes with
	/// captions, music and sound counters with +/- buttons, a back button, and a version string
	/// drawn with the immediate-mode GUI.
	/// </summary>
	private class Settings : State
	{
		private GameObject languageButton = null;
		private GameObject musicBox = null;
		private GameObject soundBox = null;
		private GameObject musicUp = null;
		private GameObject musicDown = null;
		private GameObject soundUp = null;
		private GameObject soundDown = null;
		private GameObject musicSubTitle = null;
		private GameObject soundSubTitle = null;
		private GUIStyle mStyle = null;
		private GameObject backButton = null;
		private GameObject fullscreenButton = null;
		private GameObject changeQualitySettings = null;
		private GameObject fullscreenTitle = null;
		private GameObject qualityTitle = null;

		private MenuManager mm;

		private void OnLanguageClicked(Button button)
		{
			mm.ChangeState(new Language());
		}

		/// <summary>
		/// Only flips Screen.fullScreen. Update then rebuilds the checkbox whenever its sprite
		/// disagrees with the real screen mode.
		/// </summary>
		private void OnFullscreenClicked(CheckboxButton button)
		{
			AudioManager.PlaySFX("001_menu_button_click");
			FlurryLibBinding.LogEvent("FULLSCREEN_CLICKED");
			Screen.fullScreen = !Screen.fullScreen;
		}

		/// <summary>
		/// HD is toggled and saved, then the whole Menu scene is reloaded with mMenuToLoad set to
		/// Settings, so Start reopens this screen and its checkbox is rebuilt.
		/// </summary>
		private void OnChangeQualitySettings(CheckboxButton button)
		{
			AudioManager.PlaySFX("001_menu_button_click");
			mm.StartCoroutine(WaitSoundForSwithHighRes());
		}

		private IEnumerator WaitSoundForSwithHighRes()
		{
			yield return new WaitForSeconds(0.05f); //wait for sound to play a bit
			SaveGameGlobals.Instance.HiDef = !SaveGameGlobals.Instance.HiDef;
			SaveGameGlobals.Instance.Save();
			LoadLevelHelper.GetOrCreateParamObject().mMenuToLoad = "Settings";
			LoadLevelHelper.LoadLevelAndClearEverything("Menu");
		}

		private void OnBackClicked(Button button)
		{
			mm.ChangeState(new MainMenu());
		}
		
		/// <summary>
		/// Each +/- handler changes the volume, plays the click, then shows whatever value
		/// AudioManager now reports.
		/// </summary>
		private void OnMusicUpClicked(Button button)
		{
	                AudioManager.IncreaseMusicVolume();
			AudioManager.PlaySFX("001_menu_button_click");
			musicBox.GetComponent<Button>().textLabel.Text = AudioManager.GetMusicVolume().ToString();
		}
		
		private void OnMusicDownClicked(Button button)
		{
	                AudioManager.DecreaseMusicVolume();
			AudioManager.PlaySFX("001_menu_button_click");
			musicBox.GetComponent<Button>().textLabel.Text = AudioManager.GetMusicVolume().ToString();
		}
		
		private void OnSoundUpClicked(Button button)
		{
	                AudioManager.IncreaseSoundVolume();
			AudioManager.PlaySFX("001_menu_button_click");
			soundBox.GetComponent<Button>().textLabel.Text = AudioManager.GetSoundVolume().ToString();
		}
		
		private void OnSoundDownClicked(Button button)
		{
	                AudioManager.DecreaseSoundVolume();
			AudioManager.PlaySFX("001_menu_button_click");
			soundBox.GetComponent<Button>().textLabel.Text = AudioManager.GetSoundVolume().ToString();
		}

		/// <summary>
		/// The manager's OnButtonClick is not attached to these small buttons, so each volume
		/// handler plays the click sound itself.
		/// </summary>
		private GameObject CreateVolumeButton(Vector2 position, string symbol, Button.ButtonEmptyDelegate buttonDelegate)
		{
			GameObject obj = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
			Button button = obj.GetComponent<Button>();

			button.Init("button_main_small_normal", 
			            "button_main_small_down", 
			            "button_main_small_rollover",
			            "button_main_small_disable", 
			            position, 
			            string.Empty,
			            0, 
			            true /*audio*/,
			            false,
			            false,
			            string.Empty,
			            string.Empty,
			            CreateTextLabelForButton(new StringSizePair(symbol, 28)));
			
			button.OnButtonClicked += buttonDelegate;
			return obj;
		}

		private GameObject CreateToggleButton(Vector2 position, string symbol, Button.ButtonEmptyDelegate buttonDelegate)
		{
			GameObject obj = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
			Button button = obj.GetComponent<Button>();

			button.Init("button_main_small_normal", 
			            "button_main_small_down", 
			            "button_main_small_rollover",
			            "button_main_small_disable", 
			            position, 
			            string.Empty,
			            0, 
			            true /*audio*/,
						false,
						false,
			            string.Empty,
			            string.Empty,			            
			            CreateTextLabelForButton(new StringSizePair(symbol, 28)));
			
			button.textLabel.Text = symbol;
			button.OnButtonClicked += buttonDelegate;
			return obj;
		}

		/// <summary>
		/// The checked look is fixed at creation by the first sprite name, checkbox_on or
		/// checkbox_off. Update reads that sprite name back to learn what is shown.
		/// </summary>
		private GameObject CreateCheckBox(Vector2 position, CheckboxButton.ButtonEmptyDelegate buttonDelegate, bool isChecked)
		{
			GameObject obj = Instantiate(AssetLoader.Load<GameObject>("GUI/Checkbox")) as GameObject;
			CheckboxButton cb = obj.GetComponent<CheckboxButton>();
			
			if (isChecked)
			{
				cb.Init("checkbox_on",
					    string.Empty,
					    string.Empty,
					    string.Empty,
					    position,
					    string.Empty,
					    0,
					    true /*audio*/,
					    false,
					    false,
					    string.Empty,
					    string.Empty);
			}
			else
			{
				cb.Init("checkbox_off",
					    string.Empty,
					    string.Empty,
					    string.Empty,
					    position,
					    string.Empty,
					    0,
					    true /*audio*/,
					    false,
					    false,
					    string.Empty,
					    string.Empty);
			}
			
			cb.textLabel.Text = string.Empty;
			cb.OnButtonClicked += buttonDelegate;

			return obj;
		}

		/// <summary>
		/// textFromLocal is true, so locale is a key resolved by the label, including the
		/// FullScreen and HD keys passed here.
		/// </summary>
		private GameObject CreateSubtitle(Vector3 pos, string locale)
		{
			GameObject go = new GameObject(locale);
			go.transform.localPosition = pos;
			TextLabel tl = go.AddComponent<TextLabel>();
			tl.text = locale;
			tl.characterSize = 28;
			tl.textFromLocal = true;
			
			tl.textMeshPrefab = "Prefabs/ButtonText";
			tl.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
			tl.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
			tl.color = new Color(0.49019608f, 0.019607844f, 0f, 1f);
			tl.WrapText = false;
			tl.MaxWidth = 0f;
			
			tl.Recreate();

			return go;
		}

		/// <summary>
		/// A counter display built as a Button that uses one sprite for every state and has hover
		/// turned off. Only its text is changed later, to the volume value.
		/// </summary>
		private GameObject CreateBox(Vector2 pos)
		{
			Button.TextLabel tl = new Button.TextLabel();
			tl.characterSize = 28;
			tl.text = string.Empty;
			tl.color = new Color(0.49019608f, 0.019607844f, 0f);
			tl.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
			tl.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
			tl.position = new Vector2(0, 0);
			tl.pressedPositionScale = 0.9f;
			tl.pressedScale = 0.9f;
			tl.textFromLocal = false;

			GameObject obj = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
			Button button = obj.GetComponent<Button>();
			button.Init("button_main_counter",
						"button_main_counter",
						"button_main_counter",
						"button_main_counter",
						pos,
						string.Empty,
						0,
						true /*audio*/,
						false,
						false,
						string.Empty,
						string.Empty,						
						tl);
			button.OverEnabled = false;
			return obj;
		}

		/// <summary>
		/// Slots start at 3, and the language button takes slot 3 only when languages can be
		/// changed. mVersion is computed once here, and OnGui redraws it on every GUI event.
		/// </summary>
		public void EnterState( MenuManager mm )
		{
			this.mm = mm;

			mm.SetTitle( "TITLE_MENU_SETTINGS" );

			int buttonIndex = 3;
			
			if (ConfigSwitcher.Locale.CanChangeLanguage)
			{
				languageButton = mm.CreateButton(mm.ButtonPositions[buttonIndex++], "LANGUAGES", OnLanguageClicked);
			}
			
			Vector2 fullscreenButtonPosition = mm.ButtonPositions[buttonIndex++] + new Vector2(150, 0);
			fullscreenButton = CreateCheckBox(fullscreenButtonPosition, OnFullscreenClicked, Screen.fullScreen);
			
			// Each checkbox caption uses the following slot's position plus (75, -40), with y
			// negated, because labels here sit at negative y. Without the language button, the
			// fullscreen checkbox sits at (770, 388) and its caption at (695, -412).
			Vector2 fullscreenTitlePosition = mm.ButtonPositions[buttonIndex] + new Vector2(75, -40);
			fullscreenTitlePosition.y = -fullscreenTitlePosition.y;
			fullscreenTitle = CreateSubtitle(fullscreenTitlePosition, "FullScreen");			
			
			Vector2 changeQualityButtonPosition = mm.ButtonPositions[buttonIndex++] + new Vector2(150, 0);
			changeQualitySettings = CreateCheckBox(changeQualityButtonPosition, OnChangeQualitySettings, SaveGameGlobals.Instance.HiDef);
			Vector2 qualityTitlePosition = mm.ButtonPositions[buttonIndex] + new Vector2(75, -40);
			qualityTitlePosition.y = -qualityTitlePosition.y;
			qualityTitle = CreateSubtitle(qualityTitlePosition, "HD");

			soundBox = CreateBox(new Vector2(692, 208));
			musicBox = CreateBox(new Vector2(692, 302));
			
			musicUp = CreateVolumeButton(new Vector2(807, 310), "+", OnMusicUpClicked);
			musicDown = CreateVolumeButton(new Vector2(607, 310), "-", OnMusicDownClicked);
			soundUp = CreateVolumeButton(new Vector2(807, 216), "+", OnSoundUpClicked);
			soundDown = CreateVolumeButton(new Vector2(607, 216), "-", OnSoundDownClicked);	    

			musicBox.GetComponent<Button>().textLabel.Text = AudioManager.GetMusicVolume().ToString();
			soundBox.GetComponent<Button>().textLabel.Text = AudioManager.GetSoundVolume().ToString();

			musicSubTitle = CreateSubtitle(new Vector3(742, -286, 0), "MUSIC");
			soundSubTitle = CreateSubtitle(new Vector3(742, -192, 0), "SOUNDS");
			
			backButton = mm.CreateBackButton(OnBackClicked);

			SetupFontStyle();
			mVersion = LoadVersion();
		}

		/// <summary>
		/// The replacement keeps the old checkbox's screen position and is built with the current
		/// mode, so the check passes again on the next frame.
		/// </summary>
		public void Update(MenuManager mm)
		{
			bool realFullScreen = false;
			if (fullscreenButton.GetComponent<CheckboxButton>().NormalButtonSprite.Name == "checkbox_on")
			{
				realFullScreen = true;
			}
			if (realFullScreen != Screen.fullScreen)
			{
				Vector2 togglePos = fullscreenButton.GetComponent<CheckboxButton>().ScreenPosition;
				mm.DestroyCheckbox(fullscreenButton);
				fullscreenButton = CreateCheckBox(togglePos, OnFullscreenClicked, Screen.fullScreen);
			}
		}

		/// <summary>
		/// The version label's rectangle is in the same fixed coordinates as the name field,
		/// transformed by FullScreenHandler.GuiMatrix.
		/// </summary>
		public void OnGui(MenuManager mm)
		{
			GUI.matrix = FullScreenHandler.GuiMatrix;

			GUI.Label(new Rect(550, 750, 220, 20), mVersion, mStyle);
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
		}

		/// <summary>
		/// DestroyButton ignores null, so the language button needs no check when it was never
		/// made. The final Save keeps volume changes, which the +/- handlers do not save.
		/// </summary>
		public void LeaveState( MenuManager mm )
		{
			mm.DestroyButton(languageButton);
			languageButton = null;

			mm.DestroyCheckbox(fullscreenButton);
			fullscreenButton = null;

			mm.DestroyCheckbox(changeQualitySettings);
			changeQualitySettings = null;
			GameObject.Destroy(fullscreenTitle);
			GameObject.Destroy(qualityTitle);
			
			mm.DestroyButton(backButton);
			backButton = null;
			
			mm.DestroyButton(musicBox);
			musicBox = null;
			mm.DestroyButton(soundBox);
			soundBox = null;
			mm.DestroyButton(musicUp);
			musicUp = null;
			mm.DestroyButton(musicDown);
			musicUp = null;
			mm.DestroyButton(soundUp);
			soundUp = null;
			mm.DestroyButton(soundDown);
			soundDown = null;
			
			GameObject.Destroy(musicSubTitle);
			GameObject.Destroy(soundSubTitle);

			SaveGameGlobals.Instance.Save();
		}

		private void SetupFontStyle()
		{
			mStyle = new GUIStyle();
			mStyle.fontSize = 14;
			mStyle.name = "CustomField";
			mStyle.normal.textColor = GUIConstant.BUILD_TAG;
			mStyle.hover.textColor = GUIConstant.BUILD_TAG;
			mStyle.active.textColor = GUIConstant.BUILD_TAG;
			mStyle.focused.textColor = GUIConstant.BUILD_TAG;
			mStyle.alignment =  TextAnchor.UpperCenter;
		}

		private string mVersion = string.Empty;
		
		public static string LoadVersion()
		{
			string version = LocalizationManager.GetInstance().GetLocalizedText("VERSION").str;

			//Get Version
			TextAsset configAsset = AssetLoader.Load<TextAsset>("Configs/Version");

			List<Node> list = new List<Node>();

			if (configAsset != null)
			{
				list = ConfigManager.getConfig(configAsset);
			}

			// Other node names are ignored; these four are cast to ValueNode.
			foreach (Node n in list)
			{
				switch(n.name)
				{
				case "MAJOR":
					version += ((ValueNode)n).value;
					version += ".";
					break;
				case "MINOR":
					version += ((ValueNode)n).value;
					version += ".";
					break;
				case "SVN_REVISION":
					version += ((ValueNode)n).value;
					version += ".";
					break;
				case "ASSET_SERVER_REVISION":
					version += ((ValueNode)n).value;
					break;
				}
			}

            		if (ConfigSwitcher.VersionTag != string.Empty)
                		version += " (" + ConfigSwitcher.VersionTag + ")";

			return version;
		}
	}
	
	/// <summary>
	/// Each language handler sets the language in the localization manager and in the saved
	/// globals, then enters a fresh Language screen, so the title and back button are rebuilt in
	/// the new language.
	/// </summary>
	private class Language : State
	{
		private GameObject backButton = null;
		private List<GameObject> languageButtons = new List<GameObject>();

		private MenuManager mm;

		private void SetLanguage( string language )
		{
			LocalizationManager.GetInstance().SetNewLanguage( language );
			SaveGameGlobals.Instance.Language = language;
			SaveGameGlobals.Instance.Save();
		}

		private void OnEnClicked( Button button )
		{
			SetLanguage( "English" );
			mm.ChangeState(new Language());
		}
		
		private void OnFrClicked( Button button )
		{
			SetLanguage( "French" );
			mm.ChangeState(new Language());
		}
		
		private void OnDeClicked( Button button )
		{
			SetLanguage( "German" );
			mm.ChangeState(new Language());
		}
		
		private void OnSpClicked( Button button )
		{
			SetLanguage( "Spanish" );
			mm.ChangeState(new Language());
		}
		
		private void OnItClicked( Button button )
		{
			SetLanguage( "Italian" );
			mm.ChangeState(new Language());
		}

		private void OnNlClicked( Button button )
		{
			SetLanguage( "Dutch" );
			mm.ChangeState(new Language());
		}
		
		private void OnPtClicked( Button button )
		{
			SetLanguage( "Portuguese" );
			mm.ChangeState(new Language());
		}
		
		private void OnSvClicked( Button button )
		{
			SetLanguage( "Swedish" );
			mm.ChangeState(new Language());
		}
		
		private void OnDaClicked( Button button )
		{
			SetLanguage( "Danish" );
			mm.ChangeState(new Language());
		}

		private void OnJaClicked(Button button)
		{
			SetLanguage("Japanese");
			mm.ChangeState(new Language());
		}
		
		private void OnBackClicked( Button button )
		{
			mm.ChangeState(new Settings());
		}
		
		public void EnterState( MenuManager mm )
		{	
			this.mm = mm;

			mm.SetTitle( "TITLE_MENU_LANGUAGES" );
			
			int buttonIndex = 0;
		
			// Captions are fixed native names at size 28, not localization keys. Supported
			// languages fill slots from 0 in a fixed order.
			if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.English))
				languageButtons.Add(mm.CreateButton(mm.ButtonPositions[buttonIndex++], new StringSizePair("English", 28), OnEnClicked));

			if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.French))
				languageButtons.Add(mm.CreateButton(mm.ButtonPositions[buttonIndex++], new StringSizePair("Français", 28), OnFrClicked));

			if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.German))
				languageButtons.Add(mm.CreateButton(mm.ButtonPositions[buttonIndex++], new StringSizePair("Deutsch", 28), OnDeClicked));

			if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Spanish))
				languageButtons.Add(mm.CreateButton(mm.ButtonPositions[buttonIndex++], new StringSizePair("Español", 28), OnSpClicked));

			if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Italian))
				languageButtons.Add(mm.CreateButton(mm.ButtonPositions[buttonIndex++], new StringSizePair("Italiano", 28), OnItClicked));

			backButton = mm.CreateBackButton(OnBackClicked);
		}
		
		public void Update(MenuManager mm)
		{
		}

		public void OnGui(MenuManager eh)
		{
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
		}

		/// <summary>
		/// languageButtons is not cleared, but every exit builds a new screen object, so this list
		/// is not reused.
		/// </summary>
		public void LeaveState( MenuManager mm )
		{
			foreach( GameObject obj in languageButtons )
			{
				mm.DestroyButton( obj );
			}

			mm.DestroyButton(backButton);
			backButton = null;
		}
	}
	
	/// <summary>
	/// Profile list with four fixed slots. Each slot gets a select button, and occupied slots also
	/// get a delete button. The two dictionaries map each Button back to its slot index, because
	/// the click callbacks receive only the Button.
	/// </summary>
	private class Profile : State
	{
		private GameObject unlockAll = null;
		private GameObject backButton = null;

		private GameObject[] profileButton = new GameObject[4];
		private GameObject[] profileDeleteButton = new GameObject[4];
		private MenuManager mm;

		private Dictionary<Button, int> profileOfSelectButton = new Dictionary<Button, int>();
		private Dictionary<Button, int> profileOfDeleteButton = new Dictionary<Button, int>();
		
		public Profile(){}

		/// <summary>
		/// The stored current profile index is set first. An empty slot then opens EnterName for
		/// that slot; an occupied one refreshes the profile label and returns to the main menu.
		/// </summary>
		private void OnProfileSelect( Button button )
		{
			int profileToSelect = profileOfSelectButton[button];
			SaveGames.SetCurrentProfile(profileToSelect);
			if (!SaveGameGlobals.Instance.Profiles.ContainsKey(profileToSelect))
			{
				mm.ChangeState(new EnterName(profileToSelect));
			}
			else
			{
				mm.UpdateProfileLabel();
				mm.ChangeState(new MainMenu());
			}
		}
		
		/// <summary>
		/// The current profile cannot be deleted from here; that case shows CannotDeleteProfile
		/// instead of the confirmation.
		/// </summary>
		private void OnProfileDelete( Button button )
		{
			if (SaveGames.GetCurrentProfile() == profileOfDeleteButton[button])
			{
				mm.ChangeState(new CannotDeleteProfile());
			}
			else
			{
				mm.ChangeState(new DeleteProfileConfirm(profileOfDeleteButton[button]));
			}
		}
		
		private void OnBackClicked( Button button )
		{
			mm.ChangeState(new MainMenu());
		}
		
		/// <summary>
		/// Cheat action. The screen is rebuilt afterwards so the progress shown on the slot buttons
		/// is recomputed.
		/// </summary>
		private void UnlockAll(Button button)
		{
			ProgressManager.UnlockAll();
			mm.ChangeState(new Profile());
		}

		/// <summary>
		/// An empty slot shows a row of dashes. An occupied one formats CHANGE_TO_PROFILE with the
		/// name as {0} and the progress percent as {1}.
		/// </summary>
		private StringSizePair GetProfileLocale( int profile )
		{
			StringSizePair locale = LocalizationManager.GetInstance().GetLocalizedText( "CHANGE_TO_PROFILE" );
			string computed;
			if(!SaveGameGlobals.Instance.Profiles.ContainsKey(profile))
			{
				computed = "----------";
			}
			else
			{					
				string name = SaveGameGlobals.Instance.Profiles[profile].ProfileName;
				computed = string.Format(locale.str, name, ProgressManager.GetProfileProgressPercent(SaveGameGlobals.Instance.Profiles[profile]));
			}
			return new StringSizePair(computed, locale.fontSize);
		}

		/// <summary>
		/// Attaches the manager's click sound before the delete handler, like the other factory
		/// buttons.
		/// </summary>
		private GameObject CreateDeleteButton(Vector2 position, Button.ButtonEmptyDelegate buttonDelegate)
		{
			GameObject obj = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
			Button button = obj.GetComponent<Button>();

			button.Init("button_main_delete_normal",
						"button_main_delete_down",
						"button_main_delete_rollover",
						string.Empty,
						position,
						string.Empty,
						0,
						true /*audio*/,
						false,
						false,
						string.Empty,
						string.Empty,						
						CreateTextLabelForButton(new StringSizePair(string.Empty, 28)));
			
			button.OnButtonClicked += mm.OnButtonClick;
			button.OnButtonClicked += buttonDelegate;
			return obj;
		}

		private void CreateProfileButton(int profile)
		{
			profileButton[profile] = mm.CreateButton(mm.ButtonPositions[profile] + new Vector2(0, 0), GetProfileLocale(profile), OnProfileSelect);
			profileOfSelectButton.Add(profileButton[profile].GetComponent<Button>(), profile);

			if(SaveGameGlobals.Instance.Profiles.ContainsKey(profile))
			{
				profileDeleteButton[profile] = CreateDeleteButton(mm.ButtonPositions[profile] + new Vector2(250, 12), OnProfileDelete);
				profileOfDeleteButton.Add(profileDeleteButton[profile].GetComponent<Button>(), profile);
			}
		}

		/// <summary>
		/// Empty slots have a null delete button, which DestroyButton skips.
		/// </summary>
		private void DestroyProfileButton(int profile)
		{
			mm.DestroyButton(profileButton[profile]);
			profileButton[profile] = null;
			mm.DestroyButton(profileDeleteButton[profile]);
			profileDeleteButton[profile] = null;
		}
		
		/// <summary>
		/// The four slot buttons use ButtonPositions 0 to 3, and the cheat button, when enabled,
		/// takes slot 4. Delete buttons sit 250 units to the right of their slot and 12 lower.
		/// </summary>
		public void EnterState( MenuManager mm )
		{
			this.mm = mm;

			mm.SetTitle( "TITLE_MENU_PROFILES" );
			
			int profileButtonIndex = 0;
			CreateProfileButton(profileButtonIndex++);
			CreateProfileButton(profileButtonIndex++);
			CreateProfileButton(profileButtonIndex++);
			CreateProfileButton(profileButtonIndex++);

			if (ConfigSwitcher.IsCheatEnabled)
			{
				unlockAll = mm.CreateButton(mm.ButtonPositions[4] + new Vector2(0, 0), "UNLOCK_ALL", UnlockAll);
			}

			backButton = mm.CreateBackButton(OnBackClicked);
		}

		public void Update(MenuManager mm)
		{
		}

		public void OnGui(MenuManager eh)
		{
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
		}

		public void LeaveState( MenuManager mm )
		{
			int profileButtonIndex = 0;
			DestroyProfileButton(profileButtonIndex++);
			DestroyProfileButton(profileButtonIndex++);
			DestroyProfileButton(profileButtonIndex++);
			DestroyProfileButton(profileButtonIndex++);

			if (ConfigSwitcher.IsCheatEnabled)
			{
				mm.DestroyButton(unlockAll);
				unlockAll = null;
			}
			
			mm.DestroyButton(backButton);
			backButton = null;
		}
	}
	
	/// <summary>
	/// Episode picker. It makes one large button per ContentList entry at fixed positions, each
	/// showing the localized product name and, when owned or for the first content, the completion
	/// percent.
	/// </summary>
	private class Episodes : State
	{
		private GameObject backButton = null;

		private MenuManager mm;

		private List<Button> purchaseButtons = new List<Button>();
		private Dictionary<Button, EpisodesManager.GameContent> buttonConfigMap = new Dictionary<Button, EpisodesManager.GameContent>();
		
		public Episodes(){}

		/// <summary>
		/// Frees and destroys every episode button and removes its content mapping.
		/// </summary>
		private void DestroyDLCButtons()
		{
			foreach (Button button in purchaseButtons)
			{
				buttonConfigMap.Remove(button);
				button.GetComponent<Button>().FreeButton();
				Destroy(button.gameObject);
			}
		}
		
		private void OnDLCUpdated()
		{
			DestroyDLCButtons();
			CreateButtons();
		}

		private void OnPlayClicked(Button button)
		{
			if (      SaveGameGlobals.Instance.CurrentProfile.GameSaved == "None"
				   || !SaveGameGlobals.Instance.CurrentProfile.IsValidResume )
			{
				LoadLevelHelper.LoadWorldMap();
			}
			else
			{
				mm.ChangeState(new ContinueConfirm());
			}
		}
		
		private void OnBackClicked(Button button)
		{
			mm.ChangeState(new MainMenu());
		}

		/// <summary>
		/// The button's content is selected first. An owned episode then loads its world map; an
		/// unowned one opens its store page in purchase-only mode, with a new Episodes screen as
		/// the back target.
		/// </summary>
		private void OnEpisodeClicked( Button button )
		{
			EpisodesManager.Instance.SelectContent(buttonConfigMap[button]);
			ProgressManager.SetCurrentEpisode(buttonConfigMap[button].ProductIdentifier);
			if( buttonConfigMap[button].Purchased )
			{
				LoadLevelHelper.LoadWorldMap();
			}
			else
			{
				EtceteraBinding.showActivityView();
				mm.ChangeState(new EpisodeDetail(buttonConfigMap[button], new Episodes(), true));
			}
		}

		/// <summary>
		/// Buttons take positions in ContentList order, and each Button is mapped to its content
		/// for OnEpisodeClicked.
		/// </summary>
		private void CreateButtons()
		{
			int buttonIndex = 0;
			Vector2[] episodeButtonPositions = new Vector2[] { new Vector2(615, 176), new Vector2(615, 278), new Vector2(615, 380) };
			
			foreach( EpisodesManager.GameContent config in EpisodesManager.Instance.ContentList )
			{
				Button b = mm.CreateEpisodeButton(episodeButtonPositions[buttonIndex++], LocalizationManager.GetInstance().GetLocalizedText( config.ProductIdentifier ), OnEpisodeClicked, config).GetComponent<Button>();
				
				purchaseButtons.Add(b);
				buttonConfigMap.Add(b, config);
			}
		}
		
		public void EnterState( MenuManager mm )
		{
			this.mm = mm;
			
			mm.SetTitle( "TITLE_MENU_EPISODES" );
			
			backButton = mm.CreateBackButton(OnBackClicked);

			CreateButtons();
		}
		
		public void Update(MenuManager mm)
		{
		}

		public void OnGui(MenuManager eh)
		{
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
		}

		public void LeaveState( MenuManager mm )
		{
			DestroyDLCButtons();
			mm.DestroyButton(backButton);
			backButton = null;
		}
	}
	
	/// <summary>
	/// Extras screen: credits always; achievements and leaderboard only when the game-center
	/// service is available; reset achievements only when the cheat flag is also on.
	/// </summary>
	private class Extra : State
	{
		private GameObject creditsButton = null;
		private GameObject backButton = null;
		private GameObject resetAchievementGameCenterButton = null;
		private GameObject achievementGameCenterButton = null;
		private GameObject leaderboardGameCenterButton = null;
		
		private MenuManager mm;

		private Dictionary<Button, EpisodesManager.GameContent> buttonConfigMap = new Dictionary<Button, EpisodesManager.GameContent>();
		
		public Extra(){}

		private void OnCreditsClicked(Button button)
		{
			mm.ChangeState(new Credits());
		}
		
		private void OnBackClicked( Button button )
		{
			mm.ChangeState(new MainMenu());
		}
		
		/// <summary>
		/// Each online action first records and saves that the player wants the service. If the
		/// player is not signed in, the click only starts sign-in, and a further click is needed to
		/// reach the action.
		/// </summary>
		private void OnResetAchievementsClicked(Button button)
		{
			SaveGameGlobals.Instance.PlayerWantsGameCenter = 1;
			SaveGameGlobals.Instance.Save();
			if (!GameCenterBinding.isPlayerAuthenticated())
			{
				GameCenterBinding.authenticateLocalPlayer();
			}
			else
			{
				GameCenterBinding.resetAchievements();
			}
		}
		
		private void OnAchievementsClicked(Button button)
		{
			SaveGameGlobals.Instance.PlayerWantsGameCenter = 1;
			SaveGameGlobals.Instance.Save();
			if (!GameCenterBinding.isPlayerAuthenticated())
			{
				GameCenterBinding.authenticateLocalPlayer();
			}
			else
			{
				BFGAdBinding.Stop();
				GameCenterBinding.showAchievements();
				mm.StartCoroutine(mm.invalidateBFGButtons());
			}
		}
		
		private void OnLeaderboardClicked(Button button)
		{
			SaveGameGlobals.Instance.PlayerWantsGameCenter = 1;
			SaveGameGlobals.Instance.Save();
			if (!GameCenterBinding.isPlayerAuthenticated())
			{
				GameCenterBinding.authenticateLocalPlayer();
			}
			else
			{
				BFGAdBinding.Stop();
				GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
				mm.StartCoroutine(mm.invalidateBFGButtons());
			}
		}

		private void OnTellAFriend(Button button)
		{
			if (!NetworkUtils.isNetworkAvailable())
			{
				EtceteraBinding.showAlertWithTitleMessageAndButton(LocalizationManager.GetInstance().GetLocalizedText("NETWORK_UNAVAILABLE_TITLE").str,
						LocalizationManager.GetInstance().GetLocalizedText("NETWORK_UNAVAILABLE_BODY").str,
						LocalizationManager.GetInstance().GetLocalizedText("NETWORK_UNAVAILABLE_BUTTON").str);
			}
			else if (!EtceteraBinding.isEmailAvailable())
			{
				EtceteraBinding.showAlertWithTitleMessageAndButton(LocalizationManager.GetInstance().GetLocalizedText("EMAIL_UNAVAILABLE_TITLE").str,
						LocalizationManager.GetInstance().GetLocalizedText("EMAIL_UNAVAILABLE_BODY").str,
						LocalizationManager.GetInstance().GetLocalizedText("EMAIL_UNAVAILABLE_BUTTON").str);
			}
			else
			{
				BFGAdBinding.Stop();
				EtceteraBinding.showMailComposer(string.Empty,
						LocalizationManager.GetInstance().GetLocalizedText("TELL_A_FRIEND_TITLE").str,
						LocalizationManager.GetInstance().GetLocalizedText("TELL_A_FRIEND_BODY").str,
						true);
			}
		}
		
		public void EnterState( MenuManager mm )
		{
			this.mm = mm;

			mm.SetTitle( "TITLE_MENU_EXTRAS" );

			int buttonIndex = 0;
			creditsButton = mm.CreateButton(mm.ButtonPositions[buttonIndex++], "CREDITS", OnCreditsClicked);

			if( GameCenterBinding.isGameCenterAvailable() )
			{
				achievementGameCenterButton = mm.CreateButton( mm.ButtonPositions[buttonIndex++], LocalizationManager.GetInstance().GetLocalizedText( "ACHIEVEMENTS" ), OnAchievementsClicked );
				leaderboardGameCenterButton = mm.CreateButton( mm.ButtonPositions[buttonIndex++], LocalizationManager.GetInstance().GetLocalizedText( "LEADERBOARD" ), OnLeaderboardClicked );
				
				if (ConfigSwitcher.IsCheatEnabled)
				{
					resetAchievementGameCenterButton = mm.CreateButton( mm.ButtonPositions[buttonIndex++], LocalizationManager.GetInstance().GetLocalizedText( "RESET_ACHIEVEMENTS" ), OnResetAchievementsClicked );				
				}
			}
			
			backButton = mm.CreateBackButton(OnBackClicked);
		}
		
		public void Update(MenuManager mm)
		{
		}

		public void OnGui(MenuManager eh)
		{
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
		}

		/// <summary>
		/// Availability and the cheat flag are checked again, so the optional buttons are destroyed
		/// under the same conditions that created them.
		/// </summary>
		public void LeaveState( MenuManager mm )
		{
			mm.DestroyButton(creditsButton);
			creditsButton = null;
			mm.DestroyButton(backButton);
			backButton = null;

			if( GameCenterBinding.isGameCenterAvailable() )
			{
				mm.DestroyButton( achievementGameCenterButton );
				mm.DestroyButton( leaderboardGameCenterButton );
				
				if (ConfigSwitcher.IsCheatEnabled)
				{
					mm.DestroyButton( resetAchievementGameCenterButton );
				}
			}
		}
	}
	
	/// <summary>
	/// Scrolling credits. Lines from the Configs/Credits asset, plus the version string, are
	/// spawned one at a time by a coroutine that schedules its own next run. Each line fades in,
	/// rises 300 units over 6 seconds, fades out and is destroyed. The music is switched for the
	/// duration and restored in LeaveState.
	/// </summary>
	private class Credits : State
	{
		private GameObject backButton = null;
		
		private MenuManager mm;

		private string previousBGM;

		private int creditEntriesLine;
		private List<string> creditEntries;

		/// <summary>
		/// Set in LeaveState; pending spawn and destroyLater runs check it so they neither create
		/// nor destroy objects after the screen is left.
		/// </summary>
		private bool quit = false;
		/// <summary>
		/// The wait before each spawn is spawnDelay times the previous label's line count. The
		/// first line waits 0.5 seconds, and a three-line entry delays the next one by 1.5 seconds.
		/// </summary>
		private float spawnDelay = 0.5f;
		private int lineCount = 1;
		
		private HashSet<GameObject> mTexts = new HashSet<GameObject>();
		public Credits() {}

		/// <summary>
		/// Once quit is set, LeaveState has already destroyed everything in mTexts, so this skips
		/// its own Remove and Destroy.
		/// </summary>
		private IEnumerator destroyLater(GameObject obj)
		{
			yield return new WaitForSeconds(6); // wait for the credit to disappear underground.
			if (!quit)
			{
				mTexts.Remove(obj);
				Destroy(obj);
			}
		}

		/// <summary>
		/// When every entry has been shown, the index wraps to 0, the watched-credits event fires
		/// and 6 more seconds pass. The credits therefore loop for as long as the screen is open.
		/// </summary>
		private IEnumerator spawn()
		{
			yield return new WaitForSeconds(spawnDelay * lineCount);
			if (creditEntriesLine >= creditEntries.Count)
			{
				creditEntriesLine = 0;
				AchievementManager.Instance().EventOnWatchedCredits();
				yield return new WaitForSeconds(6); // wait for the end of the credits to show it entirely.
			}

			if (!quit)
			{
				string line = creditEntries[creditEntriesLine++];
				if (line != null)
				{
					// A line containing '|' is a title: the text after the last '|' is a
					// localization key, and its text and size are used. Other lines are literal
					// text with "@@" as line breaks, optionally followed by U+FFFF and a size.
					// "Programming" followed by U+FFFF and 30 shows at size 30; without the suffix
					// the size is 26.
					string[] split = line.Split('|');
					string text = string.Empty;
					int textSize = 26;
					bool isTitle = (split.Length > 1);

					if (!isTitle)
					{ // not a title
						string[] specialSplit = line.Split('\uFFFF');
						if (specialSplit.Length > 1) // with a size.
						{
							// The size after U+FFFF must be a plain integer. int.Parse throws
							// otherwise, and this spawn chain ends before it schedules the next
							// run.
							textSize = int.Parse(specialSplit[1]);
						}
						text = specialSplit[0].Replace("@@", "\n");

					}
					else
					{ // title
						StringSizePair locale = LocalizationManager.GetInstance().GetLocalizedText( split[split.Length - 1] );
						text = locale.str;
						textSize = locale.fontSize;
					}
					
					GameObject text_go = new GameObject ("Credit");
					TextLabel label = text_go.AddComponent<TextLabel>();
					label.text = text;
					label.characterSize = textSize;
					label.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
					label.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlackInGame");
					label.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
					label.color = new Color(0.47058824f, 0.30980393f, 0.1254902f, 0f);
					label.WrapText = true;
					label.MaxWidth = 270f;
					
					label.Recreate();
					UnityTween tw = text_go.AddComponent<UnityTween>();
					tw = label.textMesh.gameObject.AddComponent<UnityTween>();
					
					// Alpha rises from the label's initial 0 to 1 over the first 0.5 seconds, and
					// a second tween starting at 5.5 seconds brings it back to 0 by 6 seconds.
					// This matches the 6-second rise and the 6-second wait in destroyLater.
					tw.alphas = new TweenAlphaObject[2];
					TweenAlphaObject ta = new TweenAlphaObject();
					
					ta.delay = 0.0f;
					ta.ease = Ease.Linear;
					ta.totalTime = 0.5f;
					ta.tweenValue = 1f;
					tw.alphas[0] = ta;
					
					ta = new TweenAlphaObject();
					ta.delay = 5.5f;
					ta.ease = Ease.Linear;
					ta.totalTime = 0.5f;
					ta.tweenValue = 0f;
					tw.alphas[1] = ta;
					
					// Counted from the finished text, so the next spawn delay grows with this
					// entry's height. Titles also start 5 units higher per line.
					lineCount = label.Text.Split('\n').Length;
					text_go.transform.position = new Vector3(742f, -500f, -455f);
					if (isTitle)
					{
						text_go.transform.position += new Vector3(0, 5 * lineCount, 0);
					}
					tw.positions = new TweenPositionObject[1];
					TweenPositionObject tp = new TweenPositionObject();
					
					tp.delay = 0.0f;
					tp.ease = Ease.Linear;
					tp.totalTime = 6f;
					tp.tweenValue = text_go.transform.position + new Vector3(0, 300f, 0);
					tw.positions[0] = tp;
					
					// Both coroutines run on the manager, because this state is not a
					// MonoBehaviour. The next spawn is scheduled before this label is added to
					// mTexts.
					mm.StartCoroutine(spawn());
					mm.StartCoroutine(destroyLater(text_go));
					
					mTexts.Add(text_go);
				}
			}
		}

		/// <summary>
		/// When the credits were opened from the world map, the flag is cleared and the player
		/// leaves the menu scene. Otherwise the player returns to Extras.
		/// </summary>
		private void OnBackClicked( Button button )
		{
			ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();
			if (param.mCameFromWorldMap)
			{
				param.mCameFromWorldMap = false;
				if (WorldMapPageHandler.Instance().IsLastCinematicJustUnlocked())
				{
					//Cinematics unlocked but not played; go into cinematic.
					param.mGameFinished = true;
					LoadLevelHelper.LoadLevel("MetaGoal");
				}
				else
				{
					LoadLevelHelper.LoadWorldMap();
				}
			}
			else
			{
				mm.ChangeState(new Extra());
			}
		}
		/// <summary>
		/// If the Credits asset is missing, only the title and back button are created; no entries
		/// are loaded, the music is not changed and spawn is never started.
		/// </summary>
		public void EnterState( MenuManager mm )
		{
			this.mm = mm;

			mm.SetTitle( "TITLE_MENU_CREDITS" );
			backButton = mm.CreateBackButton(OnBackClicked);
			
			TextAsset asset = AssetLoader.Load<TextAsset>("Configs/Credits");
			
			if (asset == null)
				return;

			// Splitting on '\n' and '\r' separately turns each CRLF into two entries, the second
			// empty. Empty entries spawn as blank one-line labels that space out the scroll.
			creditEntries = new List<string>(asset.text.Split(new Char [] {'\n', '\r'}));
			// The U+FFFF 22 suffix is the size marker parsed in spawn, so the version line is
			// shown at size 22.
			creditEntries.Add(Settings.LoadVersion() + "\uFFFF22");

			previousBGM = AudioManager.current_BGM;

			// previousBGM is recorded before the switch so LeaveState can restore the track. The
			// volume multiplier is lowered to 0.25 here and reset to 1 there.
			AudioManager.VolumeMultiplier = 0.25f;
			AudioManager.FadeOutBGM(1.0f);
			AudioManager.PlayBGM("chap1");
			AudioManager.FadeInBGM(AudioManager.MusicVolume, 1.0f);

			mm.StartCoroutine(spawn());
		}
		
		public void Update(MenuManager mm)
		{
		}

		public void OnGui(MenuManager eh)
		{
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
		}

		/// <summary>
		/// Text objects are destroyed directly, and quit is set so that any coroutine still pending
		/// returns without acting.
		/// </summary>
		public void LeaveState( MenuManager mm )
		{
			AudioManager.FadeOutBGM(1.0f);
			AudioManager.PlayBGM(previousBGM);
			AudioManager.FadeInBGM(AudioManager.MusicVolume, 1.0f);
			AudioManager.VolumeMultiplier = 1.0f;

			mm.DestroyButton(backButton);
			backButton = null;

			//kill the credits!
			mm.StopCoroutine("spawn");
			mm.StopCoroutine("destroyLater");
			foreach (GameObject o in mTexts)
			{
				GameObject.Destroy(o);
			}
			mTexts.Clear();
			quit = true;
		}
	}
	
	/// <summary>
	/// Main menu with five buttons in slots 0 to 4. While it is shown, it records in the saved
	/// globals whether the player wants the game-center service. Automatic sign-in on entry runs
	/// only if the service is available, the player is not signed in, has opted in and has a
	/// network, and AppleDemoBuild is off.
	/// </summary>
	private class MainMenu : State
	{
		private GameObject playButton = null;
		private GameObject extraButton = null;
		private GameObject profileButton = null;
		private GameObject settingsButton = null;
		private GameObject quitButton = null;

		private MenuManager mm;
		
		public MainMenu(){}
		
		private void OnPlayClicked(Button button)
		{
			mm.StartCoroutine(startPlay());
		}

		/// <summary>
		/// Resume is offered only when a game is saved and the resume is valid. Otherwise, a
		/// freemium profile at or past LastFreemiumLevel gets the first content's store page, not
		/// purchase-only, so the demo button can appear. A freemium profile below that level, or
		/// any profile on the old workflow, goes straight to the first content's world map. All
		/// others see the episode picker.
		/// </summary>
		private IEnumerator startPlay()
		{
			yield return new WaitForSeconds(0.05f); //wait for sound to play a bit
			if (SaveGameGlobals.Instance.CurrentProfile.GameSaved == "None" ||
					!SaveGameGlobals.Instance.CurrentProfile.IsValidResume)
			{
				if (SaveGameGlobals.Instance.isFreemium == 1)
				{
					EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[0]);
					ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
					if (ProgressManager.HighestLevelCompleted >= ConfigSwitcher.WIP.LastFreemiumLevel)
					{
						EtceteraBinding.showActivityView();
						mm.ChangeState(new EpisodeDetail(EpisodesManager.Instance.SelectedContent, new MainMenu(), false));
					}
					else
					{
						LoadLevelHelper.LoadWorldMap();			
					}
				}
				else if (ConfigSwitcher.WIP.IsNewWorkFlowDisabled)
				{
					EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[0]);
					ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
					LoadLevelHelper.LoadWorldMap();			
				}
				else
				{
					mm.ChangeState(new Episodes());
				}
			}
			else
			{
				mm.ChangeState(new ContinueConfirm());
			}
		}
		
		private void OnExtraClicked(Button button)
		{
			mm.ChangeState(new Extra());
		}

		private void OnProfileClicked(Button button)
		{
			mm.ChangeState(new Profile());
		}
		
		private void OnQuitClicked(Button button)
		{
			mm.ChangeState(new QuitConfirm());
		}
		
		private void OnSettingsClicked(Button button)
		{
			mm.ChangeState(new Settings());
		}
		
		private void OnBuyClicked(Button button)
		{
			EtceteraBinding.showActivityView();
			mm.ChangeState(new EpisodeDetail(EpisodesManager.Instance.ContentList[0], new MainMenu(), true));
		}

		public void EnterState( MenuManager mm )
		{
			this.mm = mm;

			mm.SetTitle( "TITLE_MENU_MAIN" );

			int buttonIndex = 0;
			playButton = mm.CreateButton(mm.ButtonPositions[buttonIndex++], "PLAY", OnPlayClicked);
			profileButton = mm.CreateButton(mm.ButtonPositions[buttonIndex++], "CHANGE_PROFILE", OnProfileClicked);
			settingsButton = mm.CreateButton(mm.ButtonPositions[buttonIndex++], "SETTINGS", OnSettingsClicked);
			extraButton = mm.CreateButton(mm.ButtonPositions[buttonIndex++], "EXTRAS", OnExtraClicked);
			quitButton = mm.CreateButton(mm.ButtonPositions[buttonIndex++], "QUIT", OnQuitClicked);

			GameCenterManager.playerAuthenticated += GameCenterPlayerAuthenticated;
			GameCenterManager.playerFailedToAuthenticate += GameCenterPlayerFailedToAuthenticate;
			if( GameCenterBinding.isGameCenterAvailable() && !GameCenterBinding.isPlayerAuthenticated() 
			   && SaveGameGlobals.Instance.PlayerWantsGameCenter == 1  && NetworkUtils.isNetworkAvailable() && !BFGConfig.AppleDemoBuild)
			{
				GameCenterBinding.authenticateLocalPlayer();
			}
		}

		public void Update(MenuManager mm)
		{
		}
		
		/// <summary>
		/// Success turns the preference on and failure turns it off, so after a failed sign-in the
		/// automatic attempt in EnterState stops until the player opts in again from Extras.
		/// </summary>
		private void GameCenterPlayerAuthenticated()
		{
			SaveGameGlobals.Instance.PlayerWantsGameCenter = 1;
			SaveGameGlobals.Instance.Save();
		}
		
		private void GameCenterPlayerFailedToAuthenticate(string error)
		{
			SaveGameGlobals.Instance.PlayerWantsGameCenter = 0;
			SaveGameGlobals.Instance.Save();
		}

		public void OnGui(MenuManager eh)
		{
		}
		
		public void OnHitByRayCast(MenuManager eh)
		{
		}

		/// <summary>
		/// Unsubscribes both handlers, because each MainMenu instance subscribes in EnterState and
		/// a new instance is made on every return to this screen.
		/// </summary>
		public void LeaveState( MenuManager mm )
		{
			mm.DestroyButton(playButton);
			playButton = null;
			mm.DestroyButton(extraButton);
			extraButton = null;
			mm.DestroyButton(profileButton);
			profileButton = null;
			mm.DestroyButton(settingsButton);
			profileButton = null;
			mm.DestroyButton(quitButton);
			quitButton = null;

			GameCenterManager.playerAuthenticated -= GameCenterPlayerAuthenticated;
			GameCenterManager.playerFailedToAuthenticate -= GameCenterPlayerFailedToAuthenticate;
		}
	}

	//
	// "Public" code starts here
	//

	private State mCurrentState = new StateNull();

	/// <summary>
	/// Used for the name-entry field's style and its text cursor.
	/// </summary>
	private static readonly Color textColor = new Color(0.490196078F, 0.019607844F, 0.000000000F, 1.0F);
	
	/// <summary>
	/// Sets ForceAnim on every animation of the GUI manager's cat-eye animation; it needs
	/// mGUIManager, which Start creates.
	/// </summary>
	public void ForceCatEyeAnim()
	{		
        foreach (MenuGUIAnimatedObject.MenuAnimation mna in mGUIManager.GetCatEyeAnimation().mAnimationArray)
        {
            mna.ForceAnim = true;
        }
    }

	/// <summary>
	/// Leaving first lets the old screen free its buttons before the new screen creates its own at
	/// the same positions. A null old or new state skips only that half of the switch.
	/// </summary>
	private void ChangeState( State newState )
	{
		if (mCurrentState != null)
		{
			mCurrentState.LeaveState( this );
		}
		
		mCurrentState = newState;
		
		if (mCurrentState != null)
		{
			mCurrentState.EnterState( this );
		}
	}

	private MenuGUIManager mGUIManager = null;
	
	private GameObject mProfileDisplay = null;

	private TextLabel title;

	/// <summary>
	/// A single title label shared by every screen; SetTitle changes it, and it starts empty.
	/// </summary>
	private void CreateTitle()
	{
		GameObject go = new GameObject("Title");
		go.transform.localPosition = new Vector3(737, -140, 0);
		title = go.AddComponent<TextLabel>();
		title.text = string.Empty;
		title.characterSize = 32;
		title.textFromLocal = false;
		title.textMeshPrefab = "Prefabs/ButtonText";
		title.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		title.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		title.color = new Color(0.49019608f, 0.019607844f, 0f, 1f);
		title.WrapText = false;
		title.MaxWidth = 0f;
		
		title.Recreate();
	}

	/// <summary>
	/// The instance is named BackgroundScene3D so ToggleMenuAssets can find it by that name.
	/// </summary>
	private void Awake()
	{		
		((GameObject)Instantiate(AssetLoader.Load<GameObject>("Prefabs/BackgroundMenu"))).name = "BackgroundScene3D";
	}
	
	/// <summary>
	/// Purchases are synced first, so DLCPurchased is current before any screen reads it, and the
	/// title and profile label exist before any state uses them. mMenuToLoad is read and cleared,
	/// so a later scene load falls back to the default choice. The default is CorruptedWarning,
	/// then EnterName when no profile is current, then MainMenu. EpisodeDetail is entered directly;
	/// every other choice waits in WaitForEndOfAnim.
	/// </summary>
	private void Start()
	{
		RestorePurchases();
		mGUIManager = new MenuGUIManager();
		CreateTitle();
		CreateProfileLabel();

		ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();
		string menuToLoad = param.mMenuToLoad;
		param.mMenuToLoad = string.Empty;
		
		State initialState = null;
		switch (menuToLoad)
		{
			case "Settings": 
				initialState = new Settings();
				break;
			case "Credits":
				initialState = new Credits();
				break;
			case "Extra":
				initialState = new Extra();
				break;
			case "EpisodeDetail":
				ChangeState(new EpisodeDetail(EpisodesManager.Instance.SelectedContent, new MainMenu(), false));
				EtceteraBinding.hideActivityView();
				return;
			case "Episodes":
				initialState = new Episodes();
				break;
			default:
				if (IsSaveCorrupted)
				{
					initialState = new CorruptedWarning();
				}				
				else if (SaveGameGlobals.Instance.CurrentProfile == null)
				{
					initialState = new EnterName(SaveGameGlobals.Instance.CurrentProfileIndex);
				}
				else
				{
					initialState = new MainMenu();
				}
				break;
		}

		WaitForEndOfAnim nextState = new WaitForEndOfAnim( initialState );
		// The GUI manager calls this when its animation ends, which moves from the waiting state
		// to initialState.
		mGUIManager.endOfAnimation = nextState.EndOfAnim;
		ChangeState(nextState);
		EtceteraBinding.hideActivityView();
	}

	/// <summary>
	/// Makes the same checks as CorruptedWarning.EnterState, but only reads the data and stops at
	/// the first corrupted record.
	/// </summary>
	private bool IsSaveCorrupted
	{
		get
		{
			if (SaveGameGlobals.Instance.IsCorrupted)
			{
				return true;
			}
			foreach (SaveGameProfile profile in SaveGameGlobals.Instance.Profiles.Values)
			{
				if (profile.IsCorrupted)
				{
					return true;
				}
				foreach (SaveGameProfileEpisode episode in profile.Episodes.Values)
				{
					if (episode.IsCorrupted)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// Forwards the frame to the current screen first, then updates the GUI manager created in
	/// Start.
	/// </summary>
	private void Update()
	{
		mCurrentState.Update(this);
		
		mGUIManager.Update();
	}
	
	IEnumerator invalidateBFGButtons ()
	{
		yield return new WaitForSeconds(0.0f); //used 0 seconds for instant activation after 1 frame wait
		SetBFGButtonsVisible(true);
	}

	/// <summary>
	/// Six slots, 64 units apart, from y 196 to 516; screens index them directly, and slot 4 is
	/// (620, 452).
	/// </summary>
	readonly Vector2[] ButtonPositions = new Vector2[]
	{
		new Vector2(620, 196),
		new Vector2(620, 260),
		new Vector2(620, 324),
		new Vector2(620, 388),
		new Vector2(620, 452),
		new Vector2(620, 516)
	};

	private bool bfgButtonVisible = false;

	private void OnRateClicked(Button button)
	{
		BFGAdBinding.Stop();
		FlurryLibBinding.LogEvent("RATING_MENU_PRESSED");
		ChangeState(new RateScreen(new MainMenu()));
	}

	private void OnSplashClicked(Button button)
	{
		if (!NetworkUtils.isNetworkAvailable())
		{
			EtceteraBinding.showAlertWithTitleMessageAndButton(LocalizationManager.GetInstance().GetLocalizedText("NETWORK_UNAVAILABLE_TITLE").str,
			                                                   LocalizationManager.GetInstance().GetLocalizedText("NETWORK_UNAVAILABLE_BODY").str,
			                                                   LocalizationManager.GetInstance().GetLocalizedText("NETWORK_UNAVAILABLE_BUTTON").str);
		}
		else
		{
			StartCoroutine(invalidateBFGButtons());
			BFGAdBinding.Stop();
			FlurryLibBinding.LogEvent("SPLASH_PRESSED");
			BFGSplashBinding.StartSplash();
		}
	}

	#region share by e-mail
	
	/// <summary>
	/// The mail composer's result handler stays subscribed for as long as this component is
	/// enabled.
	/// </summary>
	private void OnEnable()
	{
		EtceteraManager.mailComposerFinished += mailComposerFinished;
	}

	private void OnDisable()
	{
		BFGAdBinding.Stop();
		EtceteraManager.mailComposerFinished -= mailComposerFinished;

	}

	/// <summary>
	/// A sent mail is logged; StartAdIfRequired runs whatever the result.
	/// </summary>
	private void mailComposerFinished(string result)
	{
		if (result == "Sent")
		{
			FlurryLibBinding.LogEvent("TELL_A_FRIEND_SENT");
		}
		StartAdIfRequired();
	}

	#endregion

	void CreateRateAndSplashButtons()
	{
	}

	GameObject CreateEpisodeButton(Vector2 position, string locale, Button.ButtonEmptyDelegate buttonDelegate, EpisodesManager.GameContent content)
	{
		return CreateEpisodeButton(position, LocalizationManager.GetInstance().GetLocalizedText( locale ), buttonDelegate, content);
	}
	
	/// <summary>
	/// Owned content, or the first content whatever its state, gets a second line with the
	/// profile's completion percent. Owned content at 42 shows the name, a line break, then 42%.
	/// The sprites are always the _0 set.
	/// </summary>
	GameObject CreateEpisodeButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate, EpisodesManager.GameContent content)
	{
		GameObject obj = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
		Button button = obj.GetComponent<Button>();
		
		string combo = string.Empty;
		string text = locale.str;
		if(SaveGameGlobals.Instance.DLCPurchased[content.SaveGameIndex] == 1 || content.SaveGameIndex == 0)
		{
			combo = ProgressManager.GetEpisodePercent(SaveGameGlobals.Instance.CurrentProfile, content.SaveGameIndex);
			text = locale.str + "\n" + combo + "%";
		}
		
		button.Init("buy_it_now_button_up_0",
		            "buy_it_now_button_down_0",
		            "buy_it_now_button_over_0",
		            "buy_it_now_button_disabled_0",
		            position,
		            string.Empty,
		            0,
		            true /*audio*/,
		            false,
		            false,
		            string.Empty,
		            string.Empty,
		            CreateEpisodeTextLabelForButton(text));
		
		button.OnButtonClicked += OnButtonClick;
		button.OnButtonClicked += buttonDelegate;
		return obj;
	}
	
	/// <summary>
	/// Unlike CreateTextLabelForButton, the size is fixed at 28 and a multi-line prefab is used,
	/// because the text may hold a line break.
	/// </summary>
	private static Button.TextLabel CreateEpisodeTextLabelForButton(string locale)
	{           
		Button.TextLabel textLabel = new Button.TextLabel();
		textLabel.characterSize = 28;
		textLabel.text = locale;
		textLabel.color = new Color(0.49019608f, 0.019607844f, 0f);
		textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphMiddleCenter";
		textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		textLabel.position = new Vector2(0, 0);
		textLabel.pressedPositionScale = 0.9f;
		textLabel.pressedScale = 0.9f;
		textLabel.textFromLocal = false;
		return textLabel;
	}
	
	void DestroyRateAndSplashButtons()
	{
	}
	
	GameObject CreateSplashButton(Vector2 position, Button.ButtonEmptyDelegate buttonDelegate)
	{
		return CreateSplashButton(position, new StringSizePair(string.Empty, 0), buttonDelegate);
	}
	
	GameObject CreateSplashButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate)
	{
		GameObject obj = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
		Button button = obj.GetComponent<Button>();
		
		button.Init("isplash",
		            "isplash_down",
		            "isplash",
		            "isplash",
		            position,
		            string.Empty,
		            0,
		            true /*audio*/,
		            false,
		            false,
		            string.Empty,
		            string.Empty,
		            CreateTextLabelForButton(locale));
		
		button.OnButtonClicked += OnButtonClick;
		button.OnButtonClicked += buttonDelegate;
		return obj;
	}
	
	GameObject CreateRateButton(Vector2 position, Button.ButtonEmptyDelegate buttonDelegate)
	{
		return CreateRateButton(position, new StringSizePair(string.Empty, 0), buttonDelegate);
	}
	
	GameObject CreateRateButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate)
	{
		GameObject obj = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
		Button button = obj.GetComponent<Button>();
		
		button.Init("icon_caveman",
		            "icon_caveman",
		            "icon_caveman",
		            "icon_caveman",
		            position,
		            string.Empty,
		            0,
		            true /*audio*/,
		            false,
		            false,
		            string.Empty,
		            string.Empty,
		            CreateTextLabelForButton(locale));
		
		button.OnButtonClicked += OnButtonClick;
		button.OnButtonClicked += buttonDelegate;
		return obj;
	}
	
	/// <summary>
	/// Overloads that take a string treat it as a localization key and resolve it before the button
	/// is built.
	/// </summary>
	GameObject CreateButton(Vector2 position, string locale, Button.ButtonEmptyDelegate buttonDelegate)
	{
		return CreateButton(position, LocalizationManager.GetInstance().GetLocalizedText( locale ), buttonDelegate);
	}
	
	GameObject CreateBFGButton(Vector2 position, string locale, Button.ButtonEmptyDelegate buttonDelegate)
	{
		return CreateBFGButton(position, LocalizationManager.GetInstance().GetLocalizedText(locale), buttonDelegate);
	}
	
	GameObject CreateBuyItNowButton(Vector2 position, string locale, Button.ButtonEmptyDelegate buttonDelegate, EpisodesManager.GameContent content)
	{
		return CreateBuyItNowButton(position, LocalizationManager.GetInstance().GetLocalizedText(locale), buttonDelegate, content);
	}

	/// <summary>
	/// Sprite names carry the content's SaveGameIndex, so index 1 uses buy_it_now_button_up_1 and
	/// its sibling sprites. A null delegate, as EpisodeDetail passes, leaves only the click sound
	/// attached.
	/// </summary>
	GameObject CreateBuyItNowButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate, EpisodesManager.GameContent content)
	{		
		GameObject obj = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
		Button button = obj.GetComponent<Button>();
		Button.TextLabel textLabel = CreateTextLabelForButton(locale);
		textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphMiddleCenter";
	
		button.Init("buy_it_now_button_up_" + content.SaveGameIndex,
		            "buy_it_now_button_down_" + content.SaveGameIndex,
		            "buy_it_now_button_over_" + content.SaveGameIndex,
		            "buy_it_now_button_disabled_" + content.SaveGameIndex,
		            position,
		            string.Empty,
		            0,
		            true /*audio*/,
		            false,
		            false,
		            string.Empty,
		            string.Empty,
		            textLabel);
		button.OnButtonClicked += OnButtonClick;
		button.OnButtonClicked += buttonDelegate;
		return obj;
	}

	GameObject CreateMediumButton(Vector2 position, string locale, Button.ButtonEmptyDelegate buttonDelegate)
	{
		return CreateMediumButton(position, LocalizationManager.GetInstance().GetLocalizedText(locale), buttonDelegate);
	}
	
	GameObject CreateMediumButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate)
	{		
		GameObject obj = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
		Button button = obj.GetComponent<Button>();
		
		button.Init("button_main_medium_normal",
		            "button_main_medium_down",
		            "button_main_medium_rollover",
		            "button_main_medium_disable",
		            position,
		            string.Empty,
		            0,
		            true /*audio*/,
		            false,
		            false,
		            string.Empty,
		            string.Empty,
		            CreateTextLabelForButton(locale));
		
		button.OnButtonClicked += OnButtonClick;
		button.OnButtonClicked += buttonDelegate;
		return obj;
	}
	
	/// <summary>
	/// Every factory subscribes OnButtonClick before the caller's delegate, so the click sound is
	/// invoked before any state change the delegate makes.
	/// </summary>
	GameObject CreateButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate)
	{		
		GameObject obj = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
		Button button = obj.GetComponent<Button>();
		
		button.Init("button_main_big_normal",
		            "button_main_big_down",
		            "button_main_big_rollover",
		            "button_main_big_disable",
		            position,
		            string.Empty,
		            0,
		            true /*audio*/,
		            false,
		            false,
		            string.Empty,
		            string.Empty,
		            CreateTextLabelForButton(locale));
		
		button.OnButtonClicked += OnButtonClick;
		button.OnButtonClicked += buttonDelegate;
		return obj;
	}

	/// <summary>
	/// Builds the same big button as CreateButton.
	/// </summary>
	GameObject CreateBFGButton(Vector2 position, StringSizePair locale, Button.ButtonEmptyDelegate buttonDelegate)
	{
		return CreateButton(position, locale, buttonDelegate);
	}
	
	/// <summary>
	/// Every back button sits at the fixed point (651, 517) with the RETURN_TO_MENU caption,
	/// outside the ButtonPositions column.
	/// </summary>
	GameObject CreateBackButton(Button.ButtonEmptyDelegate buttonDelegate)
	{
		GameObject obj = Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
		Button button = obj.GetComponent<Button>();
		
		button.Init("button_main_medium_normal",
		            "button_main_medium_down",
		            "button_main_medium_rollover",
		            "button_main_medium_disable",
					new Vector2(651, 517),
		            string.Empty,
		            0,
		            true /*audio*/,
		            false,
		            false,
		            string.Empty,
		            string.Empty,
		            CreateTextLabelForButton(LocalizationManager.GetInstance().GetLocalizedText( "RETURN_TO_MENU" )));
		
		button.OnButtonClicked += OnButtonClick;
		button.OnButtonClicked += buttonDelegate;
		return obj;
	}

	/// <summary>
	/// Null is ignored, so screens can pass optional buttons without checking. FreeButton runs
	/// before Destroy, while the object still exists.
	/// </summary>
	void DestroyButton(GameObject buttonObject)
	{
		if (buttonObject == null)
			return;
		Button button = buttonObject.GetComponent<Button>();
		button.FreeButton();

		Destroy(buttonObject);
	}
	
	/// <summary>
	/// Same contract as DestroyButton, for CheckboxButton objects.
	/// </summary>
	void DestroyCheckbox(GameObject buttonObject)
	{
		if (buttonObject == null)
			return;
		CheckboxButton button = buttonObject.GetComponent<CheckboxButton>();
		button.FreeButton();

		Destroy(buttonObject);	
	}
	
	/// <summary>
	/// The size comes from the StringSizePair, so each localized entry sets its own font size.
	/// textFromLocal is false because the string is already resolved.
	/// </summary>
	private static Button.TextLabel CreateTextLabelForButton(StringSizePair locale)
	{		
		Button.TextLabel textLabel = new Button.TextLabel();
		textLabel.characterSize = locale.fontSize;
		textLabel.text = locale.str;
		textLabel.color = new Color(0.49019608f, 0.019607844f, 0f);
		textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		textLabel.position = new Vector2(0, 0);
		textLabel.pressedPositionScale = 0.9f;
		textLabel.pressedScale = 0.9f;
		textLabel.textFromLocal = false;
		return textLabel;
	}

	/// <summary>
	/// Formats CURRENT_PROFILE_ON_WAX with the profile name as {0} and the progress as {1}, rounded
	/// and clamped to 0..100. With the cap below, 99.85 shows as 99. With no current profile the
	/// name is empty, and the progress lookup still receives that null profile.
	/// </summary>
	private void CreateProfileLabel()
	{
		StringSizePair locale = LocalizationManager.GetInstance().GetLocalizedText( "CURRENT_PROFILE_ON_WAX" );
		
		float progress = ProgressManager.GetProfileProgressPercent(SaveGameGlobals.Instance.CurrentProfile);
		if ( progress < 100 && progress > 99 ) // HACK: Would rather have 99% than 100% if it is 99.8523%
        {
			progress = 99;
        }
        
		string computed;
		if (SaveGameGlobals.Instance.CurrentProfile != null)
		{
			computed = string.Format(locale.str, SaveGameGlobals.Instance.CurrentProfile.ProfileName, Mathf.Clamp(Mathf.RoundToInt(progress), 0, 100));
		}
		else
		{
			computed = string.Format(locale.str, string.Empty, Mathf.Clamp(Mathf.RoundToInt(progress), 0, 100));
		}
		
		float offset = 0;
		mProfileDisplay = new GameObject("ProfileLabel");
		mProfileDisplay.transform.localPosition = new Vector3(400, -691 + offset, 0);
		TextLabel text = mProfileDisplay.AddComponent<TextLabel>();
		text.text = computed;
		text.characterSize = locale.fontSize;
		text.textFromLocal = false;
		text.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
		text.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		text.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		text.color = new Color(0.45882353f, 0f, 0f, 1f);
		text.WrapText = false;
		text.MaxWidth = 0f;
		
		text.Recreate();
	}
	
	/// <summary>
	/// Rounds and clamps the percent in the same way and reads CurrentProfile directly, so a
	/// profile must be current; it is called after a profile is chosen or named.
	/// </summary>
	private void UpdateProfileLabel()
	{
		StringSizePair locale = LocalizationManager.GetInstance().GetLocalizedText( "CURRENT_PROFILE_ON_WAX" );
		string computed = string.Format(locale.str, SaveGameGlobals.Instance.CurrentProfile.ProfileName, 
		                                Mathf.Clamp(Mathf.RoundToInt(ProgressManager.GetProfileProgressPercent(SaveGameGlobals.Instance.CurrentProfile)), 0, 100));
		mProfileDisplay.GetComponent<TextLabel>().text = computed;
		mProfileDisplay.GetComponent<TextLabel>().Recreate();
	}

	/// <summary>
	/// An empty key turns localization off, so the title shows nothing. Any other value is treated
	/// as a localization key.
	/// </summary>
	private void SetTitle( string locale )
	{
		title.textFromLocal = (locale != string.Empty);
		title.Text = locale;
	}

	/// <summary>
	/// Click sound attached first to every button made by the manager's factories.
	/// </summary>
	private void OnButtonClick( Button button )
	{
		AudioManager.PlaySFX("001_menu_button_click");
	}
	
	private void OnGUI()
	{
		mCurrentState.OnGui(this);
	}
	
	/// <summary>
	/// Forwarded to the current screen; only EnterName passes it further, to its platform
	/// implementation.
	/// </summary>
	private void OnHitByRayCast()
	{
		mCurrentState.OnHitByRayCast(this);
	}

	private HashSet<Renderer> rend = new HashSet< Renderer >();
	
	/// <summary>
	/// Collects the renderers under 3DObjectContainer, the background and the profile label into
	/// rend, which keeps everything ever gathered. Each call then sets all of them to the same
	/// visibility and tells both sprite managers to force their renderers off while hidden.
	/// Destroyed renderers compare equal to null in Unity and are skipped.
	/// </summary>
	private void ToggleMenuAssets(bool visible)
	{
		Renderer[] renderer = GameObject.Find("3DObjectContainer").GetComponentsInChildren<Renderer>();
		foreach( Renderer r in renderer )
		{
			rend.Add( r );
		}
		
		rend.Add(GameObject.Find("BackgroundScene3D").renderer);

		rend.Add(GameObject.Find("ProfileLabel").GetComponentInChildren<Renderer>());
		
		GameObject.Find("Configs/SpriteSets/MainMenuAnim").GetComponent<SpriteManager>().forceDisabledrenderers = !visible;
		GameObject.Find("Configs/SpriteSets/MainMenu").GetComponent<SpriteManager>().forceDisabledrenderers = !visible;
		
		foreach( Renderer r in rend )
		{
			if (r != null)
				r.enabled = visible;
		}
	}
	
	public void SetBFGButtonsVisible(bool visible)
	{
	}
	
	/// <summary>
	/// Ads run only when bfgButtonVisible is set and the first content is not purchased; otherwise
	/// they are stopped.
	/// </summary>
	public void StartAdIfRequired()
	{
		if (bfgButtonVisible && SaveGameGlobals.Instance.DLCPurchased[0] == 0)
		{
			BFGAdBinding.Start();
		}
		else
		{
			BFGAdBinding.Stop();			
		}
	}
	
	/// <summary>
	/// Marks as purchased each content whose product identifier appears among the saved
	/// transactions, and saves only if at least one flag went from 0 to 1. Entries already owned
	/// are left alone, so repeated calls from Start and EpisodeDetail.LeaveState write nothing new.
	/// </summary>
	private static void RestorePurchases()
	{
		List<StoreKitTransaction> transactions = StoreKitBinding.getAllSavedTransactions();
		bool hasChanged = false;
		foreach (StoreKitTransaction t in transactions)
		{
			foreach(EpisodesManager.GameContent e in EpisodesManager.Instance.ContentList)
			{
				if (SaveGameGlobals.Instance.DLCPurchased[e.SaveGameIndex] == 0 && e.ProductIdentifier == t.productIdentifier)
				{
					hasChanged = true;
					SaveGameGlobals.Instance.DLCPurchased[e.SaveGameIndex] = 1;
				}
			}
		}
		if (hasChanged)
		{
			SaveGameGlobals.Instance.Save();
		}
	}
}
