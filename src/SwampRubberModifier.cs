/*
 * When the target object enters this trigger, sets the runner's Movement maxSpeed to speed every
 * frame for duration seconds; entering again restarts the timer.
 */
using UnityEngine;
using System.Collections;

public class SwampRubberModifier : MonoBehaviour
{
	public GameObject target;
	public GameObject runner;
	public float duration;
	public float speed;
	
	private float m_time;

	Movement m_mov;
	
	void Awake()
	{
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject==target)
		{
			m_mov=runner.GetComponent<Movement>();
			StopCoroutine("Boost");
			StartCoroutine("Boost");
		}
	}
	
	IEnumerator Boost()
	{
		m_time=0;
		while(duration>m_time)
		{
			m_time+=Time.deltaTime;
			m_mov.maxSpeed=speed;
			yield return 0;
		}
	}
}
