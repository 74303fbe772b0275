/*
 * Trigger on an alligator part that, when a Player-tagged collider enters, turns on the parent
 * AlligatorDive's attack state and turns it off again 0.83 seconds later.
 */
using UnityEngine;

public class AlligatorAnimatorEventHelper : MonoBehaviour
{
	private Collider m_collider;
	private bool m_attack;
	
	private AlligatorDive m_alligatorDive;
	
	void Awake()
	{
		m_collider=gameObject.GetComponent<Collider>();
		m_alligatorDive=gameObject.GetComponentInParents<AlligatorDive>();
	}
	
    void OnTriggerEnter(Collider collider)
    {
		// m_attack blocks further triggers until OnAttackComplete runs, so only one attack runs at
		// a time.
		if(!m_attack && collider.CompareTag("Player"))
		{
			if(m_alligatorDive!=null)m_alligatorDive.OnAttack(true);
			m_attack=true;
			Invoke("OnAttackComplete",0.83f);		
		}
	}
	
	void OnAttackComplete()
	{
		if(m_alligatorDive!=null)m_alligatorDive.OnAttack(false);
		m_attack=false;
	}
}
