using UnityEngine;
using System.Collections;

/// <summary>
/// On Preload it sets quality, then loads City_Mobile either at once or after the main OBB exists.
/// </summary>
public class CityHubLoader : MonoBehaviour {
	
    public enum DevicePerformance {
        Low,
        Medium,
        High
    }
	
    private DevicePerformance _devicePerfomance;
	public GameObject spinningStud;
	
	void Awake ()
	{
		// Paired with RemoveListener in OnDestroy so that Preload never reaches a destroyed
		// loader.
		Messenger.AddListener( "Preload", OnPreload );
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener( "Preload", OnPreload );
	}
	
	void OnPreload()
	{
		ApplyQualitySettings();
		
        if( Lorrorio.Unity.BuildTools.Runtime.BuildInfo.AppAndroidUseAPKExpansionFiles ) {
            // If we're using an APK Expansion file, it can deliver an OBB which we'll need to wait on
            // before running the city.
            StartLoading();
        } else {
            // Otherwise we don't need to wait for an OBB.
            SingletonBehaviour<SceneManager>.instance.LoadLevel("City_Mobile");
        }
    }

    /**
     * Apply quality setting depending on the device.
     */
    void ApplyQualitySettings() {
        switch( GetDevicePerformance() ) {
        case DevicePerformance.Low:
            // http://www.engadget.com/2010/02/26/galaxy-tab-benchmarks-only-a-bit-faster-than-the-nexus-one-d/
            QualitySettings.SetQualityLevel( 0, true ); // Fastest
            break;
        case DevicePerformance.Medium:
            QualitySettings.SetQualityLevel( 2, true ); // Fast
            QualitySettings.antiAliasing = 2;
            break;
        case DevicePerformance.High:
            QualitySettings.SetQualityLevel( 4, true ); // Better
            QualitySettings.antiAliasing = 4;
            break;
        default:
            break;
        }
		// Runs after the switch for every tier. The antiAliasing line below replaces the per-tier
		// values set above.
		Application.targetFrameRate = 30;
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        QualitySettings.vSyncCount = 0;             // 0 == No V-Sync, 1 == V-Sync
        QualitySettings.antiAliasing = 0;
    }
	
    /// <summary>
    /// Returns Low for API below 15 or a GT-P5210 model, otherwise Medium. High is never returned
    /// here.
    /// </summary>
    public DevicePerformance GetDevicePerformance() {
        int androidApi = GameController.GetAndroidAPI();

        // Forces the Low branch for that model.
        if( IsDeviceGalaxyTab3_10() ) {
            androidApi = 0; // Workaround Galaxy Tab 3 10 "Import profile" freeze.
        }

        if( androidApi < 15 || IsDeviceGalaxyTab3_10() ) {
            _devicePerfomance = DevicePerformance.Low;
        } else {
            _devicePerfomance = DevicePerformance.Medium;
        }
        
		return _devicePerfomance;
    }
    
    private bool IsDeviceGalaxyTab3_10() {
		// This is a substring match, so any model string containing the code matches.
		return ( SystemInfo.deviceModel.IndexOf("GT-P5210") != -1 );
    }
	
    /// <summary>
    /// Polls every 0.5 s with no timeout until the main OBB path is found.
    /// </summary>
    private IEnumerator WaitForOBB(string expPath)
    {
        string mainPath;
        do {
            yield return new WaitForSeconds(0.5f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        } while (mainPath == null);

		spinningStud.SetActive(false);
		
        SingletonBehaviour<SceneManager>.instance.LoadLevel("City_Mobile");
    }
	
	private void StartLoading()
	{
		// Off Android, or with no expansion path, this returns without loading any level.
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
		
		 // Check to make sure our OBB path exists
        if (mainPath == null)
        {
            // we need to download the file, and if we're here it's too big for Unity to load
            // so we will not use WWW to access the file
            GooglePlayDownloader.FetchOBB();
			// Hides the first SendMessageOnClick found and shows the spinner while the download
			// runs.
			SetUIForOBBLoading();
            this.StartCoroutine(WaitForOBB(expPath));
        } else {
            // The OBB is already there, so we move forward into the next level.
            SingletonBehaviour<SceneManager>.instance.LoadLevel("City_Mobile");
        }
	}
	
	private void SetUIForOBBLoading() {
        SendMessageOnClick sendMessageOnClick = FindObjectOfType( typeof( SendMessageOnClick ) ) as SendMessageOnClick;

        if( sendMessageOnClick != null ) {
            sendMessageOnClick.gameObject.SetActive(false);
        }
        spinningStud.SetActive(true);
    }
}
