using UnityEngine;

namespace Follows
{
	/// <summary>
	/// A vehicle that follows a track: the police chase's fleeing car.
	/// </summary>
	public class TrackBot : MonoBehaviour
	{
	}
}
