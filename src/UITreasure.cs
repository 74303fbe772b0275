/*
 * Shows the treasure counter as collected over total, and plays a scale pulse each time a treasure
 * is found.
 */
using UnityEngine;

public class UITreasure : MonoBehaviour 
{
	private UILabel m_label;
	private UIScale m_scale;
	
	public TreasureSpawnPoints treasureSpawnPoints;
	
	private void Awake()
	{
		Messenger.AddListener("FOUND_TREASURES", OnFoundTreasure);
		
		m_label = GetComponent<UILabel>();
		m_scale = GetComponentInParent<UIScale>();
		
		// A spawner assigned in the inspector is kept; otherwise the first one found in the scene
		// is used.
		if(null == treasureSpawnPoints)
		{
			treasureSpawnPoints = FindObjectOfType(typeof(TreasureSpawnPoints)) as TreasureSpawnPoints;
		}
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener("FOUND_TREASURES", OnFoundTreasure);
	}
	
	// Animacion de encontrar un cofre.
	private void OnFoundTreasure()
	{
		m_scale.Play();
	}
	
	// Actualiza el valor del label.
	private void Update()
	{
		if(null != m_label)
		{
			// Rebuilt every frame, for example "2/5". The total shown is numTreasures after
			// TreasureSpawnPoints may have lowered it in Awake.
			m_label.text = treasureSpawnPoints.TreasuresCollected.ToString() + "/" + treasureSpawnPoints.numTreasures.ToString();
		}
	}
}
