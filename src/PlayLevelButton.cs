/*
 * Play button that sends a PlayClicked scenario trigger, then forwards its click to the last radio
 * button reported through RadioButtonIsSelected.
 */
using UnityEngine;

[RequireComponent(typeof(Button))]
public class PlayLevelButton : MonoBehaviour
{
	GameObject selectedButton = null;

	void OnButtonClicked()
	{
		ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.PlayClicked());
		this.selectedButton.SendMessage("OnButtonClicked");
	}

	void RadioButtonIsSelected (object obj)
	{
		selectedButton = (obj as RadioButton).gameObject;
	}
}
