/*
 * Instantiates vehicle prefabs by name, choosing which ones from per-category lists of unlocked
 * vehicles built once when the singleton wakes. On wake, the prefabs are indexed by name and the
 * vehicle data asset is loaded. GenerateCategories then fills the per-type group lists, and for
 * rail and trailer vehicles SetRail and SetLandTrailers also file each name under its train or
 * trailer subtype in m_shuffleListSpecials. The public Create* methods walk these lists with a
 * cursor kept across calls, reshuffle a list in place when they run past its end, and call Create,
 * which clones the prefab and can strip rider children. SetRail and SetLandTrailers read prefabs
 * from m_vehicles, so the prefab dictionary must be filled before the data is processed, as the
 * wake order does.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class VehicleFactory : SingletonBehaviour<VehicleFactory>
{
    /// <summary>
    /// If nothing is assigned in the inspector, this is loaded from Resources at wake.
    /// </summary>
    public TextAsset asset = null;

    /// <summary>
    /// Must be set before wake: entries are copied into m_vehicles by name and the array is then
    /// cleared, and a repeated name makes Dictionary.Add throw.
    /// </summary>
    public GameObject[] prefabs;
    private Dictionary<string, GameObject> m_vehicles = new Dictionary<string, GameObject>();

    private VehiclePartController m_vehiclePartController;

    /// <summary>
    /// Indexed by (int)Vehicle.Type; each entry holds groups, and each group is a base vehicle name
    /// followed by the names of its unlocked customs.
    /// </summary>
    private List<List<List<string>>> m_shuffleListGeneric = new List<List<List<string>>>();
    /// <summary>
    /// Cursor into a generic group list, kept between calls and shared by every type.
    /// </summary>
    private int m_shuffleListGenericIndex;

    /// <summary>
    /// Only Rail, RailTrailer, RailTrailerEnd and LandTrailer get keys; each value is indexed by
    /// the TrainType or LandTrailerType ToIndex and holds plain prefab names.
    /// </summary>
    private Dictionary<Vehicle.Type, List<List<string>>> m_shuffleListSpecials = new Dictionary<Vehicle.Type, List<List<string>>>();
    /// <summary>
    /// One cursor is used for every special list and every subtype.
    /// </summary>
    private int m_shuffleListSpecialsIndex;

    /// <summary>
    /// Same layout as the generic lists; after wake it also holds the generic groups unless the
    /// level is Swamp or Arctic.
    /// </summary>
    private List<List<List<string>>> m_shuffleList = new List<List<List<string>>>();
    private int m_shuffleListIndex;

    protected override void OnSingletonAwake ()
    {
        base.OnSingletonAwake ();

        m_vehiclePartController = VehiclePartController.instance;
        VehicleCategory [] categories = m_vehiclePartController.GetVehicleCategories ();

        // One slot per enum member (nine), so the fixed indices 0 to 8 in GenerateCategories are
        // in range.
        for (int i = 0; i < Enum.GetValues(typeof(Vehicle.Type)).Length; i++) 
        {
            m_shuffleList.Add (new List<List<string>> ());
            m_shuffleListGeneric.Add (new List<List<string>> ());
        }

        if (null == asset)
        {
            asset = Resources.Load ("GameData/Vehicles", typeof(TextAsset)) as TextAsset;
        }

        for (int i = 0; i < prefabs.Length; i++) 
        {
            if (null != prefabs [i])
            {
                m_vehicles.Add (prefabs [i].name, prefabs [i]);
            }
        }
        // From here on, prefab lookups go through m_vehicles only.
        prefabs = null;

        VehicleCategory [] categoriesVehicles = VehicleCategory.Load (asset);

        for (int i = 0; i < categoriesVehicles.Length; ++i) 
        {
            // The category named Generic contributes only its vehicles; every other category
            // contributes both vehicles and promotions.
            if (categoriesVehicles[i].name.Equals ("Generic")) 
            {
                GenerateCategories (m_shuffleListGeneric, categoriesVehicles[i].vehicles);
            } 
            else 
            {
                GenerateCategories (m_shuffleList, categoriesVehicles[i].vehicles);
				GenerateCategories (m_shuffleList, categoriesVehicles[i].promotions);
            }
        }


        // Generic groups are merged into the main lists except in the Swamp and Arctic levels.
        if (!Application.loadedLevelName.Equals ("Swamp") && !Application.loadedLevelName.Equals ("Arctic")) 
        {
            for (int i = 0; i < m_shuffleListGeneric.Count; i++) 
            {
                for (int j = 0; j < m_shuffleListGeneric[i].Count; j++) 
                {
                    // The same group is added once per name it holds, so a group of a base vehicle
                    // and two customs appears three times in m_shuffleList[i].
                    for (int k = 0; k < m_shuffleListGeneric[i][j].Count; k++) 
                    {
                        m_shuffleList [i].Add (m_shuffleListGeneric [i] [j]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns null for a name with no prefab instead of throwing.
    /// </summary>
    public GameObject GetPrefab(string name)
    {
        GameObject p = null;

        if (m_vehicles.ContainsKey (name)) {
            p = m_vehicles [name];
        }

        return p;
    }

    /// <summary>
    /// Create the specified vehicle by name and driver.
    /// </summary>
    /// <param name="_name">Name.</param>
    /// <param name="driver">If set to <c>true</c> driver.</param>
    public GameObject Create(string _name, bool driver = true)
    {
        // An unknown name returns null; the list-based creators drop nulls from their results.
        if (m_vehicles.ContainsKey (_name)) 
        {
            GameObject vehicle = Instantiate(m_vehicles [_name], Vector3.zero, Quaternion.identity) as GameObject;

            if (!driver)
            {
                // FindChild searches only direct children, so a rider model nested deeper is kept.
                Transform driverModel = vehicle.transform.FindChild("driver");
                if(null != driverModel)
                {
                    Destroy(driverModel.gameObject);
                }
                driverModel = vehicle.transform.FindChild("pilot");
                if(null != driverModel)
                {
                    Destroy(driverModel.gameObject);
                }
                driverModel = vehicle.transform.FindChild("passenger");
                if(null != driverModel)
                {
                    Destroy(driverModel.gameObject);
                }
                driverModel = vehicle.transform.FindChild("prisoner");
                if(null != driverModel)
                {
                    Destroy(driverModel.gameObject);
                }
            }

            // Replaces the "(Clone)" suffix Unity adds, so the instance carries the same name used
            // as the dictionary key.
            vehicle.name = _name;
            return vehicle;
        }

        return null;
    }

    /// <summary>
    /// Creates each unlocked vehicle one time.
    /// </summary>
    /// <returns>The each unlocked vehicle one time.</returns>
    /// <param name="type">Type.</param>
    /// <param name="driver">If set to <c>true</c> driver.</param>
    public GameObject[] CreateEachUnlockedVehicleOneTime (Vehicle.Type type, bool driver = true)
    {
        // Returns one random name from each group of that type.
        return CreateEachVehicle(m_shuffleList [(int)type], driver);
    }

    /// <summary>
    /// Creates the land trailers.
    /// </summary>
    /// <returns>The land trailers.</returns>
    /// <param name="count">Count.</param>
    /// <param name="type">Type.</param>
    /// <param name="trailerType">Trailer type.</param>
    public GameObject[] CreateLandTrailers (int count, Vehicle.Type type, LandTrailerType trailerType)
    {
        // Empty when no trailer prefab has been registered; trailers are created without riders
        // and the subtype list is reshuffled after each full pass.
        if (!m_shuffleListSpecials.ContainsKey(type)) return new GameObject[0];
        return CreateFromShuffleList(count, ref m_shuffleListSpecialsIndex, m_shuffleListSpecials [type][trailerType.ToIndex()], false, true);
    }

	public GameObject[] CreateRailTrailersGame(int count, string[] names, bool shuffle)
	{
		// Unlike the list-based creators, an unknown name leaves a null entry in the returned
		// array.
		GameObject[] vehicles = new GameObject[count];
		for(int i = 0; i < count; i++)
		{
			if(shuffle)
			{
				// Reshuffles the whole array in place and takes its first name each time, so the
				// same name can repeat; the ordered branch needs names.Length to be at least
				// count.
				names.Shuffle();
				vehicles[i]= Create(names[0], false);
			}
			else
			{
				vehicles[i]= Create(names[i], false);
			}
		}
		return vehicles;
	}

    public GameObject[] CreateRailTrailers (int count, Vehicle.Type type, TrainType trainType)
    {
        if (!m_shuffleListSpecials.ContainsKey(type)) return new GameObject[0];
        // The template is shuffled and its first element is used directly as the subtype index.
        List<int> tmpRailTypeList = trainType.GetTemplate ();
        tmpRailTypeList.Shuffle();
        return CreateFromShuffleList(count, ref m_shuffleListSpecialsIndex, m_shuffleListSpecials [type][tmpRailTypeList[0]], false, true);
    }

    /// <summary>
    /// Creates the train end.
    /// </summary>
    /// <returns>The train end.</returns>
    /// <param name="type">Type.</param>
    /// <param name="trainType">Train type.</param>
    public GameObject[] CreateTrainEnd(Vehicle.Type type, TrainType trainType)
    {
        // Same subtype choice as CreateRailTrailers, but produces one vehicle.
        List<int> tmpRailTypeList = trainType.GetTemplate();
        tmpRailTypeList.Shuffle();
        if (m_shuffleListSpecials.ContainsKey(type)) 
        {
            return CreateFromShuffleList(1, ref m_shuffleListSpecialsIndex, m_shuffleListSpecials[type][tmpRailTypeList[0]], false, true);
        }
        return new GameObject[0];
    }

    /// <summary>
    /// Create the specified count and type.
    /// </summary>
    /// <param name="count">Count.</param>
    /// <param name="type">Type.</param>
    public GameObject[] CreateTrain (int count, Vehicle.Type type, TrainType trainType, bool driver = true)
    {
        if (!m_shuffleListSpecials.ContainsKey(type)) return new GameObject[0];
        // Unlike the trailer methods, this can keep the driver and may draw from several subtypes.
        return CreateTrainFromShuffleList(count, ref m_shuffleListSpecialsIndex, m_shuffleListSpecials [type], trainType, driver);
    }

    /// <summary>
    /// Create one random vehicle of each entry of the specified type.
    /// </summary>
    /// <param name="type">Type.</param>
    public GameObject[] CreateRandom(Vehicle.Type type, bool driver = true)
    {
        // Same result as CreateEachUnlockedVehicleOneTime.
        return CreateEachVehicle(m_shuffleList [(int)type], driver);
    }

    public GameObject[] CreateRandom(int count, Vehicle.Type type, bool driver = true)
    {
        // Consumes whole groups in order from the shared cursor, which persists across calls and
        // types.
        return CreateFromShuffleList(count, ref m_shuffleListIndex, m_shuffleList [(int)type], driver);
    }

    public GameObject[] CreateGenericRandom(int count, Vehicle.Type type, bool driver = true)
    {
        return CreateFromShuffleList(count, ref m_shuffleListGenericIndex, m_shuffleListGeneric [(int)type], driver);
    }

    private GameObject LoadPrefabFromBundle(string name)
    {
        GameObject prefab = null;
        // Picks the bundle by level name; when that bundle lacks the name, the shared bundle is
        // tried last, and null means no bundle holds it.
        switch (Application.loadedLevelName) 
        {
            case "Plaza":
            case "Arctic":
            case "Swamp":
            case "City":
                if (AssetBundleController.instance.bundles["trafficvehicles.unity3d"].assetBundle.Contains (name)) 
                {
                    prefab = AssetBundleController.instance.bundles["trafficvehicles.unity3d"].assetBundle.Load (name, typeof(GameObject)) as GameObject;
                }
                break;
            case "Garage":
                if (AssetBundleController.instance.bundles["garagevehicles.unity3d"].assetBundle.Contains (name))
                {
                    prefab = AssetBundleController.instance.bundles["garagevehicles.unity3d"].assetBundle.Load(name, typeof(GameObject)) as GameObject;
                }
                break;
            default:
                if (AssetBundleController.instance.bundles["gamesvehicles.unity3d"].assetBundle.Contains (name))
                {
                    prefab = AssetBundleController.instance.bundles["gamesvehicles.unity3d"].assetBundle.Load (name, typeof(GameObject)) as GameObject;
                }
                else if (AssetBundleController.instance.bundles["trafficvehicles.unity3d"].assetBundle.Contains (name))
                {
                    prefab = AssetBundleController.instance.bundles["trafficvehicles.unity3d"].assetBundle.Load (name, typeof(GameObject)) as GameObject;
                }
                break;
        }

        if (prefab == null && AssetBundleController.instance.bundles["sharedvehicles.unity3d"].assetBundle.Contains (name))
        {
            prefab = AssetBundleController.instance.bundles["sharedvehicles.unity3d"].assetBundle.Load (name, typeof(GameObject)) as GameObject;
        }

        return prefab;
    }

    /// <summary>
    /// The base name is always first and is not checked here (GenerateCategories already checked
    /// it); customs are added only if unlocked.
    /// </summary>
    private List<string> SetVehicles (VehicleData vehicle)
    {
        List<string> tmpUnlockedNames = new List<string> ();
        tmpUnlockedNames.Add (vehicle.name);

        foreach (VehicleCustom custom in vehicle.customs) 
        {
            if (m_vehiclePartController.IsUnlocked (custom.name)) 
            {
                tmpUnlockedNames.Add (custom.name);
            }
        }
        return tmpUnlockedNames;
    }

    private List<string> SetRailVehicles(VehicleData vehicle, Vehicle.Type type)
    {
        // Each name, base or custom, is filed under its train subtypes through SetRail.
        List<string> tmpUnlockedNames = SetVehicles(vehicle);

        for (int i = 0; i < tmpUnlockedNames.Count; i++) 
        {
			SetRail(tmpUnlockedNames[i], type);
        }

        return tmpUnlockedNames;
    }

    /// <summary>
    /// Builds a train from one subtype's names at a time, read from the start of that list in
    /// order.
    /// </summary>
    private GameObject[] CreateTrainFromShuffleList (int count, ref int index, List<List<string>> list, TrainType trainType, bool driver)
    {
        if (list.Count <= 0) {
            return new GameObject[0];
        }
        List<int> tmpRailTypeList = trainType.GetTemplate ();
        tmpRailTypeList.Shuffle ();

        List<int> railTypeList = new List<int> ();
        // Keeps only subtypes flagged in trainType that have names; list must have a slot for
        // every TrainType, which SetRail creates.
        foreach (TrainType rail in Enum.GetValues(typeof(TrainType)))
        {
            if (rail.IsSet (trainType) && list [rail.ToIndex ()].Count > 0) 
            {
                railTypeList.Add (rail.ToIndex ());
            }
        }
        if (railTypeList.Count <= 0) {
            return new GameObject[0];
        }

        List<GameObject> ret = new List<GameObject> ();
        while (count > 0) 
        {
            for (int i = 0; i < list[railTypeList[0]].Count && count > 0; i++ ) 
            {
                if (list [railTypeList [0]].Count > 0) 
                {
                    GameObject tmpVehicle = Create (list [railTypeList [0]] [i], driver);
                    if (null != tmpVehicle) 
                    {
                        ret.Add (tmpVehicle);
                    }
                    // count drops even when Create returns null, so the result can be shorter than
                    // requested.
                    count--;
                }
			}

            index = 0;
            // Each pass reshuffles the subtypes, so later passes may switch subtype. Example:
            // count 5 with two names per subtype gives passes of 2, 2 and 1.
            railTypeList.Shuffle();
        }
        
        return ret.ToArray ();
    }

    /// <summary>
    /// Walks groups from the stored cursor and creates every name in a group before moving on, with
    /// each name using up one of count. Example: groups [[A,A1],[B]], index 0, count 3 gives A, A1,
    /// B; the cursor then reaches the end, resets to 0 and the list is shuffled.
    /// </summary>
    private GameObject[] CreateFromShuffleList (int count, ref int index, List<List<string>> list, bool driver)
    {
        if (list.Count <= 0) {
            return new GameObject[0];
        }
        List<GameObject> ret = new List<GameObject> ();
        while (count > 0) 
        {
            while (index < list.Count && count > 0)
            {
                for (int i = 0; i < list[index].Count && count > 0; count--, i++ ) 
                {
                    GameObject tmpVehicle = Create (list [index] [i], driver);
                    if (null != tmpVehicle) 
                    {
                        ret.Add (tmpVehicle);
                    }
                }
                index++;
            }

            index = 0;
            // Shuffles the caller's list in place, so the stored group order changes for later
            // calls.
            list.Shuffle();
        }

        return ret.ToArray ();
    }

    /// <summary>
    /// Flat version: each name uses up one of count; when doShuffle is false the list keeps its
    /// order between passes.
    /// </summary>
    private GameObject[] CreateFromShuffleList (int count, ref int index, List<string> list, bool driver, bool doShuffle = true)
    {
        if (list.Count <= 0) {
            return new GameObject[0];
        }
        List<GameObject> ret = new List<GameObject> ();
        while (count > 0) 
        {
            while (index < list.Count && count > 0)
            {
                GameObject tmpVehicle = Create (list [index], driver);
                if (null != tmpVehicle) 
                {
                    ret.Add (tmpVehicle);
                }
                count--;
                index++;
            }

            index = 0;
            if (doShuffle)
            {
                list.Shuffle();
            }
        }

        return ret.ToArray ();
    }

    private GameObject[] CreateEachVehicle (List<List<string>> list, bool driver)
    {
        if (list.Count <= 0) {
            return new GameObject[0];
        }
        List<GameObject> ret = new List<GameObject> ();
        for (int i = 0; i < list.Count; i++) 
        {
            // The int overload of Random.Range excludes its upper bound, so any index from 0 to
            // Count-1 can be chosen.
            int index_aux = UnityEngine.Random.Range (0, list [i].Count);
            GameObject tmpVehicle = Create (list [i][index_aux], driver);
            if (null != tmpVehicle) {
                ret.Add (tmpVehicle);
            }
        }

        return ret.ToArray ();
    }


    /// <summary>
    /// Locked vehicles are skipped; the data type string picks the slot, matching the enum values.
    /// </summary>
    private void GenerateCategories (List<List<List<string>>> list, List<VehicleData> vehicles)
    {
        for (int j = 0; j < vehicles.Count; j++) 
        {
            if (m_vehiclePartController.IsUnlocked (vehicles[j].name)) 
            {
                Vehicle.Type type = Vehicle.GetTypeFromLevelName(vehicles[j].type);
                // Extra matches no case, so those vehicles are not listed and slot 7 stays empty.
                switch (type)
                {
                    case Vehicle.Type.Land: 
                        list [0].Add (SetVehicles(vehicles[j]));
                        break;
                    case Vehicle.Type.Fly: 
                        list [1].Add (SetVehicles(vehicles[j]));
                        break;
                    case Vehicle.Type.Water:
                        list [2].Add (SetVehicles(vehicles[j]));
                        break;
                    case Vehicle.Type.LandTrailer:
                        List<string> trailers = SetVehicles(vehicles[j]);
                        // Each trailer name is also filed under its trailer subtypes in
                        // m_shuffleListSpecials.
                        trailers.ForEach(SetLandTrailers);
                        list [3].Add (trailers);
                        break;
					case Vehicle.Type.Rail: 
                        list [4].Add (SetRailVehicles(vehicles[j], Vehicle.Type.Rail));
                        break;
                    case Vehicle.Type.Snow:
                        list [6].Add (SetVehicles(vehicles[j]));
                        break;
					case Vehicle.Type.RailTrailer:
                        list [5].Add (SetRailVehicles(vehicles[j], Vehicle.Type.RailTrailer));
						break;
					case Vehicle.Type.RailTrailerEnd:
                        list [8].Add (SetRailVehicles(vehicles[j], Vehicle.Type.RailTrailerEnd));
						break;
                }
            }
        }
    }

    /// <summary>
    /// Adds the name under every TrainType flag set on the prefab's TrainsTemplate; prefabs without
    /// one are ignored.
    /// </summary>
    private void SetRail(string name, Vehicle.Type railType)
    {
        if (string.IsNullOrEmpty (name))
        {
            return;
        }

        GameObject go = GetPrefab (name);
        if(null != go)
        {
            TrainsTemplate train = go.GetComponent<TrainsTemplate>();
            if(train)
            {
                foreach (TrainType t in Enum.GetValues(typeof(TrainType)))
                {
					if (t.IsSet(train.type))
                    {
						if(!m_shuffleListSpecials.ContainsKey(railType)) m_shuffleListSpecials.Add(railType, new List<List<string>>());
						// The first registration creates one empty list per TrainType so every
						// ToIndex lookup is in range.
						if (m_shuffleListSpecials[railType].Count == 0) 
						{
                            for (int s = 0; s < Enum.GetValues(typeof(TrainType)).Length; s++)
							{
								m_shuffleListSpecials [railType].Add (new List<string>());
							}
						}
                        // The Contains check keeps a name from being listed twice under a subtype.
                        if(!m_shuffleListSpecials[railType][t.ToIndex()].Contains(name))
						{
                            m_shuffleListSpecials[railType][t.ToIndex()].Add(name);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same filing as SetRail, using the prefab's LandTrailerTemplate flags and the LandTrailer
    /// key.
    /// </summary>
    private void SetLandTrailers(string name)
    {
        if (string.IsNullOrEmpty (name))
        {
            return;
        }

        GameObject go = GetPrefab (name);
        LandTrailerTemplate trailer = null != go ? go.GetComponent<LandTrailerTemplate>() : null;
        if(trailer)
        {
            foreach (LandTrailerType t in Enum.GetValues(typeof(LandTrailerType)))
            {
                if (t.IsSet(trailer.type))
                {
					if(!m_shuffleListSpecials.ContainsKey(Vehicle.Type.LandTrailer)) m_shuffleListSpecials.Add(Vehicle.Type.LandTrailer, new List<List<string>>());

                    // Whenever the list is shorter than the subtype index, a full set of one list
                    // per LandTrailerType is appended.
                    if (m_shuffleListSpecials[Vehicle.Type.LandTrailer].Count == 0 || 
                        m_shuffleListSpecials[Vehicle.Type.LandTrailer].Count <= t.ToIndex())
					{
                        for (int s = 0; s < Enum.GetValues(typeof(LandTrailerType)).Length; s++)
						{
							m_shuffleListSpecials [Vehicle.Type.LandTrailer].Add (new List<string>());
						}
					}

                    if(!m_shuffleListSpecials[Vehicle.Type.LandTrailer][t.ToIndex()].Contains(name))
					{
                        m_shuffleListSpecials[Vehicle.Type.LandTrailer][t.ToIndex()].Add(name);
                    }
                }
            }
        }
    }
}
