/*
 * Tints a set of registered materials over time through one lazily created handler that passes
 * every event to its current state object. SetLevel runs on each level load and picks a
 * progressive tint for one level and no tint for the others. ChangeState always runs LeaveState on
 * the old state before EnterState on the new one. The progressive state blends RGB by
 * ResourceManager's progress and registers a scenario callback once a scenario is active. An
 * eclipsedone command then starts a five-unit fade to white, and white is held after the fade
 * ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class EclipseComponent: MonoBehaviour {
}

public class EclipseHandler
{
	private EclipseHandler()
	{
	}
	
	/// <summary>
	/// Created on the first call to Instance and never reset, so every caller shares one handler,
	/// one material set and one state.
	/// </summary>
	static private EclipseHandler mInstance = null;
	static public EclipseHandler Instance()
	{
		if(mInstance == null)
			mInstance = new EclipseHandler();
		return mInstance;
	}
	
	private interface State
	{
		void EnterState(EclipseHandler eh);
		void Update(EclipseHandler eh);
		void LeaveState(EclipseHandler eh);
		/// <summary>
		/// Called after the material is already in AffectedMaterials, so a state can tint a late
		/// arrival to match the others.
		/// </summary>
		void MaterialAdded(EclipseHandler eh, Material material);
		/// <summary>
		/// Raised from the scenario callback; only the progressive state acts on it.
		/// </summary>
		void EclipseTerminated(EclipseHandler eh);
	}
	
	/// <summary>
	/// No tint: materials keep whatever colour they have when this state is entered.
	/// </summary>
	private class StateIdle: State
	{
		public StateIdle() {}
		
		public void EnterState(EclipseHandler eh) {}
		public void Update(EclipseHandler eh) {}
		public void LeaveState(EclipseHandler eh) {}
		
		public void MaterialAdded(EclipseHandler eh, Material material) {}
		public void EclipseTerminated(EclipseHandler eh) {}
	}
	
	private class StateConstantColor: State
	{
		private Color color = new Color(1,1,1,1);
		
		public StateConstantColor(Color color)
		{
			this.color = color;
		}
		
		public void EnterState(EclipseHandler eh)
		{
			// Only RGB changes, so each material keeps its own alpha.
			foreach(Material m in eh.AffectedMaterials)
			{
				m.color = new Color(color.r, color.g, color.b, m.color.a);
			}
		}
		
		public void Update(EclipseHandler eh) {}
		public void LeaveState(EclipseHandler eh) {}
		
		public void MaterialAdded(EclipseHandler eh, Material material)
		{
			material.color = color;
		}
		
		public void EclipseTerminated(EclipseHandler eh) {}
	}
	
	private class StateProgressiveColor: State
	{
		private Color start = new Color(1,1,1,1);
		private Color end = new Color(1,1,1,1);
		
		public StateProgressiveColor(Color start, Color end)
		{
			this.start = start;
			this.end = end;
		}
		
		/// <summary>
		/// Linear blend from start to end by the level progress, with no clamping. With the level
		/// 13 colours and a progress of 0.5, red is 0.5*(71-173)/255 + 173/255 = 122/255. The
		/// returned alpha stays 0.
		/// </summary>
		private Color CurrentColor()
		{
			float longtimeProgress = ResourceManager.Instance().GetProgress();
			
			Color color = new Color();
			color.r = longtimeProgress*(end.r-start.r) + start.r;
			color.g = longtimeProgress*(end.g-start.g) + start.g;
			color.b = longtimeProgress*(end.b-start.b) + start.b;
			return color;
		}
		
		public void EnterState(EclipseHandler eh)
		{
			Update(eh);
		}
		
		/// <summary>
		/// Keeps the callback from being registered twice. Registration waits for an active
		/// scenario, which may come later than EnterState.
		/// </summary>
		private bool addedToScenario = false;
		public void Update(EclipseHandler eh)
		{
			if(addedToScenario == false && ScenarioManager.ScenarioActivated)
			{
				ScenarioManager.RegisterCommand(new ScenarioManager.ScenarioCommandDelegate(eh.EclipseTerminated));
				addedToScenario = true;
			}
			Color color = CurrentColor();
			foreach(Material m in eh.AffectedMaterials)
			{
				m.color = new Color(color.r, color.g, color.b, m.color.a);
			}
		}
		
		public void LeaveState(EclipseHandler eh)
		{
			if(addedToScenario)
			{
				// A new delegate over the same instance and method compares equal in C#, so it
				// matches the one passed to RegisterCommand.
				ScenarioManager.UnregisterCommand(new ScenarioManager.ScenarioCommandDelegate(eh.EclipseTerminated));
			}
		}
		
		public void MaterialAdded(EclipseHandler eh, Material material)
		{
			Color color = CurrentColor();
			material.color = new Color(color.r, color.g, color.b, material.color.a);
		}
		
		public void EclipseTerminated(EclipseHandler eh)
		{
			// The fade starts from the colour shown right now, so there is no jump. ChangeState
			// runs this state's LeaveState first, which unregisters the callback.
			eh.ChangeState(new StateTerminateEclipse(CurrentColor(), 5.0f));
		}
	}
	
	private class StateTerminateEclipse: State
	{
		private Color start = new Color(1,1,1,1);
		/// <summary>
		/// The constructor never sets end, so the fade always finishes at white (1,1,1,1).
		/// </summary>
		private Color end = new Color(1,1,1,1);
		private Timer timer = new Timer();
		private float duration = 1.0f;
		
		public StateTerminateEclipse(Color start, float duration)
		{
			this.start = start;
			this.duration = duration;
		}
		
		private Color CurrentColor()
		{
			// Fraction of the duration elapsed, capped at 1. With a duration of 5 and getTime at
			// 2.5 it is 0.5, halfway from start to white.
			float longtimeProgress = Mathf.Min(timer.getTime()/duration, 1.0f);
			
			Color color = new Color();
			color.r = longtimeProgress*(end.r-start.r) + start.r;
			color.g = longtimeProgress*(end.g-start.g) + start.g;
			color.b = longtimeProgress*(end.b-start.b) + start.b;
			return color;
		}
		
		public void EnterState(EclipseHandler eh)
		{
			// The timer starts on entry, so the fade is measured from the eclipsedone command.
			timer.startTime();
			foreach(Material m in eh.AffectedMaterials)
			{
				// Like the other states only RGB is set; start carries a zero alpha.
				m.color = new Color(start.r, start.g, start.b, m.color.a);
			}
		}
		
		public void Update(EclipseHandler eh)
		{
			timer.Update();
			Color color = CurrentColor();
			foreach(Material m in eh.AffectedMaterials)
			{
				m.color = new Color(color.r, color.g, color.b, m.color.a);
			}

			// Colours are written first with progress capped at 1, so the last frame already shows
			// end before the switch to a constant end colour.
			if(timer.getTime() > duration)
			{
				eh.ChangeState(new StateConstantColor(end));
			}
		}
		public void LeaveState(EclipseHandler eh) {}
		
		public void MaterialAdded(EclipseHandler eh, Material material)
		{
			Color color = CurrentColor();
			material.color = new Color(color.r, color.g, color.b, material.color.a);
		}
		
		public void EclipseTerminated(EclipseHandler eh) {}
	}
	
	/// <summary>
	/// LeaveState on the old state finishes before the new state becomes current, so callbacks are
	/// unregistered before the next EnterState writes colours.
	/// </summary>
	private void ChangeState(State newState)
	{
		if(mCurrentState != null)
			mCurrentState.LeaveState(this);
		mCurrentState = newState;
		if(mCurrentState != null)
			mCurrentState.EnterState(this);
	}
	
	private State mCurrentState = new StateIdle();
	
	/// <summary>
	/// Static so it can be called without a reference; it forwards to the shared instance.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		Instance().SetLevel();
	}
	
	public void SetLevel()
	{
		// In the level editor the current state is left unchanged.
		if(ConfigSwitcher.IsLevelEditor)
			return;
		
		Color start = new Color(173f/255f, 193f/255f, 253f/255f, 1);
		Color end = new Color(71f/255f, 101f/255f, 185f/255f, 1);
		
		ParamsObject po = LoadLevelHelper.GetOrCreateParamObject();
		// Level 13 plays under an eclipse that darkens with the level time until the scenario's
		// eclipsedone; every other level keeps its materials' own colours.
		ChangeState(po.mLevelToLoad == 13 ? (State)new StateProgressiveColor(start, end) : new StateIdle());
	}
	
	/// <summary>
	/// A set, so registering the same material twice keeps one entry, though MaterialAdded still
	/// runs again.
	/// </summary>
	public HashSet<Material> AffectedMaterials = new HashSet<Material>();
	
	// these functions are called by objects containing shaders affected by the eclipse anim
	public void RegisterMaterial(Material material)
	{
		AffectedMaterials.Add(material);
		// Tints the newcomer to the current state's colour at once instead of waiting for the next
		// Update.
		mCurrentState.MaterialAdded(this, material);
	}
	
	public void UnregisterMaterial(Material material)
	{
		// Removing an unknown material does nothing, and a removed material keeps the last colour
		// written to it.
		AffectedMaterials.Remove(material);
	}
	
	public void ClearMaterials()
	{
		// The scene is changing: the materials go and the eclipse with them, so the next scene's
		// sheets keep their colours until SetLevel names the eclipse level again.
		AffectedMaterials.Clear();
		ChangeState(new StateIdle());
	}
	
	/// <summary>
	/// Nothing in this class runs per frame by itself, so the progressive and fading tints only
	/// advance when this is called each frame.
	/// </summary>
	public void Update()
	{
		mCurrentState.Update(this);
	}
	
	/// <summary>
	/// Scenario callback registered by the progressive state. Other command types and actions are
	/// ignored, and the action is lowercased so eclipsedone matches in any case.
	/// </summary>
	private void EclipseTerminated(ScenarioManager.ScenarioCommand command)
	{
		var eclipseCommand = command as ScenarioManager.ScenarioCommand.Simple;
		if(eclipseCommand == null)
			return;
		else if(eclipseCommand.Action.ToLower()  == "eclipsedone")
		{
			mCurrentState.EclipseTerminated(this);
			// The sound plays whenever the command arrives, even if the current state ignores it.
			AudioManager.PlaySFX("PR_Victory");
		}
	}
}
