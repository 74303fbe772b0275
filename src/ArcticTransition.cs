/*
 * Plays a scripted boat sequence when the player moves between the City and Arctic scenes. Start
 * compares the SceneManager singleton's previous level with the loaded level and runs TransitionIn
 * for either direction of that pair. Passing Transition.Out to Transitions runs TransitionOut,
 * which ends by loading the level field. Both coroutines share m_inProgress, m_fader and
 * cameraTransform. While one runs, UI controls, camera input and the bounding area are switched
 * off and the main camera sits on a camera point inside the active transition object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// An ArcticTransition object. It plays the boat sequence
/// when travelling between the City and the Arctic levels.
/// </summary>
public class ArcticTransition : MonoBehaviour {
	/// <summary>
	/// In is the arrival sequence; Out is the departure sequence that ends in a scene load.
	/// </summary>
	public enum Transition{
		In,
		Out
	}
	public Transform cameraTransform;
	/// <summary>
	/// Scene name handed to SceneManager.LoadLevel as the last step of TransitionOut.
	/// </summary>
	public string level = string.Empty;
	public GameObject transitionIn;
	public GameObject transitionOut;
	public GameObject boat;
	/// <summary>
	/// Distance left before the track end at which TransitionIn starts slowing the boat; it is also
	/// the divisor of the slowdown ratio, so it must be non-zero.
	/// </summary>
	public float stopDistance = 5f;
	
	private CameraFader m_fader;
	private float m_time;
	/// <summary>
	/// True for the whole run of either coroutine so Transitions drops new requests; each coroutine
	/// clears it on its final step.
	/// </summary>
	private bool m_inProgress = false;

	/// <summary>
	/// The boat is only touched when transitionIn is assigned: it is hidden, then shown again
	/// unless this scene was reached through the City/Arctic pair, so it stays hidden for
	/// TransitionIn to reveal.
	/// </summary>
	void Awake(){
		if( transitionIn )
		{
			boat.SetActive(false);
		}
		
		if( transitionIn ) transitionIn.SetActive( false );
		if( transitionOut ) transitionOut.SetActive( false );

		// Example: coming from Arctic into City makes the first bracket false, so the boat stays
		// hidden; coming from any other scene leaves both brackets true and shows it.
		if( (SingletonBehaviour<SceneManager>.instance.previousLevel != "Arctic" ||
		    Application.loadedLevelName != "City") &&
		   (SingletonBehaviour<SceneManager>.instance.previousLevel != "City" ||
		    Application.loadedLevelName != "Arctic") )
		{
			if( transitionIn ){
				boat.SetActive(true);
			}
		}
	}

	void Start(){
		if( (SingletonBehaviour<SceneManager>.instance.previousLevel == "Arctic" &&
		     Application.loadedLevelName == "City" ) ||
		    (SingletonBehaviour<SceneManager>.instance.previousLevel == "City" &&
		     Application.loadedLevelName == "Arctic" ) )
		{
			Transitions ( Transition.In );
		}
	}

	/// <summary>
	/// Starts the transition for the specified state, unless one is already running.
	/// </summary>
	/// <param name="state">State.</param>
	void Transitions( Transition state ){
		// A request made while a sequence runs is ignored, not queued.
		if( !m_inProgress )
		{
			switch( state ){
			// The coroutines are started by string name, so renaming either method breaks this
			// call.
			case Transition.In:     StartCoroutine("TransitionIn"); break;
			case Transition.Out:	StartCoroutine("TransitionOut"); break;
			}
		}
	}
	
	IEnumerator TransitionIn(){
		m_inProgress = true;

		// Disable UI controls
		GameObject uiroot = GameObject.FindWithTag( "UIRoot" );
		// DontRequireReceiver keeps children without a SetControlsEnabled method from raising
		// errors.
		if( uiroot ) uiroot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver );
		
		// Disable bounds
		// We enable it at the end of of this transition
		// so we don't trigger any sounds while we're transitioning
		TopDownBoundingArea bounds = FindObjectOfType( typeof( TopDownBoundingArea ) ) as TopDownBoundingArea;
		if( bounds ) bounds.enabled = false;
		
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		Camera.main.BroadcastMessage("SetCameraEnabled", false );
		Camera.main.SendMessage("SetZoom", 0f );
		
		if( m_fader == null ) m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		if( m_fader )
		{
			m_fader.fade = 1f;
			m_fader.FadeOverDuration( 0f, 1f, true );
		}
		
		//this is just to disable the boat animation that is the parent 
		boat.SetActive(false);
		transitionOut.SetActive(false);
		// animation starts for the first boat here
		transitionIn.SetActive( true );
		
		// FindChild returns null for a missing path, so renaming anything under this hierarchy
		// makes the .transform access throw.
		cameraTransform = transitionIn.transform.FindChild("Animation/Boat/BoatRunner/SideCamera").transform;
		// Parenting the camera to the side camera makes it ride along with the boat until it is
		// unparented after the track ends.
		Camera.main.transform.parent = cameraTransform;
		Camera.main.transform.position = cameraTransform.position;
		Camera.main.transform.forward = cameraTransform.forward;
		yield return new WaitForSeconds(1f);
		
		Runner runner = transitionIn.GetComponentInChildren<Runner>();
		Movement movement = transitionIn.GetComponentInChildren<Movement>();
		while( runner.trackDistance - runner.track.GetDistance(runner.index, runner.current) > stopDistance ) yield return 0;

		// The speed is captured once so every frame lerps from the original value rather than from
		// the already reduced one.
		float maxSpeed = movement.maxSpeed;
		while( !(runner.endOfTrack) )
		{
			float currentDistance = runner.track.length - runner.trackDistance;
			float distance = Mathf.Clamp01( currentDistance / stopDistance );
			// Example: maxSpeed 20, stopDistance 5 and 2 units left give a ratio of 0.4, so the
			// speed is Lerp(20, 1, 0.6) = 8.6, reaching 1 at the end.
			movement.maxSpeed = Mathf.Lerp( maxSpeed, 1f, 1f-distance );
			yield return 0;
		}
		

		// The camera is unparented so the boat no longer drags it, and the static CameraPosition
		// child becomes the target of the glide below.
		Camera.main.transform.parent = null;
		cameraTransform = transitionIn.transform.FindChild("CameraPosition").transform;

		yield return new WaitForSeconds(1.5f);
		
		m_time = 0f;
		while (m_time < 1f)
		{
			// The step adds fixedDeltaTime regardless of frame time and lerps from the current
			// pose, giving an ease-out. Example: a step of 0.02 needs 50 frames, and the first
			// frame covers 2% of the gap.
			m_time += Time.fixedDeltaTime;
			m_time = Mathf.Clamp01(m_time);
			
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, cameraTransform.position, m_time);
			Camera.main.transform.forward = Vector3.Lerp(Camera.main.transform.forward, cameraTransform.forward, m_time);
			yield return 0;
		}
		//end of the loop, now all the controls can be activated again
		yield return 0;

		if( uiroot ) uiroot.BroadcastMessage("SetControlsEnabled", true, SendMessageOptions.DontRequireReceiver );
		if( bounds ) bounds.enabled = true;
		
		Camera.main.SendMessage("SetZoom", 0f );
		Camera.main.BroadcastMessage("SetInputEnabled", true);
		Camera.main.BroadcastMessage("SetCameraEnabled", true );
		// This ends in the same state Awake sets up for an ordinary arrival: the static boat is
		// shown and both animated objects are hidden.
		boat.SetActive(true);
		transitionOut.SetActive(false);
		transitionIn.SetActive(false);
		m_inProgress = false;
	}
	
	IEnumerator TransitionOut(){
		m_inProgress = true;
		
		if( m_fader == null )
		{
			m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		}
		if( m_fader )
		{
			m_fader.fade = 0f;
			m_fader.FadeOverDuration( 1f, 0.5f, false );
		}
		yield return new WaitForSeconds(0.5f);

		boat.SetActive(false);
		transitionIn.SetActive(false);

		//activate the transition of the boat
		transitionOut.SetActive(true);
		
		Movement movement = transitionOut.GetComponentInChildren<Movement>();
		// The speed is held at zero so the boat waits through the fade-in and the three-second
		// pause.
		if( movement ) movement.maxSpeed = 0f;
		
		cameraTransform = transitionOut.transform.FindChild("Boat/BoatRunner/SideCamera").transform;
		Camera.main.transform.position = cameraTransform.position;
		Camera.main.transform.forward = cameraTransform.forward;
		
		if( m_fader == null ) m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		if( m_fader )
		{
			m_fader.fade = 1f;
			m_fader.FadeOverDuration( 0f, 0.5f, true );
		}
		
		// Disable UI controls
		GameObject uiroot = GameObject.FindWithTag( "UIRoot" );
		if( uiroot ) uiroot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver );
		
		// Disable bounds
		// We enable it at the end of of this transition
		// so we don't trigger any sounds while we're transitioning
		TopDownBoundingArea bounds = FindObjectOfType( typeof( TopDownBoundingArea ) ) as TopDownBoundingArea;
		if( bounds ) bounds.enabled = false;
		
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		Camera.main.BroadcastMessage("SetCameraEnabled", false );
		
		yield return new WaitForSeconds(3f);
		
		// Neither lookup is null-checked, so the main camera must carry both components.
		Camera.main.GetComponent<CameraZoom>().enabled = false;
		Camera.main.GetComponent<TopDownRotateCamera>().enabled = false;
		Camera.main.transform.parent = cameraTransform;
		m_time = 0f;
		while( m_time < 1f )
		{
			m_time += Time.fixedDeltaTime;
			// The lerp runs from the current speed, and Mathf.Lerp clamps t, so the step where
			// m_time reaches 1 lands exactly on 5.
			if( movement ) movement.maxSpeed = Mathf.Lerp( movement.maxSpeed, 5f, m_time );
			yield return 0;
		}
		
		yield return new WaitForSeconds(3f);
		
		if( m_fader == null ) m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		if( m_fader )
		{
			m_fader.fade = 0f;
			m_fader.FadeOverDuration( 1f, 0.5f, false );
		}
		
		yield return new WaitForSeconds(0.5f);
		
		// LoadLevel runs its coroutine on the SceneManager, which replaces the scene, so the lines
		// after this run only if this object is still alive a frame later.
		SingletonBehaviour<SceneManager>.instance.LoadLevel(level);
		yield return 0;
		m_inProgress = false;
	}
}
