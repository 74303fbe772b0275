/*
 * Once update is set by CreateObject, moves and turns the object from start to destination over
 * 0.7 seconds, then puts it back at start one second after arriving. Its renderer shows only while
 * the player is within distance and facing the same general way as the object.
 */
using UnityEngine;

public class BoatBridge : MonoBehaviour
{
	public bool update;
	
	public Transform start;
	public Transform destination;
	public float distance=15.0f;
	private GameObject player;
	
	private Renderer m_renderer;
	
	private float m_time;
	
	void Awake()
	{
		player=GameObject.FindGameObjectWithTag("Player");
		m_renderer=GetComponentInChildren<Renderer>();
	}
	
	void CreateObject()
	{
		update=true;
	}
	
	void Update()
	{
		if(update)
		{
			m_time+=Time.deltaTime;
			float smooth=m_time/0.7f;
			transform.position=Vector3.Lerp(start.position,destination.position,smooth);
			// Rotation uses smooth*3, so the turn finishes in about a third of the travel time.
			transform.rotation=Quaternion.Slerp(start.rotation,Quaternion.LookRotation(-destination.forward),smooth*3);
			// Lerp clamps t at 1, so after 0.7 s the position equals destination exactly and this
			// branch runs.
			if(transform.position==destination.position)
			{
				update=false;
				m_time=0;
				Invoke("Reset",1);
			}
		}
		
		if(Vector3.Distance(transform.position,player.transform.position)<distance && Vector3.Dot(player.transform.forward,transform.forward)>0)
		{
			m_renderer.enabled=true;
		}
		else
		{
			m_renderer.enabled=false;
		}
	}
	
	void Reset()
	{
		transform.position=start.position;
	}
}
