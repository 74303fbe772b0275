using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the unlocked districts with agents: vehicles from VehicleFactory on the roads open to
/// traffic, pedestrians from its own prefabs on the roads open to them, one road after the other.
/// </summary>
public class AgentFactory : SingletonBehaviour<AgentFactory>
{
    public GameObject[] pedestrians = new GameObject[0];

    /// <summary>
    /// count unlocked vehicles of the type; none when no road has traffic.
    /// </summary>
    public GameObject[] SpawnUnlockedVehicles(int count, Vehicle.Type type, Road[] roads)
    {
        List<Road> open = FindRoads(roads, true);
        if (open.Count == 0)
        {
            return new GameObject[0];
        }
        GameObject[] vehicles = VehicleFactory.instance.CreateRandom(count, type);
        Place(vehicles, open);
        return vehicles;
    }

    /// <summary>
    /// count pedestrians picked at random among the prefabs; none when no road has pedestrians.
    /// </summary>
    public GameObject[] SpawnPedestrians(int count, Road[] roads)
    {
        List<Road> open = FindRoads(roads, false);
        if (open.Count == 0 || pedestrians.Length == 0)
        {
            return new GameObject[0];
        }
        GameObject[] minifigs = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            minifigs[i] = Instantiate(pedestrians[Random.Range(0, pedestrians.Length)], Vector3.zero, Quaternion.identity) as GameObject;
        }
        Place(minifigs, open);
        return minifigs;
    }

    private static List<Road> FindRoads(Road[] roads, bool traffic)
    {
        List<Road> open = new List<Road>();
        foreach (Road road in roads)
        {
            if (road != null && (traffic ? road.hasTraffic : road.hasPedestrians))
            {
                open.Add(road);
            }
        }
        return open;
    }

    private static void Place(GameObject[] agents, List<Road> roads)
    {
        for (int i = 0; i < agents.Length; i++)
        {
            agents[i].transform.position = roads[i % roads.Count].transform.position;
        }
    }
}
