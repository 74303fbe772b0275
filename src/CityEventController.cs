using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts the city's events on the event spawns of the unlocked districts. Every district reports
/// once as it starts (UnRegisterNeighborhood); when the last one has, the events are dispatched,
/// one per prefab on spawns picked at random, and AreAllDispatch turns true.
/// </summary>
public class CityEventController : SingletonBehaviour<CityEventController>
{
    public GameObject[] prefabs = new GameObject[0];

    private List<CityEventSpawn> m_spawns = new List<CityEventSpawn>();

    private int m_waiting;

    private bool m_dispatched;

    public bool AreAllDispatch { get { return m_dispatched; } }

    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();

        m_waiting = Neighborhood.GetAll().Length;
    }

    public void AddSpawns(CityEventSpawn[] spawns)
    {
        foreach (CityEventSpawn spawn in spawns)
        {
            if (spawn != null && !m_spawns.Contains(spawn))
            {
                m_spawns.Add(spawn);
            }
        }
    }

    public void UnRegisterNeighborhood()
    {
        m_waiting--;
        if (m_waiting <= 0 && !m_dispatched)
        {
            Dispatch();
        }
    }

    private void Dispatch()
    {
        m_dispatched = true;

        m_spawns.Shuffle();
        for (int i = 0; i < prefabs.Length && i < m_spawns.Count; i++)
        {
            if (prefabs[i] != null)
            {
                Instantiate(prefabs[i], m_spawns[i].transform.position, m_spawns[i].transform.rotation);
            }
        }
    }
}
