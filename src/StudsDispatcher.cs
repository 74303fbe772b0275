/*
 * Spawns numStuds copies of prefab as children at random spots within the screen area measured
 * once in Awake.
 */
using UnityEngine;

public class StudsDispatcher : MonoBehaviour
{
	// ATTRIBUTES
	
	public GameObject prefab;
	public int numStuds=20;
	
	private Vector3 m_bottomLeft;
	private Vector3 m_topRight;	
	private float m_scaleFactor=0.9f;
			
	// METHODS
	
	void Awake()
	{
		// Projects the screen corners at a depth of 0.9 times the camera's z position to get
		// world-space bounds for placement.
		m_bottomLeft=Camera.main.ScreenToWorldPoint(new Vector3(0,0,Camera.main.transform.position.z*m_scaleFactor));
		m_topRight=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,Camera.main.transform.position.z*m_scaleFactor));
	}
	
	public void Dispatch()
	{
		for(int i=0;i<numStuds;i++)
		{
			GameObject tmpObj=Instantiate(prefab) as GameObject;
			tmpObj.transform.parent=transform;
			// The world-space bounds are used as local positions, with z fixed at 0.
			tmpObj.transform.localPosition=new Vector3(Random.Range(m_bottomLeft.x,m_topRight.x),Random.Range(m_bottomLeft.y,m_topRight.y),0);
		}
	}
}
