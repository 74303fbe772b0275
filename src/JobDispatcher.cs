using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The jobs a district offers, each shown in the city by its launcher (the object the player
/// drives into to start it, inactive until dispatched). They count once the district registers
/// them, and DispatchJobs shows the registered ones.
/// </summary>
public class JobDispatcher : MonoBehaviour
{
    [System.Serializable]
    public class Entry
    {
        public JobType type;
        public GameObject launcher;
    }

    public Entry[] jobs = new Entry[0];

    private List<Entry> m_registered = new List<Entry>();

    public void RegisterJobs()
    {
        m_registered = new List<Entry>(jobs);
    }

    public int GetCountForType(JobType type)
    {
        return m_registered.FindAll(job => job.type == type).Count;
    }

    void DispatchJobs()
    {
        foreach (Entry job in m_registered)
        {
            if (job.launcher != null)
            {
                job.launcher.SetActive(true);
            }
        }
    }
}
