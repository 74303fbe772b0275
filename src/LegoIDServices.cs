/*
 * Downloads an XML endpoint list and a JSON configuration, then runs service calls one at a time.
 * FetchConfig uses the copy cached in persistentDataPath while its stored max-age holds, else
 * downloads and caches it; either way servicesURL is filled and the JSON is fetched into
 * legoConfig. Service methods append LegoService entries to servicesQueue, whose head is the
 * request in flight; CallNextService sends it through LEGOIDFacade, and completion or failure
 * events pop it, except after a timeout, and send the next. Entries left when Escape is pressed
 * are saved to a file and requeued for the same user after authentication.
 */
using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using UnityEngine;

/// <summary>
/// One queued request: name is one of the service constants and picks the branch in
/// CallNextService, args become URL segments or the body, and hasTimedOut is set once the timeout
/// fired so the late reply is ignored.
/// </summary>
class LegoService
{
    public string name;
    public bool hasTimedOut;
    public List<string> args = new List<string>();

    public LegoService() {}
}


class ServiceQueue
{
    public ServiceQueue() { }

}

public class LegoIDServices : IndestructibleSingletonBehaviour<LegoIDServices>
{
    /// <summary>
    /// Local file names under persistentDataPath: the raw endpoint XML and the serialized
    /// ConfigData holding its fetch time and max-age.
    /// </summary>
    public const string CONFIG_FILE = "config.txt";
    public const string CONFIGDATE_FILE = "configDate.txt";
    public const string RESPONSE = "response";
    public const string CHECKSUM = "checksum";
    /// <summary>
    /// These names are at once the XML element names read by ParseEndpointsData, the keys of
    /// servicesURL and the values of LegoService.name.
    /// </summary>
    public const string LEGOIDCONFIGURATION = "legoidconfiguration";
    public const string TOKEN = "token-get";
    public const string BALANCE = "currency-balance";
    public const string DEPOSIT = "currency-deposit";
    public const string WITHDRAW = "currency-withdraw";
    public const string GETHIGHSCORE = "highscore-get";
    public const string SETHIGHSCORE = "highscore-save";
    public const string LEADERBOARD = "highscore-leaderboard";
    public const string MYLEADERBOARD = "highscore-myleaderboard";
    public const string GETSTATE = "state-get";
    public const string SETSTATE = "state-put";

    /// <summary>
    /// Absolute XPath expressions passed to SelectNodes; the first match's text becomes COOKIE_URL
    /// or PRIVACY_URL.
    /// </summary>
    public const string LEGAL_PRIVACY = "/configuration/commonconfigurations/privacypolicy/endpoints/privacypolicy";
    public const string LEGAL_COOKIE = "/configuration/commonconfigurations/privacypolicy/endpoints/cookiepolicy";

    public const string ENDPOINTSPATH = "configuration/endpoints/";
    public const string FSLASH = "/";

    // XML Parsing
    public static string WARNING = "warning";
    /// <summary>
    /// Element names for the warning, minimum-version and kill-switch values, matched anywhere in
    /// the endpoint XML.
    /// </summary>
    public static string BUTTON_WARNING = "ok";
    public static string KILL_SWITCH = "killswitch";
    public static string MINIMUN_VERSION = "minimumversion";
    public static string KILL_SWITCH_TEXT = "killswitchtext";
    public static string MINIMUN_VERSION_TEXT = "minimumversiontext";
    /// <summary>
    /// Static, so they are shared by all instances once ParseEndpointsData has run; null before
    /// that.
    /// </summary>
    public static string COOKIE_URL, PRIVACY_URL;


    /// <summary>
    /// These getters expose values set by ParseEndpointsData: null before any parse, an empty
    /// string when the element is missing.
    /// </summary>
    public string Warning
    {
        get { return warning; }
    }

    public string WarningButton
    {
        get { return buttonText; }
    }

    public string Version
    {
        get { return version; }
    }

    public string VersionText
    {
        get { return versionText; }
    }

    public string RetiredVersion
    {
        get { return retired; }
    }

    public string RetiredText
    {
        get { return retiredText; }
    }


