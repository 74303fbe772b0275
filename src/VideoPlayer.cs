/*
 * Plays full-screen videos requested by the InitVideo message. PlayVideo enables the audio
 * listener and picks the 720p file under Videos/, using the muted variant when audio is muted. For
 * a normal video it shows a blank camera and flags popups off; for a promo video it pauses music
 * instead. A short Invoke then starts the handheld player. When playback returns, OnCompleteVideo
 * broadcasts a completion message, disables the listener, hides the blank camera and resumes music
 * for promo videos.
 */
using UnityEngine;
using System.Collections;

public class VideoPlayer : MonoBehaviour
{

    private AudioListener m_audioListener;
    public GameObject m_blankCamera;
    public bool isPromoVideo = false;
    private string videoToPlay;

    private string videoName = string.Empty;

    void Awake()
    {
        m_audioListener = GetComponent<AudioListener>();

        //auto set blankCamera.
        if (m_blankCamera == null)
        {
            // Falls back to the first child camera when none is assigned in the inspector.
            Camera _camera = GetComponentInChildren<Camera>();
            if (_camera != null)
            {
                m_blankCamera = _camera.gameObject;
            }
        }

    }

    void OnEnable()
    {
        // The listener exists only while the component is enabled, paired with the removal in
        // OnDisable.
        Messenger<string>.AddListener("InitVideo", PlayVideo);
    }

    private void OnDisable()
    {
        Messenger<string>.RemoveListener("InitVideo", PlayVideo);
    }


    void SetBlankCameraBeforePlayback(bool b)
    {
        if (m_blankCamera)
        {
            Debug.Log("SetBlankCameraBeforePlayback " + b);
            m_blankCamera.SetActive(b);
        }
    }

    public void PlayVideo(string name)
    {
        if (m_audioListener)
        {
            m_audioListener.enabled = true;
        }
        string _videoRes = "_720p";
        videoName = name;
        Debug.Log("Play video " + videoName + _videoRes);

        if (!isPromoVideo)
        {
            SetBlankCameraBeforePlayback(true);
            UIPopupController.isVideoPlaying = true;
            UIPopupController.DisableOnPlay(true);
        }
		else
		{
			// Stop any music in progress
			SingletonBehaviour<AudioManager>.instance.Pause();
		}

        if (SingletonBehaviour<AudioManager>.instance.IsMute())
        {
            // For example, "Intro" with audio muted gives "Videos/Intro_720p_mute.mp4".
            videoToPlay = "Videos/" + videoName + _videoRes + "_mute" + ".mp4";
            
        }
        else
        {
            videoToPlay = "Videos/" + videoName + _videoRes + ".mp4";
        }
        // The path is kept in a field because Invoke cannot pass an argument to StartPlayVideo.
        Invoke("StartPlayVideo", 0.01f);
 
    }

    void StartPlayVideo()
    {
        StartCoroutine(PlayVideoCoroutine(videoToPlay));
    }

    void OnCompleteVideo()
    {
        if (!string.IsNullOrEmpty(videoName) && !isPromoVideo)
        {
            // The broadcast uses the part after the first underscore, so "Tut_Roads_x" broadcasts
            // "CompleteRoads".
            videoName = GetVideoNameSuffix();
            Messenger.Broadcast("Complete" + videoName);
        }
        if (m_audioListener)
        {
            m_audioListener.enabled = false;
        }
        SetBlankCameraBeforePlayback(false);
        
        if (isPromoVideo)
        {
            SingletonBehaviour<AudioManager>.instance.Resume();
        }

    }


    private string GetVideoNameSuffix()
    {
        // A name without an underscore is its own suffix: "Intro" broadcasts "CompleteIntro".
        string[] _strs = videoName.Split('_');
        return _strs.Length > 1 ? _strs[1] : videoName;
    }

    IEnumerator PlayVideoCoroutine(string videoPath)
    {
        // Input cancels playback; OnCompleteVideo runs after one more frame.
        Handheld.PlayFullScreenMovie(videoPath,
            Color.black, FullScreenMovieControlMode.CancelOnInput);
        yield return null;
        OnCompleteVideo();
    }


    /// <summary>
    /// On resume, a non-promo video still flagged as playing has its flag cleared and popups
    /// re-enabled, undoing what PlayVideo set.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
			if (!isPromoVideo && UIPopupController.isVideoPlaying)
			{
				UIPopupController.isVideoPlaying = false;
				UIPopupController.DisableOnPlay(false);
			}
        }
    }

}
