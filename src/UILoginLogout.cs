using UnityEngine;

public class UILoginLogout : MonoBehaviour
{
	public GameObject CollisionMask;
	private LEGOIDCallbackHandler m_callbackHandler;
	private LegoIDManager m_manager;
	private LegoIDServices m_services;
	private UISprite m_logSprite;
	private UISprite[] m_sprites; // A reference to all the sprites used by the Login/Logout button for modifying it's color

	/// <summary>
	/// Registers the listeners and looks up the account components.
	/// </summary>
	void Awake ()
	{
		// The listeners stay until OnDestroy, as does the one a tap adds while endpoints are
		// fetched. Without a LegoID object the account fields stay null and OnClick does nothing.
		Messenger<bool>.AddListener ("UpdateIconState", SetIconState);
		Messenger<bool>.AddListener ("SetCollisionMask", SetMaskIfSessionIsActive);
		Messenger.AddListener ("DepositComplete", RemoveOverlayMask);
		Messenger.AddListener ("ShowOverlay", ShowOverlayMask);

		GameObject legoid = GameObject.Find ("LegoID");
		if (legoid != null)
		{
			m_callbackHandler = legoid.GetComponent<LEGOIDCallbackHandler> ();
			m_manager = legoid.GetComponent<LegoIDManager> ();
			m_services = legoid.GetComponent<LegoIDServices> ();
		}

		// Taken once here, so sprites added later are not tinted.
		m_sprites = GetComponentsInChildren<UISprite>();
		m_logSprite = transform.Find("icon").gameObject.GetComponent<UISprite>();
	}

	void OnDestroy ()
	{
		Messenger<bool>.RemoveListener ("UpdateIconState", SetIconState);
		Messenger<bool>.RemoveListener ("SetCollisionMask", SetMaskIfSessionIsActive);
		Messenger.RemoveListener ("DepositComplete", RemoveOverlayMask);
		Messenger.RemoveListener ("ShowOverlay", ShowOverlayMask);
		Messenger.RemoveListener ("EndpointsSetupComplete", onEndpointsFetched);
	}

	/// <summary>
	/// Sets the icon logged in, of logged out, depending on the Authenticated status of the LEGOIDCallbackHandler
	/// </summary>
	void Start ()
	{
		if (m_callbackHandler != null)
		{
			SetIconState (m_callbackHandler.Authenticated);
		}
	}

	/// <summary>
	/// Raises the click event. 
	/// </summary>
	public void OnClick ()
	{
		if (m_callbackHandler != null && m_manager != null && m_services != null)
		{
			// Until the service is ready, endpoints are fetched first, and onEndpointsFetched
			// repeats this click once when they arrive, however many taps waited for them.
			if (m_services.ready)
			{
				if (m_callbackHandler.Authenticated)
				{
					m_manager.Logout ();
				}
				else
				{
					m_manager.ShowLogin ();
					SetMaskIfSessionIsActive (true);
				}
			}
			else
			{
				Messenger.RemoveListener ("EndpointsSetupComplete", onEndpointsFetched);
				Messenger.AddListener ("EndpointsSetupComplete", onEndpointsFetched);
				m_services.GetEndpoints ();
				SetMaskIfSessionIsActive (true);
			}
		}
	}

	/// <summary>
	/// Checks if there is internet connectivity.
	/// </summary>
	void Update ()
	{
		// Runs every frame from reachability alone, so a mask set by OnClick lasts only until the
		// next frame while online.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			SetMaskIfSessionIsActive (true);
		}
		else
		{
			SetMaskIfSessionIsActive(false);
		}
	}

	/// <summary>
	/// Sets the icon of the UI button to loggedIn or loggedOut
	/// </summary>
	void SetIconState (bool isloggedIn)
	{
		if (m_logSprite != null)
		{
			if (isloggedIn)
			{
				m_logSprite.spriteName = "logoutIcon";
			}
			else
			{
				m_logSprite.spriteName = "loginIcon";
			}
		}
	}

	/// <summary>
	/// Sets the mask if session is active.
	/// </summary>
	/// <param name="enable">If set to <c>false</c> removes the mask. If set to <c> true</c> it masks the ui button Login/Logout.
	/// This mask signals the player to connect to the internet in order to gain access again.</param>
	void SetMaskIfSessionIsActive (bool enable)
	{
		// Needs a collider on this object. true makes the button unclickable and grey; false makes
		// it clickable and white.
		collider.enabled = !enable;

		if (enable == false)
		{
			for (int i = 0; i < m_sprites.Length; i++)
			{
				m_sprites[i].color = Color.white;
			}
		}
		else
		{
			for (int i = 0; i < m_sprites.Length; i++)
			{
				m_sprites[i].color = Color.gray;
			}
		}
	}

	/// <summary>
	/// Shows the overlay mask.
	/// </summary>
	void ShowOverlayMask ()
	{
		// CollisionMask needs a collider. "ShowOverlay" enables it and "DepositComplete" disables
		// it.
		CollisionMask.collider.enabled = true;
	}
	
	/// <summary>
	/// Removes the overlay mask.
	/// </summary>
	void RemoveOverlayMask ()
	{
		CollisionMask.collider.enabled = false;
	}

	/// <summary>
	/// Automatically reinitiates the Login/Logout with the endpoints set.
	/// </summary>
	void onEndpointsFetched ()
	{
		// Unsubscribes before OnClick, which subscribes again if the service is still not ready.
		Messenger.RemoveListener ("EndpointsSetupComplete", onEndpointsFetched);
		OnClick ();
	}
}
