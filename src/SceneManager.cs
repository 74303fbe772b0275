/*
 * A persistent singleton that changes scenes through LoadLevel. LoadLevel resolves and caches the
 * bundle for a scene, then starts LoadLevelRoutine. The routine records the current scene as
 * previousLevel and optionally switches to the LoadingMobile screen. It keeps that screen alive
 * across the async load while reporting progress and a time estimate, then lets the new scene's
 * transition start and removes the screen. Bundle downloads fill the first 90 percent of the bar
 * and the scene load fills the last 10.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneManager : IndestructibleSingletonBehaviour<SceneManager> {
	/// <summary>
	/// The two shares sum to 1; changing one without the other leaves the bar short of, or past,
	/// full before SetProgress(1).
	/// </summary>
	private const float BUNDLE_PROGRESS_BAR_AMT = 0.9f;
	private const float SCENE_PROGRESS_BAR_AMT = 0.1f;
	private UILoadingTime m_loadingTime;
	private float m_time;
	private string m_bundle = string.Empty;
	private string[] m_dependencies = new string[] {};
	private Dictionary<string, string> m_sceneBundles = new Dictionary<string, string>();
	private string m_previousLevel = string.Empty;

	public string previousLevel { get { return m_previousLevel; } } 
	
	public void SetDependencies( string[] dependencies ){
        if (Lorrorio.Unity.BuildTools.Runtime.BuildInfo.AppHasBundles)
        {
            m_dependencies = dependencies;
        }
	}
	
	public void SetBundleForScene( string scene, string bundle ){
		// An existing mapping is overwritten instead of throwing on a duplicate key as
		// Dictionary.Add would.
		if( m_sceneBundles.ContainsKey( scene ) ) m_sceneBundles[ scene ] = bundle;
		else m_sceneBundles.Add( scene, bundle );
	}
	
	public void LoadLevel( string level, string bundle = "", bool loadingScreen = true, bool reverse = false)	{
		// An explicit bundle wins, then the cached one, then AssetBundleController's name for the
		// level, which is cached so that lookup runs once per scene.
		if( string.IsNullOrEmpty(bundle) ) {
			if( m_sceneBundles.ContainsKey(level) ) {
				bundle = m_sceneBundles[level];
			} else {
				bundle = AssetBundleController.GetBundleName( level );
				SetBundleForScene( level, bundle );
			}
		}

		StartCoroutine(LoadLevelRoutine(level, bundle, loadingScreen, reverse));
	}

	public void ShowLoading(bool e)
	{
		GameObject ui = GameObject.FindGameObjectWithTag( "UI" );
		if( ui != null ) ui.SetActive( e );
	}

	/// <summary>
	/// previousLevel is recorded before any load, so objects in the new scene, such as
	/// ArcticTransition, can read which scene they came from.
	/// </summary>
	IEnumerator LoadLevelRoutine( string level, string bundle = "", bool loadingScreen = true, bool reverse = false)
	{
		// Save the previous loaded scene
		m_previousLevel = Application.loadedLevelName;
		string loadingScene = "Loading";
		string transitionScene = "ArcticTransition";

		loadingScene += "Mobile";
	
		// The yield lets the loading scene come up before UILoading and UILoadingTime are searched
		// for.
		if( loadingScreen ) Application.LoadLevel(loadingScene);
		yield return 0;

		JobType job = Job.GetTypeFromLevelName( level );

		UILoading loading = FindObjectOfType(typeof( UILoading )) as UILoading;
		m_loadingTime = FindObjectOfType(typeof( UILoadingTime )) as UILoadingTime;
		m_time = 0f;
		if( loading )
		{
			// When the level maps to no job (JobType.None), the screen is set up from the previous
			// level name instead.
			if( job == JobType.None ) loading.SetLoading( m_previousLevel );
			else loading.SetLoading( job );
		}

		SceneTransitionController sceneTransitionController = FindObjectOfType( typeof(SceneTransitionController ) ) as SceneTransitionController;
		if( sceneTransitionController != null )
		{
			sceneTransitionController.StartLoading( reverse );
		}
		yield return new WaitForEndOfFrame();
		
		// Keep the loading screen alive while the new scene loads
		if( loading )
		{
			// The scene being unloaded contains an audio listener which we need to destroy.
			AudioListener listener = loading.GetComponentInChildren<AudioListener>();
			if( null != listener ) {
				Destroy( listener );
			}
			DontDestroyOnLoad( loading.gameObject );
		}
		
		if( sceneTransitionController ) DontDestroyOnLoad( sceneTransitionController.gameObject );

		AsyncOperation async = Application.LoadLevelAsync(level);
		while(!async.isDone)
		{
			if( loading )
			{
				// Scene progress fills the top band: an async progress of 0.5 shows 0.5 × 0.1 +
				// 0.9 = 0.95.
				loading.SetProgress(async.progress * SCENE_PROGRESS_BAR_AMT + BUNDLE_PROGRESS_BAR_AMT);
				loading.SetStatus("loading " + bundle );
				if( m_loadingTime != null )
				{
					m_time += Time.deltaTime;
					float convert = ( async.progress * SCENE_PROGRESS_BAR_AMT + BUNDLE_PROGRESS_BAR_AMT ) * 100f;
					// Elapsed time divided by the completed fraction projects a total, and elapsed
					// is subtracted from it. Example: 2 seconds at 95 percent gives 200 / 95 − 2 ≈
					// 0.11 seconds left.
					float result = 100f * m_time / convert - m_time;
					m_loadingTime.SetTime( result );
				}
			}
			yield return 0;
		}

		if( loading )
		{
			loading.SetProgress( 1f );
			
			// Swap the atlases once the scene is loaded
			Application.LoadLevelAdditive("SwapAtlases");
		}
		yield return new WaitForEndOfFrame();
		yield return 0;
		
		SceneTransition sceneTransition = FindObjectOfType( typeof( SceneTransition ) ) as SceneTransition;
		// This lets the new scene's SceneTransition start its outro; without a receiver the
		// message is simply dropped.
		if( sceneTransition ) sceneTransition.SendMessage( "OnBeginOutro", SendMessageOptions.DontRequireReceiver );

		if( loading ) Destroy( loading.gameObject );

		if (!Lorrorio.Unity.BuildTools.Runtime.BuildInfo.AppHasBundles)
        {
            yield return Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
	}
	
	/// <summary>
	/// Shows bundle download progress on the lower 90 percent of the bar and names the first bundle
	/// found downloading as the status. The loop has no exit, so it runs until the coroutine is
	/// stopped.
	/// </summary>
	IEnumerator UpdateUILoadingForBundles( string[] bundles )
	{
		if (Lorrorio.Unity.BuildTools.Runtime.BuildInfo.AppHasBundles)
        {
            UILoading loading = FindObjectOfType(typeof( UILoading )) as UILoading;
            if (!loading) yield break;

            while (true)
            {
                float progress = SingletonBehaviour<AssetBundleController>.instance.GetProgressForBundles(bundles);
                loading.SetProgress(progress * BUNDLE_PROGRESS_BAR_AMT);
                if (m_loadingTime != null)
                {
                    m_time += Time.deltaTime;
                    float convert = progress * BUNDLE_PROGRESS_BAR_AMT * 100f;
                    float result = 100f * m_time / convert - m_time;
                    m_loadingTime.SetTime(result);
                }


                // Lets find one downloading asset bundle and then stuff it in for the
                // status text.
                foreach (KeyValuePair<string, AssetBundleRef> pair in SingletonBehaviour<AssetBundleController>.instance.bundles)
                {
                    if (pair.Value.state == AssetBundleRef.State.Downloading)
                    {
                        loading.SetStatus("downloading " + pair.Value.name);
                        break;
                    }
                }
                yield return 0;
            }
        }
    }
}
