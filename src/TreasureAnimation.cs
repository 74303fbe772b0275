using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the reveal for one chest: freezes the submarine and air meter, flies the camera to the
/// chest's "Camera001" child, opens the chest, awards studs, shows the photo with a flash, then
/// flies back and resumes play. "ANIMATION_DONE" is broadcast only at the very end.
/// </summary>
public class TreasureAnimation : MonoBehaviour 
{
	private Animator m_animator;
	private ParticleSystem particles;
	private PhysicSubmarine m_submarine;
	private CameraFollow m_cameraFollow;
	private AirMeter m_meter;
	private Animator m_subAnimator;
	private StudCounter m_studCounter;
	
	public bool enabledPlayerRotation = true;
	public float durationCamTransition = 1f;
	private Vector3 m_positionCamera;
	private Camera m_camera;
	private GameObject m_uiCamera;
	private GameObject m_cameraFade;
	private GameObject m_picture;
	private GameObject m_shark;
	private float m_time;
	private int m_studs;
	
	/// <summary>
	/// Awake appends the chest type's ToIndex() plus one, so an index of 2 gives "deepSeaPhoto03".
	/// </summary>
	private string m_spriteName = "deepSeaPhoto0";
	private UISprite m_sprite;
		
	void Awake()
	{
		// These lookups expect a PhysicSubmarine, a "UIRoot"-tagged object with the picture
		// children, and a Treasure on this object. If one is missing, Awake throws.
		m_submarine = FindObjectOfType(typeof(PhysicSubmarine)) as PhysicSubmarine;
		m_subAnimator = m_submarine.GetComponentInChildren<Animator>();							// Animation del sub.
		m_animator = GetComponent<Animator>();													// Animación de la camara del cofre.
		particles = GetComponentInChildren<ParticleSystem>();
		m_camera = Camera.main;
		m_cameraFollow = m_camera.GetComponent<CameraFollow>();
		m_meter = FindObjectOfType(typeof(AirMeter)) as AirMeter;
		m_studCounter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
		
		// Without a controller in the scene, m_studs stays 0 and opening the chest awards no
		// studs.
		TreasureHunterMinigameController t = FindObjectOfType(typeof(TreasureHunterMinigameController)) as TreasureHunterMinigameController;
		if(t)
		{
			m_studs = t.numStudsTreasureReward;
		}
		
		Transform sharkTransform = transform.FindChild("Shark");								// Modelo del tiburon usado en la animacion.
		if(sharkTransform != null)
		{
			m_shark =sharkTransform.gameObject;
		}
		GameObject uiRoot = GameObject.FindWithTag("UIRoot");
		m_uiCamera = uiRoot.transform.FindChild("Camera/CameraPicture").gameObject;
		m_uiCamera.SetActive(false);															// Camara UI que contiene las fotos encontradas.
		m_picture = uiRoot.transform.FindChild("Camera/Pictures/Picture").gameObject;
		m_sprite = m_picture.GetComponent<UISprite>();
		m_spriteName += GetComponent<Treasure>().type.ToIndex()+1;
	}

	public void TreasureFoundAnimation()
	{
		StartCoroutine("PlayAnimation");
	}
	
