using UnityEngine;

/// <summary>
/// Deposit button. Clickable only when online, signed in, no deposit is pending and the stud count
/// is above zero.
/// </summary>
public class UITransferStudsToWeb : MonoBehaviour
{
	private bool isDepositRequested;
	private LEGOIDCallbackHandler m_callbackHandler;
	private LegoIDServices m_services;
	private UISprite[] m_sprites; // A reference to all the sprites used by the Deposit button for modifying it's color

	/// <summary>
	/// Registers the listeners, looks up the account components and greys out the button.
	/// </summary>
	void Awake ()
	{
		Messenger<bool>.AddListener ("SetDepositButtonState", OnSetDepositButtonState);
		Messenger.AddListener ("DepositComplete", OnDepositComplete);
		GameObject legoid = GameObject.Find ("LegoID");
		if (legoid != null)
		{
			m_callbackHandler = legoid.GetComponent<LEGOIDCallbackHandler> ();
			m_services = legoid.GetComponent<LegoIDServices> ();
		}

		m_sprites = GetComponentsInChildren<UISprite>();

		// Starts greyed whatever the count. Update enables it on the first frame where every
		// condition holds.
		if(SingletonBehaviour<User>.instance.GetStuds() <= 0 )
		{
			OnSetDepositButtonState(false);
		}
		OnSetDepositButtonState(false);

	}

	void OnDestroy ()
	{
		Messenger<bool>.RemoveListener ("SetDepositButtonState", OnSetDepositButtonState);
		Messenger.RemoveListener ("DepositComplete", OnDepositComplete);
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	public void OnClick ()
	{
		// isDepositRequested blocks repeat taps until "DepositComplete". m_services must be set
		// here.
		if (!isDepositRequested && SingletonBehaviour<User>.instance.GetStuds() > 0)
		{
			isDepositRequested = true;
			OnSetDepositButtonState (false);
			m_services.Deposit ();
		}
	}

	void Update ()
	{
		// While a deposit is pending the button state is left alone, so it stays greyed.
		if (m_callbackHandler != null && !isDepositRequested)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable || SingletonBehaviour<User>.instance.GetStuds() <= 0
			    || m_callbackHandler.Authenticated == false)
			{
				OnSetDepositButtonState (false);
			}
			else if (SingletonBehaviour<User>.instance.GetStuds() > 0)
			{
				OnSetDepositButtonState (true);
			}
		}
	}

	void OnDepositComplete ()
	{
		isDepositRequested = false;
	}
	
	/// <summary>
	/// Sets the mask if session is active.
	/// </summary>
	/// <param name="enable">If set to <c>true</c> removes the mask. If set to <c> false</c> it masks the ui button DEPOSIT.
	/// This mask signals the player to connect to the internet in order to gain access again.</param>
	void OnSetDepositButtonState (bool enable)
	{
		// A zero or negative stud count overrides any request to enable.
		if (SingletonBehaviour<User>.instance.GetStuds () <= 0)
		{
			enable = false;
		}
		collider.enabled = enable;

		if (enable == true)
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
}
