using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a popup. While a full-screen video plays the popups are kept off: DisableOnPlay(true)
/// hides every popup showing, DisableOnPlay(false) shows those again.
/// </summary>
public class UIPopupController : MonoBehaviour
{
	public static bool isVideoPlaying;

	private static readonly List<UIPopupController> s_popups = new List<UIPopupController>();

	private bool m_hiddenByVideo;

	void Awake()
	{
		s_popups.Add(this);
	}

	void OnDestroy()
	{
		s_popups.Remove(this);
	}

	public static void DisableOnPlay(bool disable)
	{
		foreach (UIPopupController popup in s_popups)
		{
			if (disable && popup.gameObject.activeSelf)
			{
				popup.m_hiddenByVideo = true;
				popup.gameObject.SetActive(false);
			}
			else if (!disable && popup.m_hiddenByVideo)
			{
				popup.m_hiddenByVideo = false;
				popup.gameObject.SetActive(true);
			}
		}
	}
}
