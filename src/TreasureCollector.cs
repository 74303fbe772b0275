using UnityEngine;

public class TreasureCollector : MonoBehaviour 
{
	private TreasureAnimation m_animation;
	private StudsSpawner m_studsSpawner;
	private Scoring m_scoring;
				
	public int score = 8500;
	
	private void Awake()
	{
		m_scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
		m_animation = GetComponent<TreasureAnimation>();
	}
	
	/// <summary>
	/// Score is added on contact; studs come later, from TreasureAnimation.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			m_scoring.AddScore("Treasure",score);
			collider.enabled = false;															// Desabilitamos el collider, para que no se repita la colision.
			FindObjectOfType<RadarUI>().UpdateTreasures(transform);
			// Each broadcast adds one to the TreasureSpawnPoints count, so this must fire once per
			// chest, which the collider switch above ensures.
			Messenger.Broadcast("FOUND_TREASURES", MessengerMode.DONT_REQUIRE_LISTENER);		// Actualiza el UI de la cantidad de cofres encontrados que hay .
			Messenger.Broadcast("AIR_COLLECTED", MessengerMode.DONT_REQUIRE_LISTENER);			// Aumenta el aire por encontrar el cofre.
			m_animation.TreasureFoundAnimation();												// Handle para activar la animacion del botin (Cofre).
		}
	}
}
