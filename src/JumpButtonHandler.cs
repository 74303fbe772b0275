/*
 * Shows the CatchButton child while a Raid minigame runs: it is enabled when the intro completes
 * and disabled when the outro begins. The controller is looked up in Start, so an event that
 * arrives before Start, or in a scene with no MinigameController, leaves the button unchanged.
 */
using UnityEngine;

public class JumpButtonHandler : MonoBehaviour 
{
	MinigameController m_gameController;
    	
	void Awake()
    {
		Messenger.AddListener("CompleteIntro"      , OnCompleteIntro       );
        Messenger.AddListener("BeginOutro"         , OnBeginOutro          );
	}
	
	void OnDestroy()
    {
		Messenger.RemoveListener("CompleteIntro"      , OnCompleteIntro       );
        Messenger.RemoveListener("BeginOutro"         , OnBeginOutro          );
    }

	void OnCompleteIntro()
    {
		if(m_gameController && m_gameController.type == JobType.Raid) 
            transform.Find("CatchButton").gameObject.SetActive(true);
    }
	
    void OnBeginOutro()
    {
		if(m_gameController && m_gameController.type == JobType.Raid) 
            transform.Find("CatchButton").gameObject.SetActive(false);
	}

	void Start ()
	{
        m_gameController = FindObjectOfType(typeof(MinigameController)) as MinigameController;
    }
}
