// Stands in for the Prime31 Etcetera plugin (iOS alerts, activity view, mail composer): logs only.
using UnityEngine;

public static class EtceteraBinding
{
	public static void showActivityView()
	{
		Debug.Log("Etcetera: showActivityView");
	}

	public static void hideActivityView()
	{
		Debug.Log("Etcetera: hideActivityView");
	}

	public static void showAlertWithTitleMessageAndButton(string title, string message, string buttonTitle)
	{
		Debug.Log("Etcetera alert: " + title + " / " + message + " [" + buttonTitle + "]");
	}

	public static bool isEmailAvailable()
	{
		return false;
	}

	public static void showMailComposer(string toAddress, string subject, string body, bool isHTML)
	{
		Debug.Log("Etcetera: mail composer to '" + toAddress + "': " + subject);
	}
}
