/*
 * Places vehicle-part pickups at registered spawn points, preferring points far from the most
 * recently used ones. Spawns wait in an open list, and each used spawn moves to a close list. Once
 * more than two spawns are closed, the oldest returns to open, so the last two used stay out of
 * rotation. Start waits one frame before the first dispatch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class VehiclePartDispatcher : MonoBehaviour {

    public GameObject[] prefabs;

    private List<VehiclePartSpawn> open = new List<VehiclePartSpawn>();
    private List<VehiclePartSpawn> close = new List<VehiclePartSpawn>();

    private IEnumerator Start()
    {
        // Yielding 0 delays the first dispatch by one frame.
        yield return 0;

        Dispatch();
    }

    public void AddSpawns(VehiclePartSpawn[] spawns)
    {
        foreach (VehiclePartSpawn spawn in spawns)
        {
            AddSpawn(spawn);
        }
    }

    public void AddSpawn(VehiclePartSpawn spawn)
    {
        // A spawn already waiting is not added twice.
        if (!open.Contains(spawn))
        {
            open.Add(spawn);
        }
    }

    public bool Dispatch()
    {
        // -1 asks Dispatch to choose a random type.
        return Dispatch((VehicleType)(-1));
    }

    public bool Dispatch(VehicleType type)
    {
        if (open.Count <= 0) return false;

        // Outside these two tutorial stages, the all-parts check is skipped.
        if(TutorialController.instance.stage == TutorialStage.Completed || TutorialController.instance.stage == TutorialStage.ShowVehicleUnlocked)
        {
            if (VehiclePartController.instance.AllPartsTaken) return false;
        }

        // pick the spawn farthest from the recently used ones
        open.Shuffle();

        float distance = 0.0f;
        // With no closed spawns every score is 0 and none beats it, so the first spawn after the
        // shuffle, a random one, is used.
        VehiclePartSpawn spawnpoint = open[0];

        foreach(VehiclePartSpawn spawn in open)
        {
            float _dist = 0.0f;

            // The score is the summed distance to every closed spawn; distances of 3 and 5 give 8.
            for (int i = 0; i < close.Count; i++)
            {
                _dist += Vector3.Distance(spawn.transform.position, close[i].transform.position);
            }

            if (_dist > distance)
            {
                distance = _dist;
                spawnpoint = spawn;
            }
        }

        if (type == (VehicleType)(-1))
        {
            // Asks only for types that allow city parts; -1 comes back when none remain, and
            // CreatePart then returns null.
            type = VehiclePartController.instance.GetRandomVehicleType(true);
        }

        

        GameObject part = CreatePart(type);

        // When no part is created, both lists stay as they were and false is returned.
        if (!part) return false;

        open.Remove(spawnpoint);
        close.Add(spawnpoint);

        part.transform.position = spawnpoint.transform.position;

        // With three spawns closed, the oldest, at index 0, goes back to open.
        if (close.Count > 2)
        {
            VehiclePartSpawn spawn = close[0];

            close.Remove(spawn);
            open.Add(spawn);
        }

        return true;
       
    }

    private GameObject CreatePart(VehicleType type)
    {
        // Prefabs are indexed by type value minus one, so prefabs[0] belongs to type value 1.
        if (type != (VehicleType)(-1) && null != prefabs[((int)type) - 1])
        {
            return Instantiate(prefabs[((int)type) - 1], Vector3.zero, Quaternion.identity) as GameObject;
        }

        return null;
    }
}
