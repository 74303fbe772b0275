/*
 * Keeps one player's progress in a UserData object plus four lookup dictionaries, and persists it
 * either to PlayerPrefs as compressed XML wrapped in a UserEncapsulateData or to XML or JSON
 * files. Before a save, HandleWillSave flattens the dictionaries into UserData key and value
 * lists, and after a load HandleDidLoad rebuilds them; both run only when onWillSave or onDidLoad
 * has a subscriber. LoadUserState reads the local PlayerPrefs copy and merges it with a remote
 * state string through MergeUserData. Load, Save and Purge work on the key held in m_id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using LitJson;
using UnityEngine;

/// <summary>
/// Cached user data -- Wins/Etc.
/// </summary>
public class User : IndestructibleSingletonBehaviour<User>
{
    /// <summary>
    /// Raised before a save with the data about to be written, so listeners can copy their state
    /// into it. HandleWillSave runs after them.
    /// </summary>
    public static event UserDataDelegate onWillSave;
    /// <summary>
    /// Raised after each load, purge or scene load. HandleDidLoad has already rebuilt the
    /// dictionaries by then, so listeners can query them.
    /// </summary>
    public static event UserDataDelegate onDidLoad;
    /// <summary>
    /// Raised by Purge with the fresh data, before onDidLoad.
    /// </summary>
    public static event UserDataDelegate onPurge;

    public const string DEFAULT_ID = "user_default";

    /// <summary>
    /// Chooses where Save and Load read and write. Web player builds are forced to Prefs on awake.
    /// </summary>
    public UserSaveFormat format = UserSaveFormat.Prefs;

    /// <summary>
    /// PlayerPrefs key or file name used by Save, Load and Purge. Load replaces it with its saveId
    /// argument.
    /// </summary>
    private string m_id = DEFAULT_ID;
    private UserData m_data = new UserData();

    /// <summary>
    /// These dictionaries are persisted only through the key and value lists in UserData, which
    /// HandleWillSave and HandleDidLoad convert to and from.
    /// </summary>
    private Dictionary<string, BuildingType> m_buildings = new Dictionary<string, BuildingType>();
    private Dictionary<string, bool> m_neighborhoods = new Dictionary<string, bool>();
    private Dictionary<string, bool> m_minifigs = new Dictionary<string, bool>();
    private Dictionary<string, bool> m_promos = new Dictionary<string, bool>();

    /// <summary>
    /// Start position for the city camera until SaveCityCameraPosition stores one. Only x and z are
    /// ever applied.
    /// </summary>
    private Vector3 m_cityCameraPosition = new Vector3(-148.0F, 0.0F, -94.0F);

    public string userId
    {
        get { return m_id; }
        set
        {
            // Null, empty and the literal text null all fall back to DEFAULT_ID, so the key is
            // never empty.
            if (string.IsNullOrEmpty(value) || value == "null")
                m_id = DEFAULT_ID;
            else
                m_id = value;
        }
    }

    /// <summary>
    /// The current job, level, difficulty, job type and auto-login flag live only for the session.
    /// They are not part of UserData and are never saved.
    /// </summary>
    private string m_currentJobId;
    private string m_currentLevel;
    private int m_currentDifficulty;
    private JobType m_type;
    private bool isAutoLoginShown = false;

    public GarageLoad garage = new GarageLoad();
    public string lastMinifigUnlocked = string.Empty;
    public string lastVehicleUnlocked = string.Empty;
    /// <summary>
    /// Stays zero until SaveCityCameraPosition stores a target zoom.
    /// </summary>
    private float m_cityCameraZoom;
    public bool mute;

    /// <summary>
    /// When the API state is already loaded and the build is not standalone, that remote state is
    /// merged in first. Load then runs with default ids and replaces m_data if the default key or
    /// file holds content.
    /// </summary>
    protected override void OnSingletonAwake() {
        base.OnSingletonAwake();
        // Stops here when isSelfDestructing is set, so nothing is loaded and no event is raised.
        if (isSelfDestructing) {
            return;
        }
        if (LegoAPI.instance.isStateLoaded && !GameController.isStandAlone()) {
            LoadUserState(LegoAPI.instance.dataState);
        }
        // Web player builds always use Prefs, whatever value the format field was given.
        if (Application.platform == RuntimePlatform.OSXWebPlayer
            || Application.platform == RuntimePlatform.WindowsWebPlayer) {
            format = UserSaveFormat.Prefs;
        }
        Load ();
    }

    /// <summary>
    /// We need to know when the scenes are loaded so we can change the data
    /// </summary>
    /// <param name="level"></param>
    void OnLevelWasLoaded (int level)
    {
        if (isSelfDestructing) {
            return;
        }
        // Unity calls this after each scene load. The dictionaries are rebuilt from m_data and the
        // currency balance is requested only when someone listens to onDidLoad.
        if (onDidLoad != null)
        {
            HandleDidLoad(m_data);

            onDidLoad(m_data);
            LegoAPI.instance.CurrencyBalance();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Moves user data saved in the PlayerPrefs under the old key to the default key.
    /// </summary>
    public static void UpdateUserKeyOniOS()
    {
        // Copies the value under the user_dev key to DEFAULT_ID and deletes the user_dev key.
        // PlayerPrefs.Save is not called here.
        if (PlayerPrefs.HasKey("user_dev"))
        {
            string saveData = PlayerPrefs.GetString ("user_dev");
            PlayerPrefs.SetString (DEFAULT_ID, saveData);
            PlayerPrefs.DeleteKey ("user_dev");
        }
    }

    /// <summary>
    /// Gets the path for user file.
    /// </summary>
    /// <returns>The path for user file.</returns>
    /// <param name="id">Identifier.</param>
    /// <param name="format">Format.</param>
    public static string GetPathForUserFile(string id, UserSaveFormat format)
    {
        // For Prefs the id itself is the PlayerPrefs key. Other formats map it to a file in a Data
        // folder under Application.dataPath, with the extension that GetExtentsion returns.
        if (format == UserSaveFormat.Prefs)
        {
            return id;
        }
        return Path.Combine(Path.Combine(Application.dataPath, "Data"), id + format.GetExtentsion());
    }

    public void SaveUserState()
    {
        // Uses the same layering as a Prefs save: XML, then compressed, wrapped, serialized again
        // and handed to the API as its state. onWillSave and HandleWillSave are not run here, so
        // the key and value lists are those left by the last save or load.
        string xmlData = Serializer.SerializeObjectToString<UserData>(m_data);
        string zippedString = Serializer.Compress(xmlData);
        UserEncapsulateData encapsulate = new UserEncapsulateData(zippedString);
        string state = Serializer.SerializeObjectToString<UserEncapsulateData>(encapsulate);
        LegoAPI.instance.SetState(state);
    }

    public void LoadUserState(string xml)
    {
        // first load local data
        UserData localData = null;
        // On a first play the local copy comes from DEFAULT_ID instead of m_id. Each source is
        // tried first as wrapped compressed data, then as plain UserData XML, and becomes empty
        // data if both fail.
        if (LegoAPI.instance.isFirstPlay && PlayerPrefs.HasKey(DEFAULT_ID))
        {
            try
            {
                UserEncapsulateData encapsulate = Serializer.DeserializeStringToObject<UserEncapsulateData>(PlayerPrefs.GetString(DEFAULT_ID));
                string decompressString = Serializer.Decompress(encapsulate.Data);
                localData = Serializer.DeserializeStringToObject<UserData>(decompressString);
            }
            catch (Exception)
            {
                try
                {
                    localData = Serializer.DeserializeStringToObject<UserData>(PlayerPrefs.GetString(DEFAULT_ID));
                }
                catch (Exception)
                {
                    localData = new UserData();
                }
            }
        }
        else if (PlayerPrefs.HasKey(m_id))
        {
            try
            {
                UserEncapsulateData encapsulate = Serializer.DeserializeStringToObject<UserEncapsulateData>(PlayerPrefs.GetString(m_id));
                string decompressString = Serializer.Decompress(encapsulate.Data);
                localData = Serializer.DeserializeStringToObject<UserData>(decompressString);
            }
            catch (Exception)
            {
                try
                {
                    localData = Serializer.DeserializeStringToObject<UserData>(PlayerPrefs.GetString(m_id));
                }
                catch (Exception)
                {
                    localData = new UserData();
                }
            }
        }
        else
        {
            localData = new UserData();
        }
        
        // then load remote data from API cache
        if (!string.IsNullOrEmpty (xml))
        {
            // try to deserialize it as encapsulated user data
            try
            {
                UserEncapsulateData encapsulate = Serializer.DeserializeStringToObject<UserEncapsulateData>(xml);
                string decompressString = Serializer.Decompress(encapsulate.Data);
                UserData remoteData = Serializer.DeserializeStringToObject<UserData>(decompressString);
                // Remote data is the base of the merge and local entries are folded into it.
                this.m_data = this.MergeUserData(localData, remoteData);
            }
            catch (Exception)
            {
                // trying to deserialize it as user data
                try
                {
                    UserData remoteData = Serializer.DeserializeStringToObject<UserData>(xml);
                    this.m_data = this.MergeUserData(localData, remoteData);
                }
                catch (Exception)
                {
                    // When neither remote form parses, the local copy is used alone and the API is
                    // marked as not logged in.
                    this.m_data = localData;

                    // if bad data, mark as not logged (force the normal state to occur)
                    LegoAPI.instance.isLogged = false;
                }
            }                
        }

        if (onDidLoad != null)
        {
            HandleDidLoad(m_data);

            onDidLoad(m_data);
        }

        // Set after the listeners have run and before FirstPlay.
        LegoAPI.instance.isStateLoaded = true;        

        if (LegoAPI.instance.isFirstPlay)
        {
            // FirstPlay clears isFirstPlay, so this branch runs once.
            FirstPlay();
        }
    }

    public void FirstPlay()
    {        
        // Writes a new UserData rather than m_data. Listeners and HandleWillSave can still fill
        // it, and HandleWillSave copies the current dictionaries into it.
        UserData data = new UserData();
        if (onWillSave != null)
        {
            onWillSave(data);

            HandleWillSave(data);
        }
        
        string xmlData = Serializer.SerializeObjectToString<UserData>(data);
        string zippedString = Serializer.Compress(xmlData);
        
        UserEncapsulateData encapsulate = new UserEncapsulateData(zippedString);
        
        // Always written under DEFAULT_ID, whatever m_id holds.
        PlayerPrefs.SetString(DEFAULT_ID, Serializer.SerializeObjectToString<UserEncapsulateData>(encapsulate));
        PlayerPrefs.Save();
        
        LegoAPI.instance.isFirstPlay = false;
    }

    public void Save()
    {
        if (onWillSave != null)
        {
            // Listeners write into m_data first. HandleWillSave then replaces the key and value
            // lists with the current dictionaries.
            onWillSave (m_data);

            HandleWillSave(m_data);
        }
        switch (format)
        {
        // Prefs stores XML that is compressed, wrapped in UserEncapsulateData and serialized
        // again. PlayerPrefs.Save then flushes it to disk.
        case UserSaveFormat.Prefs:
            string xmlData = Serializer.SerializeObjectToString<UserData>(m_data);
            string zippedString = Serializer.Compress(xmlData);
            
            UserEncapsulateData encapsulate = new UserEncapsulateData(zippedString);
            
            PlayerPrefs.SetString(m_id, Serializer.SerializeObjectToString<UserEncapsulateData>(encapsulate));
            PlayerPrefs.Save();
            break;
        case UserSaveFormat.Xml:
            // FileMode.Create truncates any earlier file. The Xml and Json cases write m_data
            // unwrapped and uncompressed.
            using (FileStream stream = new FileStream(GetPathForUserFile(m_id, UserSaveFormat.Xml), FileMode.Create))
            {
                var serializer = new XmlSerializer(typeof(UserData));
                serializer.Serialize(stream, m_data);
            }
            break;
        case UserSaveFormat.Json:
            using (StreamWriter stream = new StreamWriter(GetPathForUserFile(m_id, UserSaveFormat.Json), false))
            {
                JsonWriter writer = new JsonWriter(stream);
                writer.PrettyPrint = true;
                JsonMapper.ToJson(m_data, writer);
            }
            break;
        }
    }

    /// <summary>
    /// Reads from loadId and then sets m_id to saveId, so a profile can be loaded from one key and
    /// saved under another. Null or empty ids become DEFAULT_ID.
    /// </summary>
    public void Load (string loadId = DEFAULT_ID, string saveId = DEFAULT_ID)
    {
        if (string.IsNullOrEmpty(loadId))
            loadId = DEFAULT_ID;
        
        if (string.IsNullOrEmpty(saveId))
            saveId = DEFAULT_ID;

        string path = GetPathForUserFile(loadId, format);

        switch (format) {
        case UserSaveFormat.Prefs:
            string content = PlayerPrefs.GetString(loadId, string.Empty);
            // A missing key leaves m_data unchanged. Content is tried as wrapped compressed data
            // first; the plain XML fallback is not guarded, so text in neither form throws out of
            // Load.
            if (!string.IsNullOrEmpty(content))
            {
                try
                {
                    UserEncapsulateData encapsulate = Serializer.DeserializeStringToObject<UserEncapsulateData>(content);
                    string decompressString = Serializer.Decompress(encapsulate.Data);
                    m_data = Serializer.DeserializeStringToObject<UserData>(decompressString);
                }
                catch
                {
                    m_data = Serializer.DeserializeStringToObject<UserData>(content);
                }
            }
            break;
        case UserSaveFormat.Xml:
            if (File.Exists(path))
            {
                using (FileStream stream = new FileStream(path, FileMode.Open))
                {
                    var serializer = new XmlSerializer(typeof(UserData));
                    // The as cast gives null for a result that is not a UserData. The null check
                    // below turns that into empty data.
                    m_data = serializer.Deserialize(stream) as UserData;
                }
            }
            break;
        case UserSaveFormat.Json:
            // A missing file leaves m_data as it was.
            if (File.Exists(path))
            {
                using (StreamReader stream = new StreamReader(path))
                {
                    m_data = JsonMapper.ToObject<UserData>(stream);
                }
            }
            break;
        }

        // Only a null m_data becomes fresh data. Otherwise the per-job arrays are resized to match
        // the JobType enum.
        if (m_data == null) {
            m_data = new UserData();
        } else {
            // Resizes wins to one slot per JobType and keeps the old counts. With five job types,
            // saved wins of [4, 2, 7] become [4, 2, 7, 0, 0], and a longer saved array is cut down
            // to five.
            if (m_data.wins.Length != Enum.GetValues(typeof(JobType)).Length) {
                int[] oldWins = new int[Enum.GetValues(typeof(JobType)).Length];
                for (int i = 0; i < oldWins.Length; i++) {
                    if (i < m_data.wins.Length) {
                        oldWins[i] = m_data.wins[i];
                    } else {
                        oldWins[i] = 0;
                    }
                }
                m_data.wins = new int[Enum.GetValues(typeof(JobType)).Length];
                for (int i = 0; i < oldWins.Length; i++) {
                    m_data.wins[i] = oldWins[i];
                }
            }
            // Minigame tutorial flags get the same resize, with new slots set to false.
            if (m_data.minigameTutorial.Length != Enum.GetValues(typeof(JobType)).Length) {
                bool[] oldMinigameTutorial = new bool[Enum.GetValues(typeof(JobType)).Length];
                for (int i = 0; i < oldMinigameTutorial.Length; i++) {
                    if (i < m_data.minigameTutorial.Length) {
                        oldMinigameTutorial[i] = m_data.minigameTutorial[i];
                    } else {
                    oldMinigameTutorial[i] = false;
                    }
                }
                m_data.minigameTutorial = new bool[Enum.GetValues(typeof(JobType)).Length];
                for (int i = 0; i < oldMinigameTutorial.Length; i++) {
                    m_data.minigameTutorial[i] = oldMinigameTutorial[i];
                }
            }
        }

        // Set after reading, so Save and Purge now use saveId.
        m_id = saveId;

        if (onDidLoad != null)
        {
            HandleDidLoad(m_data);

            onDidLoad(m_data);
        }
    }
    

    public void Purge ()
    {
        // Replaces m_data with empty data and deletes the stored PlayerPrefs key. Xml and Json
        // files are left in place.
        if (!string.IsNullOrEmpty(m_id)) {
            m_data = new UserData ();
            if (PlayerPrefs.HasKey(m_id))
            {
                PlayerPrefs.DeleteKey(m_id);
            	PlayerPrefs.Save();
            }
            if (onPurge != null)
            {
                onPurge(m_data);    
            }

            // Raising onDidLoad also rebuilds the four dictionaries from the fresh data through
            // HandleDidLoad.
            if (onDidLoad != null)
            {
                HandleDidLoad(m_data);

                onDidLoad(m_data);
            }
        }
    }

    /// <summary>
    /// Reads user data from an XML file.
    /// </summary>
    /// <param name="path"></param>
    private void DeserializeXml(string path, ref UserData data) 
    {
        // FileMode.Open throws if the file does not exist.
        using (FileStream stream = new FileStream(path, FileMode.Open))
        {
            var serializer = new XmlSerializer(typeof(UserData));
            data = serializer.Deserialize(stream) as UserData;
        }
    }

    /// <summary>
    /// Reads user data from a Json file.
    /// </summary>
    /// <param name="path"></param>
    private void DeserializeJson (string path, ref UserData data)
    {
        using (StreamReader stream = new StreamReader(path))
        {
            data = JsonMapper.ToObject<UserData>(stream);
        }
    }

    public BuildingType GetBuildingType (string id)
    {
        // Buildings with no recorded type read as HIDDEN.
        if (m_buildings.ContainsKey(id)) {
            return m_buildings[id];
        }
        return BuildingType.HIDDEN;
    }

    public void SetBuildingType (string id, BuildingType type)
    {
        // Adds or overwrites, so each id holds exactly one type.
        if (m_buildings.ContainsKey(id)) {
            m_buildings[id] = type;
        } else {
            m_buildings.Add(id, type);
        }
    }

    public void SetCurrentJob(string id) {
        m_currentJobId = id;
    }

    /// <summary>
    /// Records the job in the saved data and clears the session's current job.
    /// </summary>
    public void SetLastCompletedJob(string id) {
        m_data.lastCompletedJob = id;
        m_currentJobId = string.Empty;
    }

    public void SaveCityCameraPosition(GameObject obj)
    {
        // Stores only x and z, with y set to zero, and takes the zoom target from the object's
        // CameraZoom component.
        m_cityCameraPosition = new Vector3(obj.transform.position.x, 0.0F, obj.transform.position.z);
        m_cityCameraZoom = obj.GetComponent<CameraZoom>().targetZoom;
    }

    public void LoadCityCameraPosition(GameObject obj)
    {
        // Restores x and z but keeps the object's own y. The zoom is passed through SendMessage,
        // which by default logs an error if nothing handles SetZoom.
        Vector3 pos = obj.transform.position;
        pos.x = m_cityCameraPosition.x;
        pos.z = m_cityCameraPosition.z;
        obj.transform.position = pos;
        obj.SendMessage("SetZoom", m_cityCameraZoom);
    }

    public bool AutoLoginShown
    {
        get { return isAutoLoginShown; }
        set { isAutoLoginShown = value; }
    }

    public JobType CurrentJobType
    {
        get { return m_type; }
        set { m_type = value; }
    }

    public int GetWins(int jobTypeIndex)
    {
        // Indexes wins directly. Load sizes the array to the JobType count, and any larger index
        // throws.
        return m_data.wins [jobTypeIndex];
    }
    
    public string GetLastCompletedJob() {
        return m_data.lastCompletedJob;
    }
    
    public string GetCurrentJob() {
        return m_currentJobId;
    }

    public void SetCurrentLevel(string levelName) {
        m_currentLevel = levelName;
    }

    public string GetCurrentLevel() {
        return m_currentLevel;
    }

    public void SetCurrentDifficulty(int difficutly) {
        m_currentDifficulty = difficutly;
    }
    
    public int GetCurrentDifficutly() {
        return m_currentDifficulty;
    }

    public void SetLastCompletedLevel(string levelName) {
        m_data.lastCompletedLevel = levelName;
    }
    
    public string GetLastCompletedLevel() {
        return m_data.lastCompletedLevel;
    }

    public bool CurrentIsEqualToLastLevel() {
        // string.Compare treats two nulls as equal, so this returns true when there is neither a
        // current level nor a last completed level.
        if (string.Compare(m_currentLevel, m_data.lastCompletedLevel) == 0) {
            return true;
        } else {
            return false;
        }
    }

    public bool GetNeighborhoodUnlocked(string id) {
        // Unknown ids read as locked, and the minifig and promo lookups below work the same way.
        if (m_neighborhoods.ContainsKey(id)) {
            return m_neighborhoods[id];
        }
        return false;
    }

    public void SetNeighborhoodUnlocked(string id, bool unlocked) {
        if (m_neighborhoods.ContainsKey(id)) {
            m_neighborhoods[id] = unlocked;
        } else {
            m_neighborhoods.Add(id, unlocked);
        }
    }

    public bool GetMinifigUnlocked(string id) {
        if (m_minifigs.ContainsKey(id)) {
            return m_minifigs[id];
        }
        return false;
    }

    public void SetMinifigUnlocked(string id, bool unlocked) {
        if (m_minifigs.ContainsKey(id)) {
            m_minifigs[id] = unlocked;
        } else {
            m_minifigs.Add(id, unlocked);
        }
    }

    public CustomMinifigData[] GetCustomMinifigs()
    {
        return m_data.customMinifigs;
    }

    public bool GetPromoUnlocked(string code)
    {
        if (m_promos.ContainsKey(code)) {
            return m_promos[code];
        }
        return false;
    }

    public void SetPromoUnlocked(string code, bool unlocked)
    {
        if (m_promos.ContainsKey(code)) {
            m_promos[code] = unlocked;
        } else {
            m_promos.Add(code, unlocked);
        }
    }

    /// <summary>
    /// Keeps activePromos free of duplicates. Removing a code that is not there does nothing.
    /// </summary>
    public void SetPromoActive(string code, bool active) {
        if (active) {
            if (!m_data.activePromos.Contains(code)) {
                m_data.activePromos.Add(code);
            }
        } else {
            if (m_data.activePromos.Contains(code)) {
                m_data.activePromos.Remove(code);
            }
        }
    }
    
    public bool GetPromoActive(string code) {
        return m_data.activePromos.Contains(code);
    }

    /// <summary>
    /// Gets the studs the user currently holds.
    /// </summary>
    /// <returns>The studs.</returns>
    public int GetStuds()
    {
        return m_data.studs;
    }
    
    /// <summary>
    /// Gets the untracked studs.
    /// </summary>
    /// <returns>The untrack studs.</returns>
    public int GetUntrackStuds()
    {
        return m_data.studs;
    }
    
    public int GetLifetimeStuds()
    {
        return m_data.lifetimeStuds;
    }

    public bool HasLifetimeStuds(int amount) {
        return m_data.lifetimeStuds >= amount;
    }
    
    public bool HasStuds(int amount)
    {
        return m_data.studs >= amount;
    }
    
    public bool EarnStuds (int amount)
    {
        // Only amounts that AddStuds accepts, zero or more, also raise lifetime studs and
        // broadcast EarnStuds. The broadcast needs no listener.
        if (AddStuds (amount)) {
            m_data.lifetimeStuds += amount;
            Messenger<int>.Broadcast("EarnStuds", amount, MessengerMode.DONT_REQUIRE_LISTENER);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Refuses negative amounts and never touches lifetime studs.
    /// </summary>
    public bool AddStuds (int amount)
    {
        if (amount < 0) {
            return false;
        }
        m_data.studs += amount;
        return true;
    }
    
    public bool RemoveStuds (int amount)
    {
        if (amount < 0) {
            return false;
        }
        // Removal is all or nothing: with 30 studs, removing 50 returns false and leaves 30.
        if (m_data.studs >= amount) {
            m_data.studs -= amount;
        } else {
            return false;
        }
        return true;
    }
    
    public void TransferStudsToCurrency(int amount)
    {
        // Both transfers use the absolute amount and save afterwards. Currency is credited in full
        // while studs stop at zero, so with 50 studs an amount of -80 adds 80 to Currency and
        // leaves 0 studs.
        LegoAPI.instance.Currency += Mathf.Abs(amount);
        m_data.studs = Mathf.Max(0, m_data.studs - Mathf.Abs(amount));
        Save ();
    }
    
    public void TransferCurrencyToStuds(int amount)
    {
        // Subtracts the absolute amount from Currency, adds the same to studs, then saves.
        LegoAPI.instance.Currency -= Mathf.Abs(amount);
        m_data.studs += Mathf.Abs(amount);
        Save ();
    }

    public TutorialStage GetTutorialStage()
    {
        return m_data.tutorialStage;
    }

    public void SetTutorialStage(TutorialStage stage)
    {
        m_data.tutorialStage = stage;

        // Only reaching Completed broadcasts CompleteTutorial.
        if (stage == TutorialStage.Completed) {
            Messenger.Broadcast("CompleteTutorial", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
    
    public bool GetMinigameTutorialCompleted(JobType job)
    {
        // ToIndex selects a slot in an array that Load sizes to the JobType count.
        return m_data.minigameTutorial [job.ToIndex ()];
    }

    private void HandleWillSave(UserData data)
    {
        List<BuildingType> buildingValues;
        // BuildingType values are stored as ints. They stay in key order because keys and values
        // come from one pass over the dictionary.
        ConvertToKeyValuesList(m_buildings, out data.buildingKeys, out buildingValues);

        data.buildingValues = new List<int> ();
        foreach (BuildingType value in buildingValues) {
           data.buildingValues.Add((int)value);
        }
        ConvertToKeyValuesList(m_neighborhoods, out data.neighborhoodKeys, out data.neighborhoodValues);
        ConvertToKeyValuesList(m_minifigs, out data.minifigKeys, out data.minifigValues);
        ConvertToKeyValuesList(m_promos, out data.promoKeys, out data.promoValues);
    }

    private void HandleDidLoad(UserData data)
    {
        // The ints are cast back to BuildingType. Each dictionary is a new instance, so entries
        // that are not in data are dropped.
        Dictionary<string, int> buildingDictionary = ConvertToDictionary (data.buildingKeys, data.buildingValues);
        m_buildings = new Dictionary<string, BuildingType> ();
        foreach (KeyValuePair<string, int> kvp in buildingDictionary) {
            m_buildings.Add(kvp.Key, (BuildingType)kvp.Value);
        }
        m_neighborhoods = ConvertToDictionary(data.neighborhoodKeys, data.neighborhoodValues);
        m_minifigs = ConvertToDictionary(data.minifigKeys, data.minifigValues);
        m_promos = ConvertToDictionary(data.promoKeys, data.promoValues);
    }

    public Dictionary<K, V> ConvertToDictionary<K, V> (List<K> keys, List<V> values)
    {
        // Pairs keys and values by position. A repeated key keeps its first value, and values must
        // hold at least as many items as keys.
        Dictionary<K, V> dictionary = new Dictionary<K, V> ();
        for (int i = 0; i < keys.Count; i++) {
            if (!dictionary.ContainsKey(keys[i])) {
                dictionary.Add(keys[i], values[i]);
            }
        }
        return dictionary;
    }

    public void ConvertToKeyValuesList<K,V> (Dictionary<K, V> dictionary, out List<K> keys, out List<V> values)
    {
        // Both lists are filled in one pass, so index i in each list belongs to the same entry.
        keys = new List<K> ();
        values = new List<V> ();
        foreach (KeyValuePair<K, V> kvp in dictionary) {
            keys.Add(kvp.Key);
            values.Add(kvp.Value);
        }
    }

    private UserData MergeUserData(UserData localData, UserData remoteData)
    {
        // Builds merged data with remote as the base. Several fields reuse remote's list or array
        // instead of copying it, so adding local entries also changes remoteData.
        UserData data = new UserData();
        data.activePromos = remoteData.activePromos;
        // activePromos becomes the union of both lists, with remote's order first.
        for (int i = 0; i < localData.activePromos.Count; i++)
        {
            if (data.activePromos.Contains(localData.activePromos[i]) == false)
            {
                data.activePromos.Add(localData.activePromos[i]);
            }
        }
            
        // merging buildings
        Dictionary<string, int> remoteBuildings = ConvertToDictionary(remoteData.buildingKeys, remoteData.buildingValues);
        Dictionary<string, int> localBuildings = ConvertToDictionary(localData.buildingKeys, localData.buildingValues);
        // For buildings, remote wins on shared keys and local-only keys are added.
        foreach (KeyValuePair<string, int> item in localBuildings)
        {
            if (!remoteBuildings.ContainsKey(item.Key))
            {
                remoteBuildings.Add(item.Key, item.Value);
            }
        }
        ConvertToKeyValuesList(remoteBuildings, out data.buildingKeys, out data.buildingValues);
            
        // merging promos
        Dictionary<string, bool> remotePromos = ConvertToDictionary(remoteData.promoKeys, remoteData.promoValues);
        Dictionary<string, bool> localPromos = ConvertToDictionary(localData.promoKeys, localData.promoValues);
        foreach (KeyValuePair<string, bool> item in localPromos)
        {
            // Promos, minifigs and neighborhoods merge so that an unlock in either copy survives.
            // Remote {a: true, b: false} with local {a: false, b: true, c: false} gives {a: true,
            // b: true, c: false}.
            if (remotePromos.ContainsKey(item.Key))
            {
                // Unlocked is the only thing to update. Otherwise there could be a 
                // conflict if the record is no longer unlocked...
                if (localPromos[item.Key])
                {
                    remotePromos[item.Key] = localPromos[item.Key];
                }
            }
            else
            {
                remotePromos.Add(item.Key, item.Value);
            }
        }
        ConvertToKeyValuesList(remotePromos, out data.promoKeys, out data.promoValues);
            
        // merging completed jobs/levels
        data.completed = remoteData.completed;
        // A local completed entry is appended when CompareWith matches none of remote's entries.
        for(int i = 0; i < localData.completed.Count; i++)
        {
            bool found = false;
            for(int j = 0; j < remoteData.completed.Count; j++)
            {                
                if (localData.completed[i].CompareWith(remoteData.completed[j]))
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                data.completed.Add(localData.completed[i]);
            }
        }
            
        // merging custom minifigs
        if(remoteData.customMinifigs.Length < localData.customMinifigs.Length)
        {
            // A shorter remote array is copied into one of local's length. The trailing null slots
            // are filled from local by the loop below.
            data.customMinifigs = new CustomMinifigData[localData.customMinifigs.Length];
            for(int i = 0; i < remoteData.customMinifigs.Length; i++)
            {
                data.customMinifigs[i] = remoteData.customMinifigs[i];
            }
        }
        else
        {
            data.customMinifigs = remoteData.customMinifigs;
        }

        for(int i = 0; i < localData.customMinifigs.Length; i++)
        {
            // A slot takes the local minifig when it is empty, or when remote's is default and
            // local's is not.
            if (data.customMinifigs[i] == null || (data.customMinifigs[i].IsDefault() && !localData.customMinifigs[i].IsDefault()))
            {
                data.customMinifigs[i] = localData.customMinifigs[i];
            }
        }
            
        // merging mission stats
        data.lastCompletedJob = string.Empty;
        // Last completed job and level are not merged; both start empty.
        data.lastCompletedLevel = string.Empty;
            
        // merging studs
        data.studs = remoteData.studs >= localData.studs ? remoteData.studs : localData.studs;
        // Lifetime studs, like studs just above, take the larger value: remote 120 and local 300
        // give 300.
        data.lifetimeStuds = remoteData.lifetimeStuds >= localData.lifetimeStuds ? remoteData.lifetimeStuds : localData.lifetimeStuds;
            
        // merging tutorial stats
        data.tutorialStage = remoteData.tutorialStage >= localData.tutorialStage ? remoteData.tutorialStage : localData.tutorialStage;
            
        // merging vehicle stuff
        data.liteVehicles = remoteData.liteVehicles;
        // Lite vehicles match by name. A local unlock fills in a remote vehicle that is still
        // locked, and unmatched local vehicles are appended.
        for(int i = 0; i < localData.liteVehicles.Count; i++)
        {
            bool found = false;
            for(int j = 0; j < remoteData.liteVehicles.Count; j++)
            {
                if(localData.liteVehicles[i].name == data.liteVehicles[j].name)
                {
                    if(!data.liteVehicles[j].unlocked)
                    {
                        data.liteVehicles[j].unlocked = localData.liteVehicles[i].unlocked;
                    }
                    found = true;
                    break;
                }
            }
            if(!found)
            {
                data.liteVehicles.Add(localData.liteVehicles[i]);
            }
        }
            
        // merging minifigs
        Dictionary<string, bool> remoteMinifigs = ConvertToDictionary(remoteData.minifigKeys, remoteData.minifigValues);
        Dictionary<string, bool> localMinifigs = ConvertToDictionary(localData.minifigKeys, localData.minifigValues);
        foreach (KeyValuePair<string, bool> item in localMinifigs)
        {
            if(remoteMinifigs.ContainsKey(item.Key))
            {
                // Unlocked is the only thing to update. Otherwise there could be a 
                // conflict if the record is no longer unlocked...
                if (localMinifigs[item.Key])
                {
                    remoteMinifigs[item.Key] = localMinifigs[item.Key];
                }
            }
            else
            {
                remoteMinifigs.Add(item.Key, item.Value);
            }
        }
        ConvertToKeyValuesList(remoteMinifigs, out data.minifigKeys, out data.minifigValues);
            
        // merging missions
        data.missions = remoteData.missions;
        // Missions merge like completed entries, matched with CompareWith.
        for(int i = 0; i < localData.missions.Count; i++)
        {
            bool found = false;
            for(int j = 0; j < remoteData.missions.Count; j++)
            {                
                if(localData.missions[i].CompareWith(remoteData.missions[j]))
                {
                    found = true;
                    break;
                }
            }
            if(!found)
            {
                data.missions.Add(localData.missions[i]);
            }
        }

        // merging minigame tutorials
        if(remoteData.minigameTutorial.Length < localData.minigameTutorial.Length){
            // Tutorial flags are combined slot by slot, so true in either copy wins, after a
            // shorter remote array is padded to local's length.
            data.minigameTutorial = new bool[localData.minigameTutorial.Length];
            for(int i = 0; i < remoteData.minigameTutorial.Length; i++){
                data.minigameTutorial[i] = remoteData.minigameTutorial[i];
            }
        } else {
            data.minigameTutorial = remoteData.minigameTutorial;
        }

        for (int i = 0; i < localData.minigameTutorial.Length; i++)
        {
            if(data.minigameTutorial[i] == false && localData.minigameTutorial[i] == true)
            {
                data.minigameTutorial[i] = localData.minigameTutorial[i];
            }
        }

        // merging neighborhood unlocks
        Dictionary<string, bool> remoteNeighborhoods = ConvertToDictionary(remoteData.neighborhoodKeys, remoteData.neighborhoodValues);
        Dictionary<string, bool> localNeighborhoods = ConvertToDictionary(localData.neighborhoodKeys, localData.neighborhoodValues);
        foreach (KeyValuePair<string, bool> item in localNeighborhoods)
        {
            if(remoteNeighborhoods.ContainsKey(item.Key))
            {
                // Unlocked is the only thing to update. Otherwise there could be a 
                // conflict if the record is no longer unlocked...
                if (localNeighborhoods[item.Key])
                {
                    remoteNeighborhoods[item.Key] = localNeighborhoods[item.Key];
                }
            }
            else
            {
                remoteNeighborhoods.Add(item.Key, item.Value);
            }
        }
        ConvertToKeyValuesList(remoteNeighborhoods, out data.neighborhoodKeys, out data.neighborhoodValues);

        // merging vehicles and promos
        if (remoteData.vehicleCategories.Length < localData.vehicleCategories.Length)
        {
            // Vehicle categories line up by index. A shorter remote array is padded with nulls,
            // and those slots take the local category whole.
            data.vehicleCategories = new VehicleCategory[localData.vehicleCategories.Length];
            for (int i = 0; i < remoteData.vehicleCategories.Length; i++)
            {
                data.vehicleCategories[i] = remoteData.vehicleCategories[i];
            }
        }
        else
        {
            data.vehicleCategories = remoteData.vehicleCategories;
        }

        for (int i = 0; i < localData.vehicleCategories.Length; i++)
        {
            VehicleCategory localCategory = localData.vehicleCategories[i];
            VehicleCategory dataCategory = data.vehicleCategories[i];

            // Local categories that are null are skipped.
            if (localCategory != null)
            {
                if (dataCategory == null)
                {
                    data.vehicleCategories[i] = localCategory;
                }
                else
                {
                    // vehicles
                    for (int j = 0; j < localCategory.vehicles.Count; j++)
                    {
                        // Only locally unlocked vehicles are copied, matched by position, so the
                        // merged category needs at least as many vehicles and customs as the local
                        // one.
                        if (localCategory.vehicles[j].unlocked == true)
                        {
                            // Each copied vehicle also raises count to the larger of the two and
                            // recomputes current with GetNextUnlockableVehicleName.
                            dataCategory.vehicles[j].unlocked = localCategory.vehicles[j].unlocked;
                            dataCategory.vehicles[j].reward = localCategory.vehicles[j].reward;

                            // count
                            dataCategory.count = dataCategory.count < localCategory.count ? localCategory.count : dataCategory.count;

                            // current
                            dataCategory.current = dataCategory.GetNextUnlockableVehicleName();

                            // customizations
                            for (int k = 0; k < localCategory.vehicles[j].customs.Count; k++)
                            {
                                if (localCategory.vehicles[j].customs[k].unlocked == true)
                                {
                                    // Unlocked customizations are copied with CopyFrom onto the
                                    // merged entry at the same index.
                                    dataCategory.vehicles[j].customs[k].CopyFrom(localCategory.vehicles[j].customs[k]);
                                }
                            }
                        }
                    }

                    // promotions
                    for (int j = 0; j < localCategory.promotions.Count; j++)
                    {
                        // Promotions merge the same way, but without touching count or current.
                        if (localCategory.promotions[j].unlocked == true)
                        {
                            dataCategory.promotions[j].unlocked = localCategory.promotions[j].unlocked;
                            dataCategory.promotions[j].reward = localCategory.promotions[j].reward;

                            // customizations
                            for (int k = 0; k < localCategory.promotions[j].customs.Count; k++)
                            {
                                if (localCategory.promotions[j].customs[k].unlocked == true)
                                {
                                    dataCategory.promotions[j].customs[k].CopyFrom(localCategory.promotions[j].customs[k]);
                                }
                            }
                        }
                    }
                }
            }
        }

        //merging wins
        if(remoteData.wins.Length < localData.wins.Length)
        {
            // Wins take the larger count per slot: remote [2, 5] and local [3, 1, 4] give [3, 5,
            // 4].
            data.wins = new int[localData.wins.Length];
            for(int i = 0; i < remoteData.wins.Length; i++)
            {
                data.wins[i] = remoteData.wins[i];
            }
        } else {
            data.wins = remoteData.wins;
        }

        for(int i = 0; i < localData.wins.Length; i++)
        {
            if(data.wins[i] < localData.wins[i])
            {
                data.wins[i] = localData.wins[i];
            }
        }

        //merging building item lots
        data.buildingItemLots = remoteData.buildingItemLots;
        for (int i = 0; i < localData.buildingItemLots.Count; i++)
        {
            bool found = false;
            for (int j = 0; j < data.buildingItemLots.Count; j++)
            {
                // Lots match by lotID. Within a matched lot, a merged item named Empty is replaced
                // by the local item at the same index when their spotIDs agree. Unmatched local
                // lots are appended.
                if (localData.buildingItemLots[i].lotID == data.buildingItemLots[j].lotID)
                {
                    found = true;
                    for (int k = 0; k < localData.buildingItemLots[i].items.Count; k++)
                    {
                        if (localData.buildingItemLots[i].items[k].spotID == data.buildingItemLots[j].items[k].spotID
                            && data.buildingItemLots[j].items[k].name == "Empty")
                        {
                            data.buildingItemLots[j].items[k] = localData.buildingItemLots[i].items[k];
                        }
                    }
                }
            }
            if (!found)
            {
                data.buildingItemLots.Add(localData.buildingItemLots[i]);
            }
        }

        return data;
    }        
}
