/*
 * Sinks the alligator toward divedepth whenever any tracked target comes within distanceMin, and
 * otherwise eases it back up to a height of zero. Awake gathers the targets once: the first
 * Enemy-tagged object and a PhysicsVehicleBase, each if found. Diving cancels a running attack
 * animation.
 */
using UnityEngine;

using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public class AlligatorDive : MonoBehaviour
{
	private bool m_dive;
    public float speed=1;
    public float distanceMin=20;
    public float divedepth=-1;
	
	private Animator m_animator;
	private Transform m_transform;
	private List<Transform> m_targets= new List<Transform>();
	
	void Awake()
	{
		m_transform=GetComponent<Transform>();
		m_animator=GetComponent<Animator>();
		
		GameObject tmpEnemy=GameObject.FindGameObjectWithTag("Enemy");
		if(tmpEnemy!=null)m_targets.Add(tmpEnemy.GetComponent<Transform>());
		PhysicsVehicleBase vehicle=(PhysicsVehicleBase) FindObjectOfType(typeof(PhysicsVehicleBase));
		if(vehicle!=null)m_targets.Add(vehicle.GetComponent<Transform>());
	}
	
	void Update()
	{
		m_dive=false;
		
		for(int i=0;i<m_targets.Count;i++)
		{
			float distance=Vector3.Distance(m_transform.position,m_targets[i].position);

			if(distance<=distanceMin)
				m_dive=true;
		}

		// The height goal is world y=0 unless diving; Lerp with speed*deltaTime closes a fraction
		// of the gap each frame, e.g. speed 1 at 60 fps closes about 1.7% per frame.
		float targetY=0;
		if(m_dive)
		{
			if(m_animator.GetBool("Attack"))
			{
				OnAttack(false);
			}
			targetY=divedepth;
		}
		
		m_transform.position=Vector3.Lerp(m_transform.position,new Vector3(m_transform.position.x,targetY,m_transform.position.z),speed*Time.deltaTime);
	}
	
	public void OnAttack(bool value)
	{
		m_animator.SetBool("Attack",value);
	}
}
