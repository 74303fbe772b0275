/*
 * Holds two alternative start-up handlers for the "Preload" message; each subscribes in Awake and
 * unsubscribes in OnDestroy. PreLoaderMobile drops to the lowest quality level, immediately for
 * one device model, and loads City_Mobile. PreLoaderMobile_GooglePlay first makes sure the main
 * expansion OBB exists on Android, fetching it and polling every half second while a spinner
 * shows. It then applies the same low settings and loads City_Mobile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreLoaderMobile : MonoBehaviour {
	void Awake ()
	{
		if (IsDeviceGalaxyTab3_10()) {
			QualitySettings.SetQualityLevel(0);   // Set the minimum quality level for the device.
		}

		Messenger.AddListener("Preload", OnPreload );
	}

	private bool IsDeviceGalaxyTab3_10() {
		return ( SystemInfo.deviceModel.IndexOf("GT-P5210") != -1 );
    }

	void OnDestroy()
	{
		Messenger.RemoveListener( "Preload",OnPreload );
	}
	
	void OnPreload()
	{
		QualitySettings.SetQualityLevel(0, true);
		Application.targetFrameRate = 30;
        QualitySettings.vSyncCount = 0;
        QualitySettings.antiAliasing = 0;
        QualitySettings.lodBias = 1f;

		SingletonBehaviour<SceneManager>.instance.LoadLevel("City_Mobile");
	}
}

public class PreLoaderMobile_GooglePlay : MonoBehaviour {
	public GameObject spinningStud;


	void Awake () {
		Messenger.AddListener ("Preload", StartLoading);
		spinningStud.SetActive (false);
	}
	void LoadFirstScene () {
		QualitySettings.SetQualityLevel(0, true);
		Application.targetFrameRate = 30;
        QualitySettings.vSyncCount = 0;
        QualitySettings.antiAliasing = 0;

		SingletonBehaviour<SceneManager>.instance.LoadLevel("City_Mobile");
	}

	IEnumerator WaitForOBB(string expPath)
	{
		string mainPath;
		do {
			yield return new WaitForSeconds(0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		} while (mainPath == null);
		LoadFirstScene();
	}
	
	void StartLoading()
	{
		if (!GooglePlayDownloader.RunningOnAndroid())
		{
			return;
		}

		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null)
		{
			return;
		}
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		// A null path starts the fetch and WaitForOBB polls until the file appears. Off Android,
		// or without an expansion path, this handler loads nothing.
		if (mainPath == null)
		{
			GooglePlayDownloader.FetchOBB();
			SetUIForOBBLoading();
			this.StartCoroutine(WaitForOBB(expPath));
		}
		else
		{
			LoadFirstScene();
		}
	}
	void OnDestroy()
	{
		Messenger.RemoveListener( "Preload",StartLoading );
	}

	private void SetUIForOBBLoading() {
		SendMessageOnClick sendMessageOnClick = FindObjectOfType( typeof( SendMessageOnClick ) ) as SendMessageOnClick;
		
		if( sendMessageOnClick != null ) {
			sendMessageOnClick.gameObject.SetActive(false);
		}
		spinningStud.SetActive(true);
	}
}
