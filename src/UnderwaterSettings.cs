/*
 * Turns scene fog off, and on some devices removes the underwater and post-processing effect
 * components. ExecuteInEditMode makes Awake run in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UnderwaterSettings : MonoBehaviour 
{
    private void Awake () 
	{
   	    RenderSettings.fog = false;
		
		// API levels below 18, or the device check, remove the UnderwaterEffect component.
		if (GameController.GetAndroidAPI () < 18 || GameController.IsDeviceSamsungGalaxyS4())
		{
			// Desactivamos el closeFog
	        RemoveObjects();			
		}
	}

	private void RemoveObjects()
	{
        UnderwaterEffect closeFog = GetComponent<UnderwaterEffect>();
        
		if (closeFog) 
		{
			Destroy(closeFog);
		}

		// PostEffectsBase is removed only for the device check, not for low API levels.
		if (GameController.IsDeviceSamsungGalaxyS4())
		{
			PostEffectsBase postEffects = GetComponent<PostEffectsBase>();
			if (postEffects)
			{
				Destroy(postEffects);
			}
		}
	}
}
