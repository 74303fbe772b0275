/*
 * Shows difficulty stars on this badge each time it is enabled. It reads the current job type from
 * the InitLaunchMinigame on the object tagged "MobileInitializer" and gets that type's level from
 * MinigameLauncher.
 */
using UnityEngine;

public class UIBadgeManagerMobile : MonoBehaviour
{
	
	private GameObject parentGO;
	private int _difficulty;
	
	private UISprite buttonHolder;
	
	private UISprite iconHolder;
	
	private UISprite icon;
	
	private UISprite star;
	
	private GameObject initializer;

	private string transformFind = "GridRoot/Grid/item0/Animation/";

	void Awake()
	{
		initializer = GameObject.FindGameObjectWithTag("MobileInitializer");
		parentGO = transform.parent.gameObject;
		
		buttonHolder = transform.Find("badgeHolder").GetComponent<UISprite>();
		iconHolder = transform.Find("iconHolder").GetComponent<UISprite>();
		icon = transform.Find("icon").GetComponent<UISprite>();
		star = transform.Find("star").GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		ApplyUIProgress();
	}
	
	/// <summary>
	/// Applies the user interface progress.
	/// </summary>
	private void ApplyUIProgress()
	{
		int difficulty = SingletonBehaviour<MinigameLauncher>.instance.GetDifficultyLevel(initializer.GetComponent<InitLaunchMinigame>().GetCurrentJobType);
		
		// Level 1 shows three stars and level 0 shows two. Any other value broadcasts
		// "StripDifficultyUI" with false, which UIStripDifficultyPopup uses to hide the progress
		// indicator and this badge.
		if (difficulty == 1)
		{
			star.spriteName = "3Stars";
			star.MakePixelPerfect();
		}
		else if (difficulty == 0)
		{
			star.spriteName = "2Stars";
			star.MakePixelPerfect();
		}
		else
		{
			Messenger<bool>.Broadcast("StripDifficultyUI", false);
		}
	}
}
