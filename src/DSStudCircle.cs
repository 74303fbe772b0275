using UnityEngine;

public class DSStudCircle : MonoBehaviour {
		
	
	/// <summary>
	/// On player entry, every child gets AutoCollect, once, and its collider turned on. The circle
	/// destroys itself on any trigger entry once it has no children left.
	/// </summary>
	void OnTriggerEnter (Collider c) {
		if(c.tag == "Player"){
			for(int i = 0 ; i < transform.childCount ; i++){
				if(!transform.GetChild(i).GetComponent<AutoCollect>())
					transform.GetChild(i).gameObject.AddComponent<AutoCollect>();
				transform.GetChild(i).collider.enabled = true;
			}
			
			Messenger.Broadcast("SubRotation",MessengerMode.DONT_REQUIRE_LISTENER);
			Messenger<TreasureHunterAudio.AudioTreasureHunter, string>.Broadcast("Audio", TreasureHunterAudio.AudioTreasureHunter.Looping, null, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		
		if(transform.childCount == 0){
			Destroy(gameObject);
		}
	}
}