    // Endpoint URL string
    private string endpointPath = @"https://www.toyservices.example/en-us/applicationconfiguration/api/config/city/mycity/android";

    /// <summary>
    /// Maps service constants to URLs with &amp;amp; already turned into &amp;; a missing element
    /// gives an empty string rather than a missing key.
    /// </summary>
    private Dictionary<string, string> servicesURL;
    /// <summary>
    /// The head entry is the request in flight; a new entry triggers a send only when the queue was
    /// empty before it was added.
    /// </summary>
    private List<LegoService> servicesQueue;
    private LegoService onGoingService;
    private LegoIDManager legoIDManager;
    private LEGOIDCallbackHandler callBackHandler;
    private LEGOIDFacade legoIDFacade;
    public JsonObject legoConfig;

    /// <summary>
    /// Seconds ServiceTimeout waits before treating the head request as timed out.
    /// </summary>
    private float m_timeout = 10f;
    private string warning;
    private string buttonText;
    private string version;
    private string versionText;
    private string retired;
    private string retiredText;

    /// <summary>
    /// Becomes true once the endpoint list is loaded from cache or download; the later config
    /// download can set it back to false.
    /// </summary>
    public bool ready = false;
    /// <summary>
    /// Reply body of the last TOKEN request, appended to POST URLs and to the checksum input.
    /// </summary>
    private string activeToken;
    /// <summary>
    /// Fetch time and max-age of the cached endpoint XML, read from or written to CONFIGDATE_FILE.
    /// </summary>
    private ConfigData m_configDate;

    void Start()
    {
        Localization.language = GetLocale();
        // Replaces the initial path with one built from the locale, so a German system puts the
        // segment de-de in it.
        endpointPath = @"https://toyservices.example/" + Localization.language + "/go/165/android";
        // The queue and the dictionary must exist before FetchConfig, which may parse the cached
        // XML and fill servicesURL straight away.
        servicesQueue = new List<LegoService>();
        legoIDFacade = LEGOIDFacade.Instance;
        callBackHandler = GetComponent<LEGOIDCallbackHandler>();
        servicesURL = new Dictionary<string, string>();
        FetchConfig();
        Messenger<string, string>.AddListener("GetRequestComplete", OnGetRequestComplete);
        Messenger<string, string>.AddListener("PostRequestComplete", OnPostRequestComplete);
        Messenger<string, string>.AddListener("GenericPostRequestComplete", OnGenericPostRequestComplete);
        Messenger<string>.AddListener("RequestFail", OnRequestFailed);

        Messenger.AddListener("AuthenticationComplete", OnAuthenticationComplete);
        
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Messenger<string, string>.RemoveListener("GetRequestComplete", OnGetRequestComplete);
        Messenger<string, string>.RemoveListener("PostRequestComplete", OnPostRequestComplete);
        Messenger<string, string>.RemoveListener("GenericPostRequestComplete", OnGenericPostRequestComplete);
        Messenger<string>.RemoveListener("RequestFail", OnRequestFailed);
        Messenger.RemoveListener("AuthenticationComplete", OnAuthenticationComplete);
    }

    private void FetchConfig()
    {
        // A valid cache makes ready true at once; otherwise the endpoint list is downloaded and
        // ready stays false until it arrives.
        ready = ReadConfigFile();
        if (!ready)
        {
            GetEndpoints();
        }
    }

