using UnityEngine;

/// <summary>
/// Added to the HUD MENU button: a click opens the pause menu, as Escape does in PauseEventListener.
/// </summary>
public class QuitToMenu : MonoBehaviour
{
	void OnButtonClicked()
	{
		if (!PauseManager.Instance().IsPauseActivated() && !ObjectiveManager.LevelCompleted)
		{
			PauseManager.Instance().ActivatePause();
		}
	}
}
