using UnityEngine;

/// <summary>
/// Calls OnSlowDown with MaxSpeed × speedMultiplier (half by default), renewed every physics step
/// while the sub stays inside. The first submarine to enter is cached. That submarine leaving
/// clears it, which stops the renewal until the next entry.
/// </summary>
public class DeepSeaAlgea : MonoBehaviour 
{	
	public float speedMultiplier = 0.5f;
	public float duration = 1f;
	
	private PhysicSubmarine m_physicSubmarine;
	
	private void OnTriggerEnter(Collider c)
	{
		if(m_physicSubmarine == null)
		{
			m_physicSubmarine = c.GetComponent<PhysicSubmarine>();
		}
		
		if(m_physicSubmarine != null)
		{
			m_physicSubmarine.OnSlowDown(duration, m_physicSubmarine.MaxSpeed * speedMultiplier);
		}
	}
	
	private void OnTriggerStay(Collider c)
	{
		if(m_physicSubmarine != null)
		{
			m_physicSubmarine.OnSlowDown(duration, m_physicSubmarine.MaxSpeed * speedMultiplier);
		}
	}
	
	private void OnTriggerExit(Collider c)
	{
		if(c.GetComponent<PhysicSubmarine>() == m_physicSubmarine)
			m_physicSubmarine = null;
	}
}
