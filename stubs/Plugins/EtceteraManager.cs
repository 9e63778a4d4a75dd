// Stands in for the Prime31 Etcetera plugin's event manager (iOS native callbacks).
using System;
using UnityEngine;

public class EtceteraManager : MonoBehaviour
{
	public static event Action<string> mailComposerFinished;
}
