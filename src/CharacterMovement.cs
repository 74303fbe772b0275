/*
 * Drives a CharacterController from InputManager axes: horizontal input turns the character,
 * vertical input moves it forward or back while grounded, and gravity and an optional jump act on
 * vertical speed. It also feeds the animator's speed, turning, jump and falling parameters, and
 * for the Player-tagged object broadcasts running and landing audio. While input is disabled,
 * through the property or OnSetMovementEnabled, only gravity acts and the animation speed fades to
 * zero.
 */
using UnityEngine;
using System.Collections;

public class CharacterMovement : MonoBehaviour
{
	private CharacterController controller;
	private Animator animator;
	/// <summary>
	/// Keeps its y component between frames, so vertical speed builds up under gravity while
	/// airborne.
	/// </summary>
	private Vector3 moveDirection = Vector3.zero;
	private float m_animationSpeed = 0f;
	private bool animationGrounded = false;
	
	public float speed = 6.0f;
	public float turnSpeed = 180f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	public bool allowJump = true;
	
	private bool m_inputEnabled = true;
	private Vector3 m_input=Vector3.zero;
	
	private InputManager m_inputManager;
	
	public bool inputEnabled
	{
		get
		{
			return m_inputEnabled;
		}
		set
		{
			m_inputEnabled = value;
		}
	}
	
	void Awake()
	{
		controller = GetComponent<CharacterController>();
		animator = GetComponentInChildren<Animator>();
		m_inputManager=(InputManager) FindObjectOfType(typeof(InputManager));;
	}
		
	void OnDisable()
	{
		animator.SetFloat("angular_speed", 0);
        animator.SetFloat("speed", 0);
        animator.SetBool("jump", false);
	}
	
	void Update()
	{		
        // Vertical input is multiplied by 4 and clamped, so any push of 0.25 or more gives full
        // speed; m_input is cleared at the end of each Update.
        m_input+=new Vector3(m_inputManager.GetHorizontalInput(),0,Mathf.Clamp(m_inputManager.GetVerticalInput()*4f,-1,1));        
				
		// Ground check for animation: a 1-unit ray cast down from half a unit above the pivot,
		// separate from controller.isGrounded.
		animationGrounded = Physics.Raycast(new Ray(transform.position + new Vector3(0,0.5f,0), Vector3.down), 1f);
		if (m_inputEnabled)
		{
			animator.SetBool("jump", false);

			transform.Rotate(Vector3.up, m_input.x * Time.deltaTime * turnSpeed, Space.Self);
			
			animator.SetFloat("angular_speed", m_input.x);
			
			if (controller.isGrounded) {	
				moveDirection = new Vector3(0, 0, m_input.z);
				moveDirection = transform.TransformDirection(moveDirection);
				moveDirection *= speed;
				
				if (gameObject.CompareTag("Player"))
				{
					if (moveDirection != Vector3.zero)
					{
						Messenger<ThiefRaidAudio.AudioEnum,string>.Broadcast("Audio",ThiefRaidAudio.AudioEnum.Running);
					}
					else
					{
						Messenger<ThiefRaidAudio.AudioEnum,string>.Broadcast("Audio",ThiefRaidAudio.AudioEnum.Running,"Stop");					
					}				
				}
				
				// Jump is read from Unity's Jump button, not from InputManager.
				if (allowJump && Input.GetButton("Jump")) {
					animator.SetBool("jump", true);
					moveDirection.y = jumpSpeed;
				}
			}

			if (animationGrounded)
			{
				// Gives normalized forward speed, negative when moving backwards: velocity 3
				// backwards with speed 6 gives -0.5.
				m_animationSpeed = controller.velocity.magnitude / speed * Vector3.Dot(controller.velocity.normalized, transform.forward);	
			}
			else
			{
				m_animationSpeed = Mathf.Lerp(m_animationSpeed, 0f, 5*Time.deltaTime);
			}
			
			// Apply gravity
			moveDirection.y -= gravity * Time.deltaTime;
			
			// Move the controller
			controller.Move(moveDirection * Time.deltaTime);

		}
		else
		{
			// On the ground all motion stops; in the air only the fall continues, so a disabled
			// character still lands.
			if (controller.isGrounded)
			{
				moveDirection = Vector3.zero;
			}
			else
			{
				// Apply gravity
				moveDirection = new Vector3(0, moveDirection.y - gravity*Time.deltaTime, 0);
				
				// Move the controller
				controller.Move(moveDirection * Time.deltaTime);
			}
			m_animationSpeed = Mathf.Lerp(m_animationSpeed, 0f, 5*Time.deltaTime);
		}
		
		if (!animationGrounded)
		{
			// Each airborne frame starts OnFalling again in place of the last one, so one
			// broadcast comes when the character lands.
			StopCoroutine("OnFalling");
			StartCoroutine("OnFalling");
		}
		animator.SetBool("falling", !animationGrounded);
		animator.SetFloat("speed", m_animationSpeed);			

        m_input=Vector3.zero;
	}
	
	void OnSetMovementEnabled(bool b)
	{
		m_inputEnabled = b;	
	}
	
	IEnumerator OnFalling()
	{
		while (!animationGrounded)
			yield return 0;
		
		if(gameObject.CompareTag("Player"))
		{
			Messenger<ThiefRaidAudio.AudioEnum,string>.Broadcast("Audio",ThiefRaidAudio.AudioEnum.MissingADive);
		}
	}
}