    /// <summary>
    /// read datefile !config 
    /// </summary>
    /// <returns> return true, the current config is still valid</returns>
    private bool CheckConfigMaxAge()
    {
        string path = Path.Combine(Application.persistentDataPath, CONFIGDATE_FILE);
        if (!File.Exists(path))
        {
            return false;
        }

        using (FileStream read = new FileStream(path, FileMode.Open))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ConfigData));
            m_configDate = serializer.Deserialize(read) as ConfigData;
        }

        // A record saved without a Cache-Control header reads back as null and counts as expired.
        if (m_configDate == null)
        {
            return false;
        }

        // Worked example: maxAge 3600 with a record written 1200 seconds ago gives 3600 > 1200, so
        // the cache is used; at 4000 seconds it counts as stale.
        TimeSpan diff = DateTime.Now.Subtract(m_configDate.dateTime);
        int delta = (int)diff.TotalSeconds;

        return m_configDate.maxAge > delta;
    }


    private bool ReadConfigFile()
    {

        // A missing or expired date record skips the cache and returns false, so FetchConfig
        // downloads instead.
        if (!CheckConfigMaxAge())
        {
            return false;
        }

        string path = Path.Combine(Application.persistentDataPath, CONFIG_FILE);

        String line = string.Empty;

        try
        {
            using (StreamReader streamReader = new StreamReader(path))
            {

                // Lines are joined without line breaks before parsing, so any text that spans
                // lines is merged.
                while (streamReader.Peek() >= 0)
                {
                    line += streamReader.ReadLine();
                }
            }

            legoIDManager = GetComponent<LegoIDManager>();
            ParseEndpointsData(line);
            // If parsing left no LEGOIDCONFIGURATION key, this lookup throws, the catch below
            // swallows it, and the false result sends FetchConfig to download instead.
            legoIDManager.InitConfig(servicesURL[LEGOIDCONFIGURATION]);

            GetConfiguration(servicesURL[LEGOIDCONFIGURATION]);
            return true;

        }
        catch (Exception ex)
        {
        }

        return false;

    }


    private void OnAuthenticationComplete()
    {
        VerifyPendingServices();
    }

    // Request Actions
    public void GetEndpoints()
    {
        // Check if the device has an internet connection
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // No internet connection
        }
        else
        {
            // Reached only with a connection; without one nothing is requested and ready is not
            // changed here.
            WWW www = new WWW(endpointPath);
            StartCoroutine(WaitForEndpoints(www));
        }
    }

    IEnumerator WaitForEndpoints(WWW www)
    {

        // Yielding the WWW resumes the coroutine once the download finishes or fails.
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            if (www.responseHeaders.Count > 0)
            {
                foreach (KeyValuePair<string, string> entry in www.responseHeaders)
                {
                    // The key is compared with exact case. A value such as "max-age=3600, private"
                    // gives 3600 seconds; one without max-age gives 0, so the copy is stale at once.
                    if (entry.Key.Equals("CACHE-CONTROL"))
                    {
                        Match header = Regex.Match(entry.Value, @"max-age=(\d+)");
                        // A fresh ConfigData is made only when this header is present; otherwise
                        // m_configDate keeps whatever it already held, and SaveConfigFile writes
                        // that.
                        m_configDate = new ConfigData();
                        int.TryParse(header.Groups[1].Value, out m_configDate.maxAge);
                        m_configDate.dateTime = DateTime.Now;

                    }
                }
            }

            // Parsing runs before saving, and InitConfig before the JSON request, both using the
            // LEGOIDCONFIGURATION URL that the parse produced.
            legoIDManager = GetComponent<LegoIDManager>();
            ParseEndpointsData(www.text);
            SaveConfigFile(www.text);

            legoIDManager.InitConfig(servicesURL[LEGOIDCONFIGURATION]);
            GetConfiguration(servicesURL[LEGOIDCONFIGURATION]);
            ready = true;
            // Listeners are told only after servicesURL and ready are set.
            Messenger.Broadcast("EndpointsSetupComplete", MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            // A failed download writes nothing, so the old cache files stay as they were.
            ready = false;
        }
    }

    public void    GetConfiguration(string url)
    {
        // Check if the device has an internet connection
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // No internet connection
        }
        else
        {
            // WaitForConfig receives this download; with no connection nothing is requested and
            // ready is left unchanged.
            WWW www = new WWW(url);
            StartCoroutine(WaitForConfig(www));
        }
    }

    /// <summary>
    /// Stores the parsed JSON in legoConfig. A download error, or a reply that leaves legoConfig
    /// null, sets ready to false even though the endpoints were already loaded.
    /// </summary>
    IEnumerator WaitForConfig(WWW www)
    {

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            legoIDManager = GetComponent<LegoIDManager>();
            ParseConfigData(www.text);
            ready = legoConfig != null;
        }
        else
        {
            ready = false;
        }
    }


    /// <summary>
    ///  write the configuration and the security 
    /// </summary>
    /// <param name="data"> Configuration file as a raw text file </param>
    private void SaveConfigFile(string data)
    {
        try
        {

            string configPath = Path.Combine(Application.persistentDataPath, CONFIG_FILE);
            // The raw text is stored unparsed; ReadConfigFile parses it again on a later start.
            File.WriteAllText(configPath, data);

            //save the current date  
            string path = Path.Combine(Application.persistentDataPath, CONFIGDATE_FILE);
            // FileMode.Create truncates any earlier record; exceptions from either write are
            // swallowed.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ConfigData));
                serializer.Serialize(fs, m_configDate);
            }

        }
        catch (Exception e)
        {
        }

    }
    private void ParseConfigData(string data)
    {
        try
        {
            // If Parse throws, legoConfig keeps its previous value, which WaitForConfig then
            // tests.
            legoConfig = JSonParser.Parse(data);
        }
        catch (Exception e)
        {
        }

    }

    /// <summary>
    /// Returns the InnerXml of the first element with this name anywhere in the document, or an
    /// empty string when there is none. InnerXml keeps entities escaped, so passing "&amp;amp;" and
    /// "&amp;" turns "a=1&amp;amp;b=2" into "a=1&amp;b=2". If only one of the pair is given, no
    /// replacement happens.
    /// </summary>
    private string GetElementsByTagName(XmlDocument xml, string tagName, string oldValue = null, string newValue = null)
    {
        string val = string.Empty;

        XmlNodeList nodes = xml.GetElementsByTagName(tagName);

        if (nodes != null && nodes.Count > 0)
        {
            if (oldValue == null || newValue == null)
            {
                val = nodes[0].InnerXml;
            }
            else
            {
                try
                {
                    val = nodes[0].InnerXml.Replace(oldValue, newValue);
                }
                catch (Exception ex)
                {

                }
            }

        }

        return val;
    }

    private void ParseEndpointsData(string data)
    {
        XmlDocument xml = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
        // downloaded text.
        xml.XmlResolver = null;
        XmlNodeList nodes;

        // Only XmlException is caught here; values read before a failure stay set, while those
        // after it keep their old values.
        try
        {
            xml.LoadXml(data);

            warning = GetElementsByTagName(xml, WARNING);
            buttonText = GetElementsByTagName(xml, BUTTON_WARNING);

            version = GetElementsByTagName(xml, MINIMUN_VERSION);
            versionText = GetElementsByTagName(xml, MINIMUN_VERSION_TEXT);

            retired = GetElementsByTagName(xml, KILL_SWITCH);
            retiredText = GetElementsByTagName(xml, KILL_SWITCH_TEXT);

            //Legal Policy 
            nodes = xml.SelectNodes(LEGAL_COOKIE);
            COOKIE_URL = nodes[0].InnerXml.Replace("&amp;", "&");

            nodes = xml.SelectNodes(LEGAL_PRIVACY);
            PRIVACY_URL = nodes[0].InnerXml.Replace("&amp;", "&");

            // services EndPoint 
            servicesURL[LEGOIDCONFIGURATION] = GetElementsByTagName(xml, LEGOIDCONFIGURATION, "&amp;", "&");
            servicesURL[TOKEN] = GetElementsByTagName(xml, TOKEN, "&amp;", "&");
            servicesURL[BALANCE] = GetElementsByTagName(xml, BALANCE, "&amp;", "&");
            servicesURL[DEPOSIT] = GetElementsByTagName(xml, DEPOSIT, "&amp;", "&");
            servicesURL[WITHDRAW] = GetElementsByTagName(xml, WITHDRAW, "&amp;", "&");
            servicesURL[GETHIGHSCORE] = GetElementsByTagName(xml, GETHIGHSCORE, "&amp;", "&");
            servicesURL[SETHIGHSCORE] = GetElementsByTagName(xml, SETHIGHSCORE, "&amp;", "&");
            servicesURL[LEADERBOARD] = GetElementsByTagName(xml, LEADERBOARD, "&amp;", "&");
            servicesURL[MYLEADERBOARD] = GetElementsByTagName(xml, MYLEADERBOARD, "&amp;", "&");
            servicesURL[GETSTATE] = GetElementsByTagName(xml, GETSTATE, "&amp;", "&");
            servicesURL[SETSTATE] = GetElementsByTagName(xml, SETSTATE, "&amp;", "&");

        }
        catch (XmlException e)
        {
        }

    }

    /**
     * Service methods
     */
    public void GetToken()
    {
        // Requests are queued only for an authenticated user; otherwise the call does nothing.
        if (callBackHandler.Authenticated)
        {
            // Emptiness is checked before adding: if a request is already in flight, its
            // completion handler sends this one later, and sending now would start two at once.
            bool isEmpty = IsServicesQueueEmpty();

            LegoService getTokenService = new LegoService();
            getTokenService.name = TOKEN;
            servicesQueue.Add(getTokenService);

            if (isEmpty)
            {
                CallNextService();
            }
        }
    }

    public void GetBalance()
    {
        if (callBackHandler.Authenticated)
        {
            bool isEmpty = IsServicesQueueEmpty();

            LegoService getBalanceService = new LegoService();
            getBalanceService.name = BALANCE;
            servicesQueue.Add(getBalanceService);

            if (isEmpty)
            {
                CallNextService();
            }
        }

    }

    public void Deposit()
    {
        if (callBackHandler.Authenticated)
        {
            bool isEmpty = IsServicesQueueEmpty();

            // Get token First
            LegoService getTokenService = new LegoService();
            // TOKEN is queued first so its reply sets activeToken before DEPOSIT's URL and
            // checksum are built.
            getTokenService.name = TOKEN;
            servicesQueue.Add(getTokenService);

            // Deposit currency
            LegoService depositService = new LegoService();
            depositService.name = DEPOSIT;
            // The stud count is read when the entry is queued, not when it is sent.
            depositService.args.Add(User.instance.GetStuds().ToString());
            servicesQueue.Add(depositService);

            if (isEmpty)
            {
                CallNextService();
            }
        }
    }

    public void Withdraw(int amount)
    {
        if (callBackHandler.Authenticated)
        {
            bool isEmpty = IsServicesQueueEmpty();

            // Get token First
            LegoService getTokenService = new LegoService();
            getTokenService.name = TOKEN;
            servicesQueue.Add(getTokenService);

            // Withdraw currency
            LegoService withdrawService = new LegoService();
            withdrawService.name = WITHDRAW;
            withdrawService.args.Add(amount.ToString());
            servicesQueue.Add(withdrawService);

            if (isEmpty)
            {
                CallNextService();
            }
        }
    }

    public void GetState()
    {
        if (callBackHandler.Authenticated)
        {
            bool isEmpty = IsServicesQueueEmpty();

            LegoService getStateService = new LegoService();
            getStateService.name = GETSTATE;
            servicesQueue.Add(getStateService);

            if (isEmpty)
            {
                CallNextService();
            }
        }
    }
    public void SetState(string state)
    {
            bool isEmpty = IsServicesQueueEmpty();

            // SETSTATE is posted to its stored URL unchanged, with the state string as the body.
            LegoService setStateService = new LegoService();
            setStateService.name = SETSTATE;
            setStateService.args.Add(state);
            servicesQueue.Add(setStateService);

            if (isEmpty)
            {
                CallNextService();
            }
    }


    private void SaveScore(string gameID, int score)
    {
        if (callBackHandler.Authenticated)
        {
            bool isEmpty = IsServicesQueueEmpty();

            // Get token, validate for all other requests
            LegoService getTokenService = new LegoService();
            getTokenService.name = TOKEN;
            servicesQueue.Add(getTokenService);

            // Save highscore
            LegoService saveScoreService = new LegoService();
            saveScoreService.name = SETHIGHSCORE;
            // The two args become consecutive URL segments, gameID then score, and are
            // concatenated for the checksum.
            saveScoreService.args.Add(gameID);
            saveScoreService.args.Add(score.ToString());
            servicesQueue.Add(saveScoreService);

            if (isEmpty)
            {
                CallNextService();
            }
        }
    }

    // HTTP Responses
    private void OnGetRequestComplete(string response, string checksum)
    {
        if (servicesQueue.Count > 0)
        {
            LegoService service = servicesQueue[0];
            // The token is stored before the entry is popped, so the next entry sent by
            // CallNextService below already uses it.
            if (service.name == TOKEN)
            {
                activeToken = response;
            }

            // A timed-out head is still popped here; HandleResponseFromServer only skips acting on
            // its reply.
            HandleResponseFromServer(servicesQueue[0], response, checksum);

            servicesQueue.RemoveAt(0);

            CallNextService();
        }
    }

    private void OnPostRequestComplete(string response, string checksum)
    {
        if (servicesQueue.Count > 0)
        {
            // Same pop-and-continue as the GET handler, without capturing a token.
            HandleResponseFromServer(servicesQueue[0], response, checksum);

            servicesQueue.RemoveAt(0);

            CallNextService();
        }
    }

    private void OnGenericPostRequestComplete(string response, string checksum)
    {
        if (servicesQueue.Count > 0)
        {
            HandleResponseFromServer(servicesQueue[0], response, checksum);
            servicesQueue.RemoveAt(0);

            CallNextService();
        }
    }

    /// <summary>
    /// Sends the head entry, or does nothing on an empty queue. GET services use their stored URL.
    /// POST services get args and token appended to the URL, and send only the checksum as the
    /// body. SETSTATE keeps its stored URL and sends the state itself as the body.
    /// </summary>
    private void CallNextService()
    {
        LegoService service;
        string url = string.Empty;
        bool isPostRequest = false;
        if (servicesQueue.Count > 0)
        {
            service = servicesQueue[0];

            switch (service.name)
            {
                case BALANCE:
                    legoIDFacade.GetRequest(servicesURL[BALANCE], "application/json");
                    break;

                case TOKEN:
                    legoIDFacade.GetRequest(servicesURL[TOKEN], "application/json");
                    break;
                case GETSTATE:
                    legoIDFacade.GetRequest(servicesURL[GETSTATE], "application/json");
                    break;
                case DEPOSIT:
                    // FormatUrl cuts the stored URL at its first '{' and appends the args and
                    // activeToken.
                    url = FormatUrl(servicesURL[DEPOSIT], service.args, activeToken);
                    isPostRequest = true;
                    // Only DEPOSIT raises the overlay before its request is sent.
                    Messenger.Broadcast("ShowOverlay", MessengerMode.DONT_REQUIRE_LISTENER);
                    break;
                case WITHDRAW:
                    url = FormatUrl(servicesURL[WITHDRAW], service.args, activeToken);
                    isPostRequest = true;
                    break;
                case SETHIGHSCORE:
                    url = FormatUrl(servicesURL[SETHIGHSCORE], service.args, activeToken);
                    isPostRequest = true;
                    break;
                case SETSTATE:
                    url = servicesURL[SETSTATE];
                    isPostRequest = true;
                    break;
            }

            if (isPostRequest)
            {
                string postData = string.Empty;
                for (int i = 0; i < service.args.Count; i++)
                {
                    postData += service.args[i];
                }

                // Worked example: a DEPOSIT with args ["250"] and activeToken "T" checksums "250T"
                // with primaryKey; SaveScore("g1", 500) checksums "g1500T".
                string checksum = LegoAPI.instance.CalculateChecksum(postData + activeToken, LegoAPI.instance.primaryKey);

                legoIDFacade.GenericPostRequest(url, "multipart/form-data", Encoding.UTF8.GetBytes(service.name == SETSTATE ? postData : checksum));
            }

            // Started by name so StopCoroutine("ServiceTimeout") in the reply and failure handlers
            // can cancel it; it runs for GET and POST entries alike.
            StartCoroutine("ServiceTimeout");
        }
    }

    private IEnumerator ServiceTimeout()
    {
        yield return new WaitForSeconds(m_timeout);
        HandleTimedOutRequest();
    }

    /// <summary>
    /// OnRequestFailed runs before the flag is set, so the failure branch for the head entry still
    /// runs there. The entry stays at the head until its late reply, which is skipped, removes it.
    /// </summary>
    private void HandleTimedOutRequest()
    {
        LegoService service = servicesQueue[0];
        OnRequestFailed("Request TimeOut");
        service.hasTimedOut = true;
    }

    private void HandleResponseFromServer(LegoService service, string response, string checksum)
    {
        // Cancels the pending timeout whether or not the entry has already timed out.
        StopCoroutine("ServiceTimeout");

        if (!service.hasTimedOut)
        {

            // A reply whose checksum fails validation is ignored here, yet the caller still pops
            // the entry and moves on.
            if (LegoAPI.instance.ValidateChecksum(response, checksum))
            {
                switch (service.name)
                {
                    case BALANCE:
                        break;
                    case TOKEN:
                        break;
                    case GETSTATE:
                        break;
                    case DEPOSIT:
                        // Only a successful DEPOSIT has effects: it reports the current stud
                        // count, signals a good transfer and logs an analytics event.
                        int studs = User.instance.GetStuds();
                        Messenger<int>.Broadcast("StudsDeposited", studs);
                        // Raize a reliable flag where deposit is complete without errors
                        Messenger<bool>.Broadcast("TransferResultReceived", true, MessengerMode.DONT_REQUIRE_LISTENER);

                        // Record Stud transfer result
                        Dictionary<string, string> studTransferResult = new Dictionary<string, string>();
                        studTransferResult ["category"] = "Stud_Transfer";
                        studTransferResult ["action"] = "Deposit succeded";
                        studTransferResult ["label"] = studs.ToString();
                        AnalyticsManager.instance.LogEvent(studTransferResult);
                        break;
                    case WITHDRAW:
                        break;
                    case SETHIGHSCORE:
                        break;
                    case SETSTATE:
                        break;
                }
            }
        }


    }

    private string FormatUrl(string url, List<string> args, string token)
    {
        // Worked example: "base/{amount}/{token}" with args ["250"] and token "T" gives
        // "base/250/T". A URL with no '{' is kept whole, and a null token appends nothing.
        string[] baseUrl = url.Split(new char[] { '{' });
        string newUrl = baseUrl[0];

        for (int i = 0; i < args.Count; i++)
        {
            newUrl += args[i];
            newUrl += FSLASH;

        }

        newUrl += token;
        return newUrl;
    }


    private bool IsServicesQueueEmpty()
    {
        return servicesQueue.Count == 0;
    }


    private string GetLocale()
    {
        // Languages not listed, such as Portuguese, fall back to en-us, the same as English.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
                return "zh-cn";
            case SystemLanguage.Finnish:
                return "fi-fi";
            case SystemLanguage.Norwegian:
                return "nb-no";
            case SystemLanguage.Danish:
                return "da-dk";
            case SystemLanguage.Dutch:
                return "nl-nl";
            case SystemLanguage.French:
                return "fr-fr";
            case SystemLanguage.Italian:
                return "it-it";
            case SystemLanguage.Japanese:
                return "ja-jp";
            case SystemLanguage.Korean:
                return "ko-kr";
            case SystemLanguage.Polish:
                return "pl-pl";
            case SystemLanguage.Russian:
                return "ru-ru";
            case SystemLanguage.Swedish:
                return "sv-se";
            case SystemLanguage.Czech:
                return "cs-cz";
            case SystemLanguage.German:
                return "de-de";
            case SystemLanguage.Spanish:
                return "es-es";
            case SystemLanguage.English:
                return "en-us";
            case SystemLanguage.Hungarian:
                return "hu-hu";
            default:
                return "en-us";
        }
    }


    /// <summary>
    /// Only TOKEN and DEPOSIT failures act. Each reports a failed transfer and drops every request
    /// behind it. The failed request is then dropped and the next one sent, unless it timed out.
    /// </summary>
    private void OnRequestFailed(string errorMsg)
    {
        // Stops the timeout first, so a failure reported here does not later also fire
        // HandleTimedOutRequest.
        StopCoroutine("ServiceTimeout");

        if (servicesQueue.Count > 0)
        {
            LegoService service = servicesQueue[0];

            if (!service.hasTimedOut)
            {
                switch (service.name)
                {
                    case BALANCE:
                        break;
                    case TOKEN:
                        Messenger<bool>.Broadcast("TransferResultReceived", false);
                        Messenger.Broadcast("DepositComplete", MessengerMode.DONT_REQUIRE_LISTENER);
                        // RemoveRange keeps index 0, so [TOKEN, DEPOSIT, BALANCE] becomes [TOKEN],
                        // and the removal below then empties the queue.
                        servicesQueue.RemoveRange(1, servicesQueue.Count - 1);
                        break;
                    case GETSTATE:
                        break;
                    case DEPOSIT:
                        Messenger.Broadcast("DepositComplete", MessengerMode.DONT_REQUIRE_LISTENER);
                        // Raize a reliable flag where something went wrong...
                        Messenger<bool>.Broadcast("TransferResultReceived", false);

                        // Record Stud transfer result
                        Dictionary<string, string> depositResult = new Dictionary<string, string>();
                        depositResult ["category"] = "Stud_Transfer";
                        depositResult ["action"] = "Deposit failed";
                        depositResult ["label"] = User.instance.GetStuds().ToString();
                        AnalyticsManager.instance.LogEvent(depositResult);

                        // Cancell all other services. Something went terrible wrong...
                        servicesQueue.RemoveRange(1, servicesQueue.Count - 1);
                        break;
                    case WITHDRAW:
                        break;
                    case SETHIGHSCORE:
                        break;
                    case SETSTATE:
                        break;
                }
            }

            // A request that timed out stays at the head, so its late reply is not taken for the
            // next request's.
            if (errorMsg != "Request TimeOut")
            {
                servicesQueue.RemoveAt(0);
                CallNextService();
            }
        }
    }

    void Update()
    {
        // Only a non-empty queue is saved, and each save overwrites services.txt.
        if (Input.GetKeyDown(KeyCode.Escape) && servicesQueue.Count > 0)
        {
            FileInfo servicesFileInfo = new FileInfo(Path.Combine(Application.persistentDataPath, "services.txt"));
            StreamWriter sw = servicesFileInfo.CreateText();

            // Store the services that couldn't make it, for later requests
            for (int i = 0; i < servicesQueue.Count; i++)
            {
                LegoService service = servicesQueue[i];

                // Each entry is written as userId, name and args joined by ';' and ended by '/',
                // so user u1 depositing 250 stores "u1;currency-deposit;250/".
                string servicesString = User.instance.userId + ";" + service.name;
                for (int j = 0; j < service.args.Count; j++)
                {
                    servicesString += ";" + service.args[j];
                }
                servicesString += "/";
                sw.Write(servicesString);
            }
            sw.Close();
        }
    }

    void VerifyPendingServices()
    {
        // Runs on the AuthenticationComplete event and compares each saved entry's first field
        // with User.instance.userId.
        string path = Path.Combine(Application.persistentDataPath, "services.txt");
        LegoService lostService;
        string file = string.Empty;

        if (File.Exists(path))
        {
            FileInfo servicesFileInfo = new FileInfo(path);
            StreamReader sr = new StreamReader(path);
            string servicesString = sr.ReadToEnd();
            sr.Close();

            string[] servicesArray = servicesString.Split(new char[] { '/' });

            for (int i = 0; i < servicesArray.Length; i++)
            {
                string[] serviceReq = servicesArray[i].Split(new char[] { ';' });
                // Entries for the current user are appended to the queue with args taken from the
                // third field on; other users' entries are kept for the rewrite below.
                if (serviceReq[0] == User.instance.userId)
                {
                    lostService = new LegoService();
                    lostService.name = serviceReq[1];
                    for (int j = 2; j < serviceReq.Length; j++)
                    {
                        lostService.args.Add(serviceReq[j]);
                    }
                    servicesQueue.Add(lostService);
                }
                else
                {
                    file += servicesArray[i] + "/";
                }
            }

            // The file is recreated holding only other users' entries, so requeued requests are
            // not loaded a second time.
            servicesFileInfo.Delete();
            StreamWriter writer = servicesFileInfo.CreateText();
            writer.Write(file);
            writer.Close();

            // Sends the current head entry; with an empty queue this does nothing.
            CallNextService();
        }
    }
}
