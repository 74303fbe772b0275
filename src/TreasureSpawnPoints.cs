using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places chests at random spawn points at load, counts finds, and broadcasts "FOUND_ALL_TREASURES"
/// once the count matches numTreasures.
/// </summary>
public class TreasureSpawnPoints : MonoBehaviour 
{
	/// <summary>
	/// Only the first prefab for each Treasure type is kept, and the array is released after Awake.
	/// </summary>
	public GameObject[] treasurePrefab;
	
	private TreasureSpawnPoint[] spawnPoints;
	private List<TreasureSpawnPoint> m_spawnPoints = new List<TreasureSpawnPoint>();
	private Dictionary<TreasureType, GameObject> prefabs = new Dictionary<TreasureType, GameObject>();
	
	/// <summary>
	/// Capped in Awake to one less than the number of spawn points: 5 with 4 points becomes 3, and
	/// with no points it becomes -1.
	/// </summary>
	public int numTreasures = 5;
	
	private int m_treasuresCollected;
	private bool m_collectable;
	private List<Transform> m_treasures = new List<Transform>();
	
	public int TreasuresCollected
	{
		get{ return m_treasuresCollected; }
	}
	
	public bool Collectable
	{
		set{m_collectable = value;}
		get{return m_collectable;}
	}
	
	private void Awake()
	{
		Messenger.AddListener("FOUND_TREASURES",OnFoundTreasure);
		// The all-found check runs on ANIMATION_DONE, not FOUND_TREASURES, so the win waits for
		// the last reveal to end.
		Messenger.AddListener("ANIMATION_DONE", FoundAllTreasures);
		
		spawnPoints = FindObjectsOfType(typeof(TreasureSpawnPoint)) as TreasureSpawnPoint[];
		m_spawnPoints.AddRange(spawnPoints);
		
		for (int i = 0; i < treasurePrefab.Length; i++) 
		{
			Treasure t = treasurePrefab[i].GetComponent<Treasure>();
			if(!prefabs.ContainsKey(t.type))
			{
				prefabs.Add(t.type, treasurePrefab[i]);
			}
		}
		treasurePrefab = null;
		
		if (numTreasures >= m_spawnPoints.Count)
		{
			numTreasures = m_spawnPoints.Count - 1;
		}
		// Runs in Awake so that m_treasures is filled before Start hands it to RadarUI.
		Dispatch();
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener("FOUND_TREASURES",OnFoundTreasure);
		Messenger.RemoveListener("ANIMATION_DONE", FoundAllTreasures);
	}
	
	private void Start()
	{
		// Cleared by the controller's Teardown; finds count only while this is true.
		m_collectable = true;
		RadarUI ui = FindObjectOfType<RadarUI>();
		if(ui){
			ui.InitTreasures(m_treasures.ToArray());
		}
	}

	private void OnFoundTreasure()
	{
		if(m_collectable)
		{
			m_treasuresCollected++;
		}
	}
	