	IEnumerator PlayAnimation()
	{
		// Both are frozen before anything moves, so input can't move the sub and air doesn't drain
		// during the reveal. The meter restarts only at the end.
		m_submarine.Stop();																		// Desactiva el input y la fisica de la submarina.
		m_meter.stop = true;																	// Detieno el curso del "medidor de aire".
		//---------------------------------- CAMBIO DE CAMRA ----------------------------------
		Quaternion rotation = m_camera.transform.rotation;
		Transform t = transform.FindChild("SubPosition");
		m_submarine.OnPositionAndOrientation(t.position, t.forward);
		
		// If the submarine never reports ok, the sequence stops here with the air meter still
		// frozen.
		while(m_submarine.State != SubmarineState.ok)											// Espera a que llegue a la posicion deseada antes de ejecutar la animación.
		{
			yield return 0;
		}
		
		// Must be off before the camera moves, or the follow script would overwrite the
		// interpolated pose each frame.
		m_cameraFollow.enabled = false;															// De-Active el follow de la camara.
		// from and fromForward are captured after the sub has arrived, and they are the pose the
		// camera returns to.
		Vector3 from = m_camera.transform.position;												// Cacheo la posición de la camara.
		Vector3 to = transform.FindChild("Camera001").position;									// Capturo la posicion y orientación del Cofre.
		Vector3 fromForward = m_cameraFollow.transform.forward;
		Vector3 toForward = transform.FindChild("Camera001").forward;
		rotation = m_camera.transform.rotation;
		m_time = 0;
		
		// Slerp clamps t to 1, so the last frame lands on the target even when m_time overshoots.
		// With durationCamTransition at zero or below, the loop is skipped and the camera stays
		// put. Vector3.Slerp treats the positions as vectors from the world origin, so the path
		// arcs around it.
		while(m_time < durationCamTransition)
		{
			m_time += Time.deltaTime;															// Calcula la posicion y la orientacion del Cofre.
			m_camera.transform.position = Vector3.Slerp(from, to, m_time / durationCamTransition);
			m_camera.transform.rotation = Quaternion.Slerp(rotation,Quaternion.LookRotation(toForward),m_time / durationCamTransition);
			yield return 0;
		}
		
		if(m_shark)
		{
			m_shark.SetActive(true);															// Activa el Modelo del tiburon durante la animacion.
		}
		//---------------------------------- FIN CAMBIO DE LA CAMARA ----------------------------------
		m_animator.SetBool("OpenTreasure", true);												// Activa la animación del cofre.
		
		if(m_subAnimator)
		{
			Messenger<TreasureHunterAudio.AudioTreasureHunter, string>.Broadcast("Audio",TreasureHunterAudio.AudioTreasureHunter.Harms, null, MessengerMode.DONT_REQUIRE_LISTENER);	// Sonido (Eja!) de la gente (Sub) cuando abre el cofre.
			m_subAnimator.SetBool("harms", true);												// Animacion de el sub cuando abre el cofre.
		}
		particles.Clear();
		particles.Stop();		
		
		yield return new WaitForSeconds(1.22f);													// Espera a que se ejecute la animacion (Abrir Cofre).
		
		Messenger<TreasureHunterAudio.AudioTreasureHunter, string>.Broadcast("Audio",TreasureHunterAudio.AudioTreasureHunter.OpenChest, null, MessengerMode.DONT_REQUIRE_LISTENER);	// Sonido al abrir el cofre.
		// Studs are granted here, after the open animation; the score was already added on contact
		// by TreasureCollector.
		m_studCounter.AddStuds(m_studs);
		m_uiCamera.SetActive(true);																// Habilitamos la camara UI	
		m_sprite.spriteName = m_spriteName;														// Asigna el sprite en base al tipo de cofre que se ha encontrado.
		m_sprite.MakePixelPerfect();															// Hacemos la imagen con la mejor calidad.
		
		yield return new WaitForSeconds(1f);													// Unas milesimas antes del "FlashAnimation".
		
		m_cameraFade = m_camera.GetComponentInChildren<AttachToCamera>().gameObject;			//Guardamos la referencia del CameraFade (que se encuentra en la escena).
		if(m_cameraFade != null)	
		{
			m_cameraFade.SetActive(true);														// Lo hacemos visible.
		}
		
		// -------------------------------------- FLASH ANIMATION -------------------------------------------//
		
		Messenger<TreasureHunterAudio.AudioTreasureHunter, string>.Broadcast("Audio",TreasureHunterAudio.AudioTreasureHunter.Picture, null, MessengerMode.DONT_REQUIRE_LISTENER);	// El tono cuando el flach esta en medio de la animacion.
		
		if(m_cameraFade != null)
		{
			Flash flash = m_cameraFade.GetComponent<Flash>();											// Obtenemos el Componente del flash(Es un Fade).
			if(flash != null)
			{
				flash.Close(0.1f);																		// Va cerrando rapidamente.
				yield return new WaitForSeconds(0.2f);													// Entra el tiempo de cerrar y de abrir.
				flash.Open(0.5f);																		// Vuelve a abrirse.
			}
		}
		
		// --------------------- FIN FLASH --------------------//
		yield return new WaitForSeconds(1);														// Deja de mostrar la foto, despues de 1 segundo.
		// All chests share this one Picture object, found by path. It slides up to local (0,100,0)
		// over 1 s, and Lerp clamps t at 1.
		Vector3 localPosition = m_picture.transform.localPosition;
		m_time = 0.0f;
		while (m_time < 1.0f)
		{
			m_time += Time.deltaTime;
			m_picture.transform.localPosition = Vector3.Lerp(localPosition,Vector3.up*100,m_time);
			yield return 0;
		}
		yield return new WaitForSeconds(2);														// ---------TIEMPO DE FOTO TOTAL.
		m_uiCamera.SetActive(false);															// Desactiva la camara UI de la foto.
		// This slide to (0,-100,0) runs after the UI camera is off, so it isn't seen, and the next
		// reveal's upward slide starts from here.
		localPosition = m_picture.transform.localPosition;
		m_time = 0.0f;
		while (m_time < 1.0f)
		{
			m_time += Time.deltaTime;
			m_picture.transform.localPosition = Vector3.Lerp(localPosition, Vector3.up * -100, m_time);
			yield return 0;
		}
		if(m_subAnimator)
		{
			Messenger<TreasureHunterAudio.AudioTreasureHunter, string>.Broadcast("Audio",TreasureHunterAudio.AudioTreasureHunter.Harms, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);		// Termina la animacion de la gente (Sub).
			m_subAnimator.SetBool("harms", false);
		}
		if(m_shark)
		{
			m_shark.SetActive(false);															// Oculta el modelo del tiburon.
		}
		//-------------------------------------- CAMBIO DE CAMARA -------------------------------------------//
		
		rotation = m_camera.transform.rotation;													// Vuelve a la camara del principio.
		m_time = 0;
		
		while(m_time < durationCamTransition)
		{
			m_time += Time.deltaTime;
			m_camera.transform.position = Vector3.Slerp(to,from,m_time / durationCamTransition);
			m_camera.transform.rotation = Quaternion.Slerp(rotation, Quaternion.LookRotation(fromForward),m_time / durationCamTransition);
			yield return 0;
		}
		
		// Follow is restored only once the camera is back at the captured pose.
		m_cameraFollow.enabled = true;
		//-------------------------------- FIN CAMBIO DE CAMARA -------------------------------------------------
		yield return new WaitForSeconds(1);
		m_meter.stop = false;																	// Inicia el curso del "medidor de aire".
		
		// Set per spawn point by TreasureSpawnPoints.Create. When true, m_submarine.Play() isn't
		// called here; the sub only gets OnRotationAngle with the chest's forward.
		if(enabledPlayerRotation)
		{
			m_submarine.SendMessage("OnRotationAngle", transform.forward,SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			m_submarine.Play();
		}
		// TreasureSpawnPoints checks for the last chest on this event, so the level completes only
		// after the final reveal has finished.
		Messenger.Broadcast("ANIMATION_DONE", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
