using UnityEngine;

/// <summary>
/// On a rail vehicle's prefab: the train kinds (TrainType flags) it can be part of.
/// </summary>
public class TrainsTemplate : MonoBehaviour
{
	public TrainType type;
}
