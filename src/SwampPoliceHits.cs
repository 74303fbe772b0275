/*
 * Forwards collisions and trigger contacts with this object to the audio Messenger as Hit events.
 * Entering sends the name of the hits value as extraData, for example "Mud". Leaving sends "Stop",
 * which ends any Hit sound on that channel.
 */
using UnityEngine;

public class SwampPoliceHits : MonoBehaviour 
{
	public enum Hits
	{
		Island = 0,
		Mud = 1,
		WaterPlants = 2,
		Obstacles = 3,
	};
	
	/// <summary>
	/// Set per object; its enum name is the string that SwampPoliceAudio matches.
	/// </summary>
	public Hits hits;
	
	private void OnCollisionEnter(Collision collision)
	{
		Messenger<SwampPoliceAudio.AudioSwampPolice, string>.Broadcast("Audio", SwampPoliceAudio.AudioSwampPolice.Hit, hits.ToString(), MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	private void OnCollisionExit(Collision collision)
	{
		Messenger<SwampPoliceAudio.AudioSwampPolice, string>.Broadcast("Audio", SwampPoliceAudio.AudioSwampPolice.Hit, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	private void OnTriggerEnter(Collider other)
	{
		Messenger<SwampPoliceAudio.AudioSwampPolice, string>.Broadcast("Audio", SwampPoliceAudio.AudioSwampPolice.Hit, hits.ToString(), MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	private void OnTriggerExit(Collider other)
	{
		Messenger<SwampPoliceAudio.AudioSwampPolice, string>.Broadcast("Audio", SwampPoliceAudio.AudioSwampPolice.Hit, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
