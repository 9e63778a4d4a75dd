/*
 * Forwards a button click to ScenarioManager.SkipScenario, skipping the current scenario.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;

public class SkipScript : MonoBehaviour {

	#region Methodes
	
	[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
	public void OnButtonClicked() {
		ScenarioManager.SkipScenario();
	}
	
	#endregion
}
