/*
 * Runs the player's dive and catch. A JumpTrigger message arms a jump that starts on a grounded
 * frame, pushes the character forward with decaying force, waits for landing, plays the get-up
 * animation and restores input; new jumps stay blocked for a further 0.7 seconds. Touching an
 * Enemy-tagged object starts a separate sequence that sends OnCatch to the target, hides the
 * animated model and pulls the character toward the target for one second. Input on
 * CharacterMovement is off during both sequences.
 */
using UnityEngine;
using System.Collections;

public class CatchBehaviour : MonoBehaviour
{
	public GameObject catchParticlePrefab;
	
    private float _last_accel = 0.0f;
    private float shakeSensitivity = 0.95f;
	
	private bool mobileJumpTrigger = false;

	public float strength = 10f;
	public float travelTime = 0.5f;
	public float downTime = 0.5f;
	
	private CharacterController controller;
	private Animator animator;
	private CharacterMovement movement;
	private bool m_jumping=false;
	
	/// <summary>
	/// True from the start of a jump until 0.7 s after EndJump; Update refuses new jumps while it
	/// is set.
	/// </summary>
	public bool jumping
	{
		get{return m_jumping;}
	}
	
	void Start()
	{
		controller = GetComponent<CharacterController>();
		animator = GetComponentInChildren<Animator>();
		movement = GetComponent<CharacterMovement>();
	}
	
	void Awake()
	{
		Messenger<bool>.AddListener("JumpTrigger",TriggerJump);
	}
	
	void OnDestroy()
	{
		Messenger<bool>.RemoveListener("JumpTrigger",TriggerJump);
	}
	
	void TriggerJump(bool isPressed)
	{
		mobileJumpTrigger=isPressed;
	}
	
	void Update()
	{			
		if (!m_jumping && GetJumpTrigger() && controller.isGrounded)
		{
			BeginJump();
		}
	}

	bool GetJumpTrigger()
	{
		return mobileJumpTrigger;
	}
	
	void BeginJump()
	{
		Messenger<ThiefRaidAudio.AudioEnum,string>.Broadcast("Audio",ThiefRaidAudio.AudioEnum.jumping);
		movement.inputEnabled = false;
		animator.SetBool("catch", true);
		animator.SetBool("get_up", false);
		m_jumping = true;
		
        // Reset jump status
        mobileJumpTrigger = false;
		
		StartCoroutine("JumpRoutine");
		// BeginCatch goes to other components on this object; Menace, for one, stops updating its
		// last threatening position.
		SendMessage("BeginCatch", SendMessageOptions.DontRequireReceiver);
	}

	IEnumerator JumpRoutine()
	{
		float time = 0f;
		while (time < travelTime)
		{
			time += Time.deltaTime;
			// Forward speed falls linearly to zero over travelTime: with strength 10 and
			// travelTime 0.5 it starts near 5 units per second.
			controller.Move((travelTime - time)*transform.forward *strength *Time.deltaTime);

			yield return 0;
		}

		// Waits for landing before timing downTime, so a long fall delays the get-up.
		while (!controller.isGrounded) {
			yield return 0;
		}

		yield return new WaitForSeconds(downTime);

		animator.SetBool("get_up", true);

		yield return new WaitForSeconds(0.6f);

		animator.SetBool("catch", false);

		yield return new WaitForSeconds(0.2f);
        EndJump();
	}
	
	void EndJump()
	{
		// If OnSetMovementEnabled(false) has disabled this component, input stays off and
		// m_jumping stays true.
		if(enabled)
		{
			movement.inputEnabled = true;
			SendMessage("EndCatch", SendMessageOptions.DontRequireReceiver);
			Invoke("EnableJumping",0.7f);
		}
	}
	
	void EnableJumping()
	{
		m_jumping=false;				
	}
	
	void OnSetMovementEnabled(bool b)
	{
		enabled = b;
		// Also turns the collider off, so no further trigger contacts start a catch.
		collider.enabled = b;
	}
	
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if(enabled && hit.gameObject.tag == "Enemy")
		{
			StartCoroutine(PlayCatchSequence(hit.gameObject));
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(enabled && other.gameObject.tag == "Enemy")
		{
			StartCoroutine(PlayCatchSequence(other.gameObject));
		}
	}
		
	IEnumerator PlayCatchSequence(GameObject target)
	{
		movement.inputEnabled = false;
		Messenger<ThiefRaidAudio.AudioEnum,string>.Broadcast("Audio",ThiefRaidAudio.AudioEnum.Catching);
		target.gameObject.SendMessage("OnCatch", SendMessageOptions.DontRequireReceiver);

		if (null != catchParticlePrefab)
		{
			Instantiate(catchParticlePrefab, target.transform.position, target.transform.rotation);
		}
		
		animator.gameObject.SetActive(false);
		
		Vector3 destination = target.transform.position;
		float delay = 1f;
		while(delay>0)
		{
			Vector3 dir=destination-transform.position;
			dir.y=0;
			dir.Normalize();
			// The target point is one unit short of destination along the flat direction, at the
			// character's own height, so it stops beside the target rather than on it.
			transform.position=Vector3.Lerp(transform.position,destination-dir*1f+Vector3.up*(transform.position.y-destination.y),Time.deltaTime*3);
			// Keeps only the yaw and drops any tilt.
			transform.rotation=Quaternion.Euler(0,transform.rotation.eulerAngles.y,0);
			delay-=Time.deltaTime;
			yield return 0;
		}
		
		animator.gameObject.SetActive(true);
		movement.inputEnabled = true;
	}
}