	private void FoundAllTreasures()
	{
		// This is an exact match: the event fires for the reveal that brings the count to
		// numTreasures, and never for later ones.
		if(m_treasuresCollected == numTreasures)
		{
			Messenger.Broadcast("FOUND_ALL_TREASURES", MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}

	/// <summary>
	/// The spawn point's local pose is copied into this object's local space, so the chest lands on
	/// the spawn point only when both share the same parent frame.
	/// </summary>
	private void Create(TreasureSpawnPoint spawn, TreasureType type, bool rotation)
	{
		// Instanciamos el nuevo GameObject tipo "TreasurePrefab" del tipo "type".
		GameObject go = Instantiate(prefabs[type]) as GameObject;
		go.transform.parent = this.transform;
		go.transform.localPosition = spawn.transform.localPosition;
		go.transform.localRotation = spawn.transform.localRotation;
		
		m_treasures.Add(go.transform);
		
		TreasureAnimation animation = go.GetComponent<TreasureAnimation>();
		if(animation)
		{
			animation.enabledPlayerRotation = rotation;
		}
	}
	
	/// <summary>
	/// Places at most one ShipWreck chest first, on a random point flagged for it. It then fills
	/// the rest from random points, each with a random allowed type, so later picks may also yield
	/// ShipWreck.
	/// </summary>
	private void Dispatch()
	{
		bool found = false;														// Variable que nos indica que no existen TreasureSpawn validos.
		// Reduced by one when the ShipWreck chest is placed, so numTreasures still counts it.
		int treasures = numTreasures;											// Creamos una variable auxiliar en la cual almacenamos la cantidad de cofres que existiran en el mapa.
		List<TreasureSpawnPoint> shipWrecks = new List<TreasureSpawnPoint>();	// Creamos una lista en la cual almacenaremos los TreasureSpawn que contengan el Flag de "ShipWreck".
		
		// En este ciclo buscamos aquellas TreasureSpawn que contengan el Flag de "ShipWreck" y las guardamos en lugar de las que no tengan dicho Flag.
		for (int k = 0; k < m_spawnPoints.Count; k++)
		{
			TreasureSpawnPoint point = m_spawnPoints[k].GetComponent<TreasureSpawnPoint>();
			
			TreasureType aux = point.availableTreasures;
			
			if(FlagsHelper.IsSet(aux, TreasureType.ShipWreck))
			{
				shipWrecks.Add(m_spawnPoints[k]);
			}									
		}
		
		// Verificamos que si existieran o no TreasureSpawn que contengan el Flag de ShipWreck.
		if(shipWrecks.Count == 0)
		{
		}
		else
		{
			// Hacemos un reshhufle de nuestra lista de ShipsWrecks validos (que contengan el Flag de ShipWreck).
			shipWrecks.Shuffle();
			
			TreasureSpawnPoint spawn = shipWrecks[0].GetComponent<TreasureSpawnPoint>();
			Create(spawn, TreasureType.ShipWreck, spawn.enabledPlayerRotation);
			// Removemos de la lista el SpawnPoint del TIPO "ShipWreck" ya que ya no lo necesitariamos;
			m_spawnPoints.Remove(spawn);
			
			// Limpiamos la lista de ShipWreck.
			shipWrecks.Clear();
			
			// Restamos de la cantidad de cofres que existiran en el mapa.
			--treasures;
		}
		
		// Recorremos el resto de los SpawnPoint que existen.
		for (int a = 0; a < treasures; a++)
		{
			// Evitamos que el arreglo de los SpawnPoint este vacio, mientras aun falten ciclos por recorrer.
			if(m_spawnPoints.Count > 0)
			{
				// Hacemos shuffle a los SpawPoints estando considerando nuevamente al SHIPWRECK.
				m_spawnPoints.Shuffle();
				
				// Obtenemos un SpawnPoint. 
				TreasureSpawnPoint spawn = m_spawnPoints[0].GetComponent<TreasureSpawnPoint>();
				
				// Obtenemos los tipos de Cofres validos del SpawnPoint (incluyendo a el Shipwreck).
				TreasureType aux = spawn.availableTreasures;
				
				// Definimos una lista tipo enum para almacenar valores de TreasureType.
				List<TreasureType> availables = new List<TreasureType>();
				
				// En este ciclo se agregan a la lista los TreasureType activos dentro del Spawn.
				foreach (TreasureType type in System.Enum.GetValues(typeof(TreasureType)))
				{
					if(FlagsHelper.IsSet(aux, type))
					{
						// Agregamos a la lista todos los TreasureType activos dentro del Spawn.
						availables.Add(type);
					}
				}
				
				// Hacemos Shuffle a la lista que contiene los TreasureType "disponibles".
				availables.Shuffle();
				
				// A point with no allowed type places nothing: it leaves the list and the iteration
				// is taken again.
				if(availables.Count > 0)
				{
					// Creamo un nuevo GameObject tipo Tesoro en base al primer elemento del la lista ya dispatchada de TreasureType.
					Create(spawn, availables[0], spawn.enabledPlayerRotation);
					
					// Removemos el SpawnPoint de la lista, por haber sido usado.
					m_spawnPoints.RemoveAt(0);
				}
				else
				{
					m_spawnPoints.RemoveAt(0);
					a--;
				}
			}
		}
		
		// Destruimos todos los SpawnPoint.
		foreach (TreasureSpawnPoint point in spawnPoints) 
		{
			// Destroys every point found in Awake, used or not. The chests are separate instances
			// parented here.
			Destroy(point.gameObject);
		}
		// Asignamos la variable que nos contiene los SpawPoints a nulo, para limpiar posible basura.
		m_spawnPoints = null;
	}
}
