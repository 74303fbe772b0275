/*
 * Each frame, shows the parent neighborhood's price with thousands separators and a dollar sign,
 * in red when the user's studs fall below it.
 */
using UnityEngine;

public class UINeighborhoodCost : MonoBehaviour
{
	Neighborhood m_neighborhood;
	UILabel m_label;
	
	void Start()
	{ 
		m_neighborhood = transform.GetComponentInParents<Neighborhood>();
		m_label = gameObject.GetComponent<UILabel>();
	}
	
	void Update()
	{
		if(null!= m_neighborhood && null != m_label)
		{
			// For example, 12500 shows as "12,500$" and 0 shows as "0$".
			m_label.text = string.Format("{0:#,###0}",SingletonBehaviour<NeighborhoodController>.instance.GetPrice(m_neighborhood.neighborhoodId)) + "$";
			
            m_label.color = (SingletonBehaviour<User>.instance.GetStuds()-SingletonBehaviour<NeighborhoodController>.instance.GetPrice(m_neighborhood.neighborhoodId) < 0)?Color.red:Color.white;
		}
	}
}
