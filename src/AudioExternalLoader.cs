/*
 * When the version tag is AUDIO, loads every .ogg file in an ExternalSounds folder into a table of
 * clips keyed by file name without extension; otherwise the object is deactivated. The object
 * survives scene loads and reloads on Awake and on each S key press. RefreshExternalSound gathers
 * the names and starts LoadExternalFile, which loads them one at a time through the component's
 * audio source, and mIsSoundLoading blocks a second refresh until that pass ends.
 */
using UnityEngine;
using System.Collections;
using System;

public class AudioExternalLoader : MonoBehaviour
{
	Hashtable mSoundsLoadedExternally = new Hashtable();
	//Solve recycling bug
	private bool mIsSoundLoading = false;
	GUIText mLoadingText = null;

	// reload sounds from external data every reset
	void Awake () {
		if (ConfigSwitcher.VersionTag == "AUDIO") {
			DontDestroyOnLoad(this.gameObject);

			mLoadingText = GetComponentInChildren<GUIText>();
			RefreshExternalSound();
		} else {
			this.gameObject.active = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.S)) {
			RefreshExternalSound();
		}
	}
	
	public IEnumerator LoadExternalFile(string[] names, string wwwPath)
	{
		foreach (string soundName in names ){
			WWW www = new WWW (wwwPath + soundName + ".ogg") ;
			audio.clip = www.GetAudioClip (false);
			// Polls in 0.1 second steps until the clip reports a positive length and is ready to
			// play.
			while (!audio.clip.isReadyToPlay && audio.clip.length>0 || audio.clip.length <=0) {
				yield return new WaitForSeconds(0.1f);
			}
			// Hashtable.Add throws on a duplicate key; the Clear in RefreshExternalSound keeps
			// names from the previous pass out of the table.
			mSoundsLoadedExternally.Add(soundName, audio.clip);
		}

		mIsSoundLoading = false;
		StopCoroutine("RefreshExternalSound");
		mLoadingText.enabled = false;
	}
	
	public void RefreshExternalSound()
	{
		if ( !mIsSoundLoading ) {
			mIsSoundLoading = true;
			mLoadingText.enabled = true;
			mSoundsLoadedExternally.Clear();
			String urlPath = string.Empty;
			String folderName = string.Empty;
			
			//If it is inside unity : Application => Unisy/ExternalSound 
			
			if (ConfigSwitcher.IsUnityEditor) {
				// In the editor dataPath is the Assets folder, so the sounds sit beside it in the
				// project folder; a player uses the process working directory.
				urlPath = "file://" + UnityEngine.Application.dataPath + "/../ExternalSounds/" ;
			}else{
				urlPath = "file://" + System.Environment.CurrentDirectory + "/ExternalSounds/" ;
			}

			//Registering the actual folderName
			if (ConfigSwitcher.IsUnityEditor) {
				folderName = UnityEngine.Application.dataPath + "/../ExternalSounds/" ;
			} else {
				folderName = System.Environment.CurrentDirectory + "/ExternalSounds/" ;
			}

			//Must make sure that the Directory exist
			if (!System.IO.Directory.Exists (folderName)) {
				// Resetting the flag lets a later S press retry once the folder exists.
				mIsSoundLoading = false;
				return;
			}
			
			// Gather all the OGG Files
			string[] allSounds = System.IO.Directory.GetFiles(folderName, "*.ogg");
			for (int i=0; i<allSounds.Length; ++i) {
				allSounds[i] = System.IO.Path.GetFileNameWithoutExtension(allSounds[i]);
			}
			
			StartCoroutine(LoadExternalFile(allSounds, urlPath));
		}
	}
	
	public AudioClip GetAudioClip (string SoundName) {
		if (mSoundsLoadedExternally.ContainsKey (SoundName)) {
			return mSoundsLoadedExternally [SoundName] as AudioClip;
		} else {
			return null;
		}
	}
}
