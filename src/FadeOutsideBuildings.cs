/*
 * On wake, tells the child NeighborhoodBuildings hierarchy to show its buildings with unlocked
 * materials.
 */
using UnityEngine;

public class FadeOutsideBuildings : MonoBehaviour
{
	void Awake()
	{
        NeighborhoodBuildings nb = GetComponentInChildren<NeighborhoodBuildings>();
        if (nb)
        {
            nb.BroadcastMessage("SetupBuildings", true, SendMessageOptions.DontRequireReceiver);
        }
	}
}
