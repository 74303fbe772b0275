/*
 * On a Boost message, tightens the main camera's CameraFollow and then eases it back. Without
 * useFov, it lowers followSmooth by fixed steps down to SmoothFollowFloorValue, then raises it
 * each frame toward 10. With useFov, two factors fall from 1 to 0 and then climb back to 1, and
 * FixedUpdate uses them to lerp field of view and follow distance toward fov and distanceCam.
 * Steps are applied per frame and are not scaled by time.
 */
using UnityEngine;

public class BoostCamera : MonoBehaviour
{	
	private bool m_boost;
	private CameraFollow m_cam;

	private float m_baseFollowSmooth;
	
	public float IncreaseFollowSmoothValue;
	public float DecreaseFollowSmoothValue;
	public float SmoothFollowFloorValue;
	
	public bool useFov;
	public float fov=60;
	public float distanceCam=5; // distancia camara
	
	public float IncreaseFovSmoothValue;
	public float DecreaseFovSmoothValue;
	
	public float IncreaseDistSmoothValue;
	public float DecreaseDistSmoothValue;
	
	private float m_initDistanceCam;// distancia inicial de la camara
	
	/// <summary>
	/// Both factors are 1 at rest; one minus each gives the lerp weight toward the boost fov and
	/// distance.
	/// </summary>
	private float m_smoothDistance=1;
	private float m_initFov=60;
	private float m_FovSmooth=1;
	
	void Awake()
	{
		Messenger.AddListener("Boost",OnBoost);
		m_cam = Camera.main.GetComponent<CameraFollow>();
		m_baseFollowSmooth=m_cam.followSmooth;
		m_initDistanceCam=m_cam.distance;
		m_initFov=Camera.main.fieldOfView;
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("Boost",OnBoost);
	}
	
	void OnBoost()
	{
		m_boost=true;
	}
	
	void Update()
	{
		if(m_boost)
		{
			if(!useFov)
			{
				if(m_cam.followSmooth>SmoothFollowFloorValue)
				{
					m_cam.followSmooth-=DecreaseFollowSmoothValue;
				}
				else
				{
					m_boost=false;
				}
			}
			else
			{
				// Field of view moves first, then distance; m_boost clears only after both factors
				// reach 0.
				if(m_FovSmooth>0)
				{
					m_FovSmooth-=DecreaseFovSmoothValue;
				}
				else if(m_smoothDistance>0)
				{
					m_smoothDistance-=DecreaseDistSmoothValue;
				}
				else
				{
					m_boost=false;
				}
			}
		}
		else
		{
			if(!useFov)
			{
				if(m_cam.followSmooth<10)
				{
					m_cam.followSmooth+=IncreaseFollowSmoothValue;
				}
			}
			else
			{
				// Aumenta fov
				if(m_FovSmooth<1)
				{
					m_FovSmooth+=IncreaseFovSmoothValue;
				}
				else if(m_smoothDistance<1)
				{
					m_smoothDistance+=IncreaseDistSmoothValue;
				}
				else
				{
					m_boost=false;
				}
			}
		}
	}
	
	void FixedUpdate()
	{
		if(useFov)
		{
			// Example: m_initFov 60, fov 80 and m_FovSmooth 0.25 give 60+20*0.75 = 75.
			Camera.main.fieldOfView= Mathf.Lerp(m_initFov,fov,1-m_FovSmooth);
			m_cam.distance=Mathf.Lerp(m_initDistanceCam,distanceCam,1-m_smoothDistance);
		}
	}
}
