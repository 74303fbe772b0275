/*
 * Keeps the player's vehicle catalogue as one VehicleCategory slot per VehicleType value, loaded
 * from a text asset, plus name-to-cost tables for vehicles and their customisations. It persists
 * as a singleton and hooks the User save, load and purge events. Saving hands over the slot array,
 * loading fills the slots from saved data, and a purge rebuilds them from the asset. Minigame wins
 * and other callers add parts to a category; each addition saves the user and rechecks whether
 * every category is complete. Most queries search every category's vehicles and promotions, with
 * their customs, by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehiclePartController : IndestructibleSingletonBehaviour<VehiclePartController> {

    /// <summary>
    /// Indexed by (int)VehicleType, and its length is the number of enum values, so every value
    /// used as an index must be below that count.
    /// </summary>
    private VehicleCategory[] m_vehicleCategories = new VehicleCategory[System.Enum.GetValues(typeof(VehicleType)).Length];
    /// <summary>
    /// Maps each vehicle and promotion name to its catalogue cost; GetVehicleParts reads it and
    /// returns 0 for names it does not hold.
    /// </summary>
    private Dictionary<string, int> m_parts = new Dictionary<string, int>();
    /// <summary>
    /// Maps each customisation name to its cost; GetCustomizationCost builds the lookup key.
    /// </summary>
    private Dictionary<string, int> m_prices = new Dictionary<string, int>();

    public TextAsset asset;

    /// <summary>
    /// Cached result of CheckAllVehiclesUnlocked, refreshed after a load and after each part
    /// collection; false until the first refresh.
    /// </summary>
    private bool allParts;

    private int m_lastPartRewarded = 0;

    public bool AllPartsTaken { get { return allParts; } }

    /// <summary>
    /// Returns the live array rather than a copy, so changes by callers change the controller's
    /// state and what gets saved.
    /// </summary>
    public VehicleCategory[] GetVehicleCategories()
    {
        return m_vehicleCategories;
    }

    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();

        // When isSelfDestructing is set, no events are hooked and no catalogue is loaded, so only
        // the surviving instance listens.
        if(isSelfDestructing) {return;}

		User.onWillSave+=HandleUserWillSave;
		User.onDidLoad+=HandleUserDidLoad;
        User.onPurge+=HandleUserPurge;

        InitCategories();

        Messenger<JobType, bool>.AddListener("CompleteMinigame", OnCompleteMinigame);
	}

	protected override void OnDestroy ()
	{
        Messenger<JobType, bool>.RemoveListener("CompleteMinigame", OnCompleteMinigame);
		User.onWillSave-=HandleUserWillSave;
		User.onDidLoad-=HandleUserDidLoad;
        User.onPurge-=HandleUserPurge;
        base.OnDestroy();
	}

    private void InitCategories()
    {
        // A reset reads the catalogue again, so the names it added last time go first.
        m_parts.Clear();
        m_prices.Clear();

        if (null == asset)
        {
            // Falls back to the Resources path when no asset was assigned in the inspector.
            asset = Resources.Load("GameData/Vehicles", typeof(TextAsset)) as TextAsset;
        }

        VehicleCategory[] categories = VehicleCategory.Load(asset);
        // Categories land at the slot of their enum value; types absent from the asset stay null,
        // which is why every search skips null slots.
        VehicleCategory[] completeCategory = new VehicleCategory[System.Enum.GetValues(typeof(VehicleType)).Length];

        for (int i = 0; i < categories.Length; i++)
        {
            // A category name must match a VehicleType member exactly, or Enum.Parse throws.
            completeCategory[(int)System.Enum.Parse(typeof(VehicleType), categories[i].name)] = categories[i];

            if (categories[i] != null)
            {
                for (int j = 0; j < categories[i].vehicles.Count; j++)
                {
                    if (null != categories[i].vehicles)
                    {
                        // Dictionary.Add throws on a repeated key, so vehicle and promotion names
                        // must be unique across all categories, and so must customisation names in
                        // m_prices.
                        m_parts.Add(categories[i].vehicles[j].name, categories[i].vehicles[j].cost);

                        foreach (VehicleCustom custom in categories[i].vehicles[j].customs)
                        {
                            m_prices.Add(custom.name, custom.cost);
                        }
                    }
                }

                for (int j = 0; j < categories[i].promotions.Count; j++)
                {
                    if (null != categories[i].promotions)
                    {
                        m_parts.Add(categories[i].promotions[j].name, categories[i].promotions[j].cost);

                        foreach (VehicleCustom custom in categories[i].promotions[j].customs)
                        {
                            m_prices.Add(custom.name, custom.cost);
                        }
                    }
                }
            }
        }

        // Replacing the whole array drops any progress a load copied into the old slots, which is
        // what a purge relies on.
        m_vehicleCategories = completeCategory;
    }

    private void HandleUserDidLoad(UserData data)
    {
        // Saved categories match slots by index; a slot that is null locally is skipped, so saved
        // data for a type missing from the asset is ignored.
        for (int i = 0; i < data.vehicleCategories.Length; i++)
        {
            if (m_vehicleCategories[i] != null)
            {
                m_vehicleCategories[i].CopyFrom(data.vehicleCategories[i]);
            }
        }

        // Recomputed here because loaded progress can complete categories.
        allParts = CheckAllVehiclesUnlocked();
    }

    private void HandleUserWillSave(UserData data)
    {
        // Saving hands over the live slot array itself.
        data.vehicleCategories = m_vehicleCategories;
    }

    private void HandleUserPurge(UserData data)
    {
        // A purge reloads the catalogue from the asset, discarding progress and rebuilding both
        // cost tables.
        InitCategories();
    }

    public VehicleType GetRandomVehicleType(bool cityPart = false)
    {
        List<VehicleType> list = new List<VehicleType>();

        // Starting at 1 means the type whose value is 0 is never chosen.
        for(int i=1; i < m_vehicleCategories.Length; ++i)
        {
            VehicleCategory category = m_vehicleCategories[i];

            if (category != null && !category.IsCompleted())
            {
                // With cityPart set, only categories that allow city parts qualify.
                if (cityPart == false || category.allowCityPart==true)
                {
                    list.Add((VehicleType)i);
                }
            }
        }

        if(list.Count > 0)
        {
            // Shuffling and taking the first element picks one qualifying type at random.
            list.Shuffle();
            return list[0];
        }
        else
        {
           // -1 is the "no type" value that VehiclePartDispatcher also uses for "pick one"; it is
           // returned once every eligible category is complete.
           return (VehicleType)(-1);
        }
    }

    public int GetVehicleParts(string name)
    {
        if (m_parts.ContainsKey(name))
        {
            return m_parts[name];
        }

        return 0;
    }

    /// <summary>
    /// Null slots are ignored, so with no categories loaded the result is true.
    /// </summary>
    private bool CheckAllVehiclesUnlocked()
    {
        foreach (VehicleCategory category in m_vehicleCategories)
        {
            if (category != null)
            {
                if (!category.IsCompleted()) return false;
            }
        }

        return true;
    }

    /// <summary>
    /// True only when the name matches no vehicle, promotion or customisation in any category.
    /// </summary>
    public bool IsGeneric(string _name)
    {
        foreach (VehicleCategory category in m_vehicleCategories)
        {
            if (category != null)
            {
                foreach (VehicleData vData in category.vehicles)
                {
                    if (vData.name == _name) return false;

                    foreach (VehicleCustom custom in vData.customs)
                    {
                        if (custom.name == _name) return false;
                    }
                }

                foreach (VehicleData vData in category.promotions)
                {
                    if (vData.name == _name) return false;

                    foreach (VehicleCustom custom in vData.customs)
                    {
                        if (custom.name == _name) return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the unlocked flag of the first vehicle, promotion or customisation with this name;
    /// names matching nothing count as unlocked.
    /// </summary>
    public bool IsUnlocked(string name)
    {
        foreach (VehicleCategory category in m_vehicleCategories)
        {
            if (category != null)
            {
                foreach (VehicleData vData in category.vehicles)
                {
                    if (vData.name == name)
                    {
                        return vData.unlocked;
                    }

                    foreach (VehicleCustom custom in vData.customs)
                    {
                        if (custom.name == name)
                        {
                            return custom.unlocked;
                        }
                    }
                }

                foreach (VehicleData vData in category.promotions)
                {
                    if (vData.name == name)
                    {
                        return vData.unlocked;
                    }

                    foreach (VehicleCustom custom in vData.customs)
                    {
                        if (custom.name == name)
                        {
                            return custom.unlocked;
                        }
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Clears only vehicle and promotion flags; customisations keep their state, unlike
    /// UnlockedAllVehicles, which also unlocks every customisation.
    /// </summary>
    public void LockAllVehicles()
    {
        foreach (VehicleCategory category in m_vehicleCategories)
        {
            if (category != null)
            {
                foreach (VehicleData vData in category.vehicles)
                {
                    vData.unlocked = false;
                }

                foreach (VehicleData vData in category.promotions)
                {
                    vData.unlocked = false;
                }
            }
        }
    }

    public void UnlockedAllVehicles()
    {
        foreach (VehicleCategory category in m_vehicleCategories)
        {
            if (category != null)
            {
                foreach (VehicleData vData in category.vehicles)
                {
                    vData.unlocked = true;

                    foreach (VehicleCustom custom in vData.customs)
                    {
                        custom.unlocked = true;
                    }
                }

                foreach (VehicleData vData in category.promotions)
                {
                    vData.unlocked = true;

                    foreach (VehicleCustom custom in vData.customs)
                    {
                        custom.unlocked = true;
                    }
                }
            }
        }
    }

   /// <summary>
   /// Only vehicle and promotion names are matched, and only the first match changes. customization
   /// is 1-based: 0 unlocks just the vehicle, 1 also unlocks its first customisation, and 2 its
   /// second.
   /// </summary>
   public void UnlockVehicle(string name, int customization = 0)
	{
        if (GameController.isLite())
        {
            // The lite build records the name before the search, even if no vehicle matches.
            LiteVersionController.instance.SetUnlockedVehicle(name);
        }

        foreach (VehicleCategory category in m_vehicleCategories)
        {
            if (category != null)
            {
                foreach (VehicleData vData in category.vehicles)
                {
                    if (vData.name == name)
                    {
                        vData.unlocked = true;
                        User.instance.lastVehicleUnlocked = vData.name;

                        if (customization > 0) 
                        {
                            vData.customs[customization-1].unlocked = true;
                            // lastVehicleUnlocked ends up holding the customisation's name when
                            // one is given.
                            User.instance.lastVehicleUnlocked = vData.customs[customization - 1].name;
                        }
                        return;
                    }
                }

                foreach (VehicleData vData in category.promotions)
                {
                    if (vData.name == name)
                    {
                        vData.unlocked = true;
                        User.instance.lastVehicleUnlocked = vData.name;

                        if (customization > 0)
                        {
                            vData.customs[customization - 1].unlocked = true;
                            User.instance.lastVehicleUnlocked = vData.customs[customization - 1].name;
                        }
                        return;
                    }
                }
            }
        }
	}

   /// <summary>
   /// Mirrors UnlockVehicle but also clears the reward flag; it still writes the name into
   /// lastVehicleUnlocked.
   /// </summary>
   public void LockVehicle(string name, int customization = 0)
   {
       foreach (VehicleCategory category in m_vehicleCategories)
       {
           if (category != null)
           {
               foreach (VehicleData vData in category.vehicles)
               {
                   if (vData.name == name)
                   {
                       vData.unlocked = false;
                       vData.reward = false;
                       User.instance.lastVehicleUnlocked = vData.name;

                       if (customization > 0)
                       {
                           vData.customs[customization - 1].unlocked = false;
                           User.instance.lastVehicleUnlocked = vData.customs[customization - 1].name;
                       }
                       return;
                   }
               }

               foreach (VehicleData vData in category.promotions)
               {
                   if (vData.name == name)
                   {
                       vData.unlocked = false;
                       vData.reward = false;
                       User.instance.lastVehicleUnlocked = vData.name;

                       if (customization > 0)
                       {
                           vData.customs[customization - 1].unlocked = false;
                           User.instance.lastVehicleUnlocked = vData.customs[customization - 1].name;
                       }
                       return;
                   }
               }
           }
       }
   }

	/// <summary>
	/// In the lite build parts count only until the tutorial is completed; otherwise every call
	/// counts. The slot for type must be loaded, since it is indexed directly.
	/// </summary>
	public void CollectVehiclePart(VehicleType type, int count = 1, bool cityPart = false)
	{
        if(GameController.isLite())
        {
            if(TutorialController.instance.stage != TutorialStage.Completed)
            {
                m_vehicleCategories[(int)type].AddParts(count, cityPart);
                User.instance.Save();
                allParts = CheckAllVehiclesUnlocked();
            }
        }
        else
        {
            m_vehicleCategories[(int)type].AddParts(count, cityPart);
            // Every collection saves the user and then refreshes the all-parts flag.
            User.instance.Save();
            allParts = CheckAllVehiclesUnlocked();
        }
	}

    public int GetCustomizationCost(string name, int index)
    {
        // Index 1 looks up name+"_a" and index 2 name+"_b"; any other index uses the bare name,
        // and unknown keys cost 0.
        if (index == 1) name = name + "_a";
        else if (index == 2) name = name + "_b";

        if (m_prices.ContainsKey(name))
        {
            return m_prices[name];
        }

        return 0;
    }

    public VehicleType GetVehicleType(JobType jobtype)
    {
        // Jobs not listed below fall back to Police.
        VehicleType type = VehicleType.Police;

        switch(jobtype)
        {
            case JobType.Airport:
                type = VehicleType.Airport;
                break;
            case JobType.CoastGuard:
                type = VehicleType.CoastGuard;
                break;
            case JobType.Emergency:
                type = VehicleType.GreatVehicle;
                break;
            case JobType.Fire:
                type = VehicleType.Fire;
                break;
            case JobType.Police:
                type = VehicleType.Police;
                break;
            case JobType.Racer:
                type = VehicleType.GreatVehicle;
                break;
            case JobType.Raid:
                type = VehicleType.Police;
                break;
            case JobType.Arctic:
                type = VehicleType.Arctic;
                break;
            case JobType.Train:
                type = VehicleType.Train;
                break;
            case JobType.Swamp:
                type = VehicleType.Swamp;
                break;
            case JobType.Demolition:
                type = VehicleType.Demolition;
                break;
            case JobType.DragRace:
                type = VehicleType.GreatVehicle;
                break;
            case JobType.TreasureHunter:
                type = VehicleType.DeepSea;
                break;
            case JobType.SPACE:
                type = VehicleType.SPACE;
                break;
        }

        return type;
    }

    /// <summary>
    /// Returns the slot index of the category holding the name as a vehicle, promotion or
    /// customisation, or -1 when no category holds it.
    /// </summary>
    public VehicleType GetTypeForVehicle(string name)
    {
        for (int i = 0; i < m_vehicleCategories.Length; i++)
        {
            VehicleCategory category = m_vehicleCategories[i];
            if (category!=null)
            {
                foreach (VehicleData vData in category.vehicles)
                {
                    if (vData.name == name)
                    {
                        return (VehicleType)i;
                    }

                    foreach (VehicleCustom custom in vData.customs)
                    {
                        if (custom.name == name)
                        {
                            return (VehicleType)i;
                        }
                    }
                }

                foreach (VehicleData vData in category.promotions)
                {
                    if (vData.name == name)
                    {
                        return (VehicleType)i;
                    }

                    foreach (VehicleCustom custom in vData.customs)
                    {
                        if (custom.name == name)
                        {
                            return (VehicleType)i;
                        }
                    }
                }
            }
        }

        return (VehicleType)(-1);
    }

    public string GetDefaultVehicleForCategory(VehicleType type)
    {
        VehicleCategory category = m_vehicleCategories[(int)type];

        if (category != null)
        {
            if(null != category.vehicles && category.vehicles.Count > 0)
            {
                return category.vehicles[0].name;
            }
        }

        // Empty when the slot is null or lists no vehicles.
        return string.Empty;
    }


    void OnCompleteMinigame(JobType type, bool win)
    {
        if (win)
        {
            // The reward is looked up by job name and current scene name; a loss adds nothing.
            int amount = MinigameLauncher.instance.GetMinigameReward(type.ToString(), Application.loadedLevelName);
            CollectVehiclePart(GetVehicleType(type), amount);
        }
    }
}
