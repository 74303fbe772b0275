/*
 * Drives one city neighborhood through its locked and unlocked states. On wake it names and
 * indexes its building lots, briefly activating the active root so they are found, and wires up
 * the purchase button. Start then merges in the saved unlock state and either unlocks in stages or
 * shows the locked view. Unlock applies any combination of UnlockType flags: it switches roots and
 * materials and enables lots, roads, agents, events, vehicle parts and jobs. Lot changes trigger a
 * recount of buildings per type, and a static lookup caches every neighborhood in the scene by id.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Neighborhood : MonoBehaviour
{
    /// <summary>
    /// The values are powers of two, so Unlock can test each step with a bitwise AND; All sets all
    /// six bits, giving 63.
    /// </summary>
    public enum UnlockType
    {
        Lots        = 1,
        Roads       = 2,
        Events      = 4,
        Agents      = 8,
        Parts       = 16,
        Jobs        = 32,
        
        Visual      = Roads|Events|Agents, // 1110
        All         = Lots|Roads|Events|Agents|Parts|Jobs,
    }
    
    public GameObject activeRoot;
    public GameObject lockRoot;
    public GameObject buildings;
    public GameObject environement;
    
    public string neighborhoodId;

    public Road[] roads;

    /// <summary>
    /// Pedestrian count passed to the agent factory in WaitAndSpawnAgents.
    /// </summary>
    public int nbMinifigs = 20;

    /// <summary>
    /// Land vehicle count passed to the agent factory in WaitAndSpawnAgents.
    /// </summary>
    public int nbVehicles = 10;

    public CityEventSpawn[] events;

    /// <summary>
    /// Set by Unlock or from the saved user state in Start. UnlockRoads reads it for every traffic
    /// flag, and NeighborhoodController reads it to find available jobs.
    /// </summary>
    public bool unlocked;

    private UINeighborhood m_ui;

    /// <summary>
    /// Lots keyed by the ids generated in Awake.
    /// </summary>
    private Dictionary<string, BuildingLot> m_buildingLots = new Dictionary<string, BuildingLot>();

    /// <summary>
    /// Building count per BuildingType, indexed by the enum's integer value and rebuilt from
    /// scratch on each lot change.
    /// </summary>
    private int[] m_buildingCounts = new int[Enum.GetValues(typeof(BuildingType)).Length];

    private bool m_spawned = false;
    
    private UnlockType m_unlockType = UnlockType.All;

    public UnlockType unlockType { get { return m_unlockType; } set { m_unlockType = value; } }

    void Awake()
	{
		m_ui = gameObject.GetComponentInChildren<UINeighborhood>();
		if(m_ui != null)
		{
            UISprite liteLabel = null;
            // Optional label under the lock UI; it is shown exactly when the unlock button is not
            // offered.
            Transform t = m_ui.transform.FindChild("UILocked/Unlockable/LiteVersion");
            if(t != null)
            {
                liteLabel = t.GetComponent<UISprite>();
            }
            // In the lite build, every neighborhood except the one with this id hides its purchase
            // button and shows the label instead; otherwise the button calls Purchase.
            if (GameController.isLite() && !"NC01".Equals(neighborhoodId))
            {
                m_ui.unlockButton.gameObject.SetActive(false);
                if (liteLabel != null)
                {
                    liteLabel.enabled = true;
                }
            }
            else
            {
			    EventDelegate.Add(m_ui.unlockButton.onClick, Purchase);
                if (liteLabel != null)
                {
                    liteLabel.enabled = false;
                }
            }
		}
		
		m_buildingLots = new Dictionary<string, BuildingLot>();
		
		m_buildingCounts = new int[Enum.GetValues(typeof(BuildingType)).Length];
		
		// GetComponentsInChildren skips inactive objects, so the root is switched on for the
		// search and restored to its earlier state afterwards.
		bool active = activeRoot.activeInHierarchy;
		activeRoot.SetActive(true);
		
		TutorialStage stage = SingletonBehaviour<User>.instance.GetTutorialStage();
		
		BuildingLot[] lots = gameObject.GetComponentsInChildren<BuildingLot>();
        for(int i=0;i<lots.Length;i++)
        {
            BuildingLot lot = lots[i];
			// Ids follow child order from 1, so the third lot of "A" is "A_3"; reordering the
			// children changes the ids.
			lot.id = neighborhoodId + "_" + (i+1);
			
			// Redirect 4th tutorial lot
			if(SingletonBehaviour<TutorialController>.instance.buildingIDTutorial == lot.id+"_TUT")
			{
				if(stage != TutorialStage.Completed && stage != TutorialStage.ShowVehicleUnlocked) // 4th tutorial still needed. Changes ids and send the right message
				{
					// The suffix must be added before the lot is keyed into the dictionary below,
					// so the tutorial finds it under its own id.
					lot.id += "_TUT";
					if(stage == TutorialStage.Construction)
					{
						lot.SendMessage("CreateEmptyLot"); // We create the empty lot for the tutorial state to work!
					}
				}
 			}
			
			// Two lots with the same id would make Add throw.
			m_buildingLots.Add(lot.id,lot);
			// Removed again in OnDestroy.
			lot.onChange += HandleBuildingLotChanged;
		}
		
		activeRoot.SetActive(active);
    }

    /// <summary>
    /// Undoes the button and lot subscriptions made in Awake.
    /// </summary>
    void OnDestroy()
    {
        if (m_ui != null)
        {
            EventDelegate.Remove(m_ui.unlockButton.onClick, Purchase);
        }
		
		foreach(BuildingLot lot in m_buildingLots.Values)
			lot.onChange -= HandleBuildingLotChanged;
    }
	
    /// <summary>
    /// Roads first get traffic flags from the inspector value of unlocked; after one frame, the
    /// saved state is merged in.
    /// </summary>
    IEnumerator Start()
    {
        UnlockRoads();
        yield return 0;
		
		unlocked = unlocked || SingletonBehaviour<User>.instance.GetNeighborhoodUnlocked(neighborhoodId);
        // In the level named City, the S01 neighborhood starts locked whatever was saved.
        if (Application.loadedLevelName == "City" && neighborhoodId == "S01")
            unlocked = false;
                
        if (unlocked)
        {
            // Agents are left out here and spawned only once the event controller reports every
            // event dispatched, checking once per frame.
            Unlock(UnlockType.All & ~UnlockType.Agents);
            SingletonBehaviour<CityEventController>.instance.UnRegisterNeighborhood();

            while (!SingletonBehaviour<CityEventController>.instance.AreAllDispatch)
            { yield return 0; }

            UnlockAgents();
        }
        else
        {
            SingletonBehaviour<CityEventController>.instance.UnRegisterNeighborhood();

            // Locked view: hide the active root, show the lock root and send false to
            // SetupBuildings so buildings take their locked materials.
            activeRoot.SetActive(false);
            
            if(lockRoot)
                lockRoot.SetActive(true);

            if (buildings)
                buildings.BroadcastMessage("SetupBuildings", unlocked, SendMessageOptions.DontRequireReceiver);

            if (environement)
                environement.BroadcastMessage("SetupBuildings", unlocked, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Returns null for an id that no lot in this neighborhood carries.
    /// </summary>
    public BuildingLot GetBuildingLot(string id)
    {
        if (m_buildingLots.ContainsKey(id))
            return m_buildingLots[id];
        return null;
    }

    /// <summary>
    /// Bound to the unlock button. When the controller cannot take the price from the user's studs,
    /// it broadcasts UI_NoStud and changes nothing. Otherwise it plays the purchase sound, unlocks
    /// every step, dispatches jobs, logs an analytics event and saves the user.
    /// </summary>
    public void Purchase()
    {
        if (!SingletonBehaviour<NeighborhoodController>.instance.PurchaseNeighborhood(neighborhoodId))
        {
            // Bip Bip
            Messenger.Broadcast("UI_NoStud", MessengerMode.DONT_REQUIRE_LISTENER);
            return;
        }

        Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.PurchaseNeighborhood, neighborhoodId, MessengerMode.DONT_REQUIRE_LISTENER);
        Unlock(UnlockType.All);

        SendMessage("DispatchJobs", SendMessageOptions.DontRequireReceiver);
        // analytics
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["category"] = "Neighborhoods";
        data["action"] = "Unlocked";
        data["label"] = neighborhoodId;
        SingletonBehaviour<AnalyticsManager>.instance.LogEvent(data);

        SingletonBehaviour<User>.instance.Save();
	}

    public void Unlock(UnlockType type)
    {
        // Set first so that the SetupBuildings broadcasts and UnlockRoads below read true.
        unlocked = true;

        if(lockRoot)
            lockRoot.SetActive(false);

        if (activeRoot)
            activeRoot.SetActive(true);

        if (buildings)
            buildings.BroadcastMessage("SetupBuildings", unlocked, SendMessageOptions.DontRequireReceiver);

        if (environement)
            environement.BroadcastMessage("SetupBuildings", unlocked, SendMessageOptions.DontRequireReceiver);

        // Lots are handled on every call: enabled only when the Lots bit is set, and sent Init
        // either way.
        SetLotsEnabled((type & UnlockType.Lots) != 0);

        if((type & UnlockType.Roads) != 0)
            UnlockRoads();

        if((type & UnlockType.Agents) != 0)
            UnlockAgents();

        if((type & UnlockType.Events) != 0)
            UnlockEvents();

        if((type & UnlockType.Parts) != 0)
            UnlockParts();
        
        if((type & UnlockType.Jobs) != 0)
            UnlockJobs();

        SetUIEnabled(false);
		
        // Persists the unlock in the user data; Purchase saves it afterwards.
        SingletonBehaviour<User>.instance.SetNeighborhoodUnlocked(neighborhoodId, true);
    }

    /// <summary>
    /// Each lot receives Init after its enabled flag changes, so it can set itself up for the new
    /// state.
    /// </summary>
    void SetLotsEnabled(bool flag)
    {
        foreach (BuildingLot lot in m_buildingLots.Values)
        {
            lot.enabled = flag;
            lot.SendMessage("Init");
        }
    }

    void UnlockRoads()
    {
        foreach(Road r in roads)
        {
            if (r != null)
            {
                // All four flags follow unlocked, so a call while locked turns traffic and
                // pedestrians off.
                r.SetTrafficEnabled(unlocked, unlocked, unlocked, unlocked);
                r.SetPedestriansEnabled(unlocked, unlocked, unlocked, unlocked);
            }
        }
    }

    void UnlockEvents()
    {
        // An empty events array leaves the event controller untouched.
        if (events.Length > 0)
        {
            SingletonBehaviour<CityEventController>.instance.AddSpawns(events);
        }
    }

    /// <summary>
    /// WaitAndSpawnAgents guards against a second spawn, but the DispatchTraffic broadcast to this
    /// object and its children, such as LandmarkTraffic, goes out on every call.
    /// </summary>
    void UnlockAgents()
    {
        StartCoroutine("WaitAndSpawnAgents");

        BroadcastMessage("DispatchTraffic", SendMessageOptions.DontRequireReceiver);
    }

    void UnlockParts()
    {
        // Only spawn points under this neighborhood are handed to the first VehiclePartDispatcher
        // found; nothing happens when there are none or no dispatcher exists.
        VehiclePartSpawn[] spawns = gameObject.GetComponentsInChildren<VehiclePartSpawn>();
        if (spawns.Length > 0)
        {
            VehiclePartDispatcher dispatch = FindObjectOfType(typeof(VehiclePartDispatcher)) as VehiclePartDispatcher;
            if (dispatch)
                dispatch.AddSpawns(spawns);
        }
    }
    
    void UnlockJobs()
    {
        // Expects a JobDispatcher on this same object.
        gameObject.GetComponent<JobDispatcher>().RegisterJobs();
        
        SendMessage("DispatchJobs", SendMessageOptions.DontRequireReceiver);
    }

	/// <summary>
	/// Ignores which lot changed and recounts every lot, skipping None; for example, two lots of
	/// one type plus one None lot give that type a count of 2.
	/// </summary>
	public void HandleBuildingLotChanged(BuildingLot lot)
	{
		m_buildingCounts = new int[Enum.GetValues(typeof(BuildingType)).Length];
		foreach(BuildingLot l in m_buildingLots.Values)
		{
			if(l.buildingType != BuildingType.None)
				m_buildingCounts[(int)l.buildingType]++;
		}
	}

    /// <summary>
    /// Reflects the last recount, so it reads zero until a lot raises onChange.
    /// </summary>
    public int GetBuildingCountForType(BuildingType type)
    {
        return m_buildingCounts[(int)type];
    }

    /// <summary>
    /// m_spawned is set before the yield, so a second call during the wait exits at once.
    /// </summary>
    IEnumerator WaitAndSpawnAgents()
    {
        if (m_spawned)
        {
            yield break;
        }

        m_spawned = true;

        // A plain yielded value such as 2 resumes after one frame.
        yield return 2;

        SingletonBehaviour<AgentFactory>.instance.SpawnUnlockedVehicles(nbVehicles, Vehicle.Type.Land, roads);
		
        SingletonBehaviour<AgentFactory>.instance.SpawnPedestrians(nbMinifigs, roads);
    }

    public void SetUIEnabled(bool b)
    {
        if (null != m_ui)
        {
            m_ui.gameObject.SetActive(b);
        }
    }

    /// <summary>
    /// Id-to-neighborhood cache, rebuilt from every Neighborhood in the scene when it is unset,
    /// empty or holds a null entry; duplicate ids make the rebuild's Add throw.
    /// </summary>
    static Dictionary<string, Neighborhood> s_neighborhoods = null;
    public static Neighborhood GetById(string id)
    {
        if (s_neighborhoods == null || s_neighborhoods.ContainsValue(null) || s_neighborhoods.Count == 0)
        {
            s_neighborhoods = new Dictionary<string, Neighborhood>();
            UnityEngine.Object[] neighborhoods = UnityEngine.Object.FindObjectsOfType(typeof(Neighborhood));

            foreach (UnityEngine.Object o in neighborhoods)
            {
                Neighborhood neigh = (Neighborhood)o;
                s_neighborhoods.Add(neigh.neighborhoodId, neigh);
            }
        }

        if (s_neighborhoods.ContainsKey(id))
        {
            return s_neighborhoods[id];
        }
        return null;
    }

    /// <summary>
    /// Searches the scene again on every call.
    /// </summary>
    public static Neighborhood[] GetAll()
    {
        return FindObjectsOfType(typeof(Neighborhood)) as Neighborhood[];
    }

    /// <summary>
    /// Marks each assigned road with a translucent red 6 by 6 pad half a unit above it while this
    /// object is selected in the editor.
    /// </summary>
    protected void OnDrawGizmosSelected()
    {
        if (roads != null)
        {
            Gizmos.color = new Color(1, 0, 0, 0.5F);

            for (int i = 0; i < roads.Length; i++)
            {
                if (null != roads[i])
                {
                    Gizmos.DrawCube(roads[i].transform.position + new Vector3(0, 0.5F, 0), new Vector3(6, 0.1F, 6));
                }
            }
        }
    }
}
