/*
 * Drives a manual test screen for the LEGOIDFacade singleton through Unity's immediate-mode GUI.
 * Start reads the configurator and call URLs from PlayerPrefs, falling back to built-in defaults,
 * and copies the screen rectangle and experience from the required LEGOIDCallbackHandler into
 * editable fields. Each OnGUI pass draws buttons that call the facade (log in, sign up, log out,
 * current user, a GET on the chosen endpoint). It also draws apply buttons that push edited values
 * to PlayerPrefs, the facade or the callback handler. Update quits the app on Escape.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

    // keep this here temporarily to ensure that callback methods are setup correctly, otherwise you will get null exceptions
[RequireComponent(typeof(LEGOIDCallbackHandler))]
public class LEGOIDTest : MonoBehaviour
{

    /// <summary>
    /// Used only when PlayerPrefs holds no configurator URL; Start then also stores it, so later
    /// runs read it back from PlayerPrefs.
    /// </summary>
    private const string CONFIGURATOR_DEFAULT_PATH = "https://account2.toyservices.example/r/account2/en-us/services/account/apiconfigservice.ashx?version=2";
    /// <summary>
    /// Fallback for the call URL; unlike the configurator default, Start does not write it to
    /// PlayerPrefs.
    /// </summary>
    private const string ENDPOINT_CALL_DEFAULT_PATH = "http://www.toyservices.example/city/services/city/mycity/currency.svc/balance";

    /// <summary>
    /// PlayerPrefs key for the configurator URL, written by Start and by the "Apply config change"
    /// button.
    /// </summary>
    private const string ENDPOINT_CONFIG_PATH_KEY = "configEndpoint";
    /// <summary>
    /// PlayerPrefs key for the call URL, written only by the "Apply endpoint change" button.
    /// </summary>
    private const string ENDPOINT_CALL_KEY = "callEndpoint";

    public Texture2D background;

    private ScreenDebug debugger;
    private GUIStyle boxStyle;

    private LEGOIDFacade legoID;
    private LEGOIDCallbackHandler callbackHandler;

    /// <summary>
    /// Text-field buffers for the screen rectangle; they are parsed into the float fields only when
    /// "Apply Rect change" is pressed.
    /// </summary>
    private string xMinStr;
    private string yMinStr;
    private string widthStr;
    private string heightStr;
    private float xMinFloat;
    private float yMinFloat;
    private float widthFloat;
    private float heightFloat;

    private string localizationString;
    private string experience;
    /// <summary>
    /// URL requested by the "Call endpoint" button. It starts equal to ENDPOINT_CALL_DEFAULT_PATH
    /// and changes only through a stored value in Start or the apply button, not while typing.
    /// </summary>
    private string endpointTest = "http://www.toyservices.example/city/services/city/mycity/currency.svc/balance";

    private string endpointConfiguratorPath = string.Empty;
    /// <summary>
    /// Text being edited in the call endpoint field; it reaches endpointTest only through Start or
    /// the apply button.
    /// </summary>
    private string endpointCallPath = string.Empty;

    void Start()
    {
        legoID = LEGOIDFacade.Instance;

        endpointConfiguratorPath = PlayerPrefs.GetString(ENDPOINT_CONFIG_PATH_KEY);
        if (string.IsNullOrEmpty(endpointConfiguratorPath))
        {
            endpointConfiguratorPath = CONFIGURATOR_DEFAULT_PATH;
            PlayerPrefs.SetString(ENDPOINT_CONFIG_PATH_KEY, CONFIGURATOR_DEFAULT_PATH);
        }

        endpointCallPath = PlayerPrefs.GetString(ENDPOINT_CALL_KEY);
        if (string.IsNullOrEmpty(endpointCallPath))
        {
            endpointCallPath = ENDPOINT_CALL_DEFAULT_PATH;
        }
        else
        {
            endpointTest = endpointCallPath;
        }

        debugger = GetComponent<ScreenDebug>();
        boxStyle = new GUIStyle();
        boxStyle.normal.textColor = Color.white;

        callbackHandler = GetComponent<LEGOIDCallbackHandler>();
        // Appending string.Empty turns each handler value into its text form for the editable
        // fields.
        xMinStr = callbackHandler.xMin + string.Empty;
        yMinStr = callbackHandler.yMin + string.Empty;
        widthStr = callbackHandler.width + string.Empty;
        heightStr = callbackHandler.height + string.Empty;
        xMinFloat   = callbackHandler.xMin;
        yMinFloat   = callbackHandler.yMin;
        widthFloat  = callbackHandler.width;
        heightFloat = callbackHandler.height;
        experience  = callbackHandler.experience;

    }

    void Update()
    {
        // Close the app
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void OnGUI()
    {
        // Drawn first so every later control in this pass appears on top of the background.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);

        if (GUI.Button(new Rect(10, 35, 200, 50), "Show Log In"))
        {
            legoID.LogIn();
        }
        if (GUI.Button(new Rect(220, 35, 200, 50), "Call endpoint"))
        {
            legoID.GetRequest(endpointTest, "application/json");
        }
        if (GUI.Button(new Rect(430, 35, 200, 50), "Authenticate"))
        {
            legoID.GetCurrentUser();
        }

        if (GUI.Button(new Rect(10, 95, 200, 50), "Show Sign Up"))
        {
            legoID.SignUp();
        }
        if (GUI.Button(new Rect(220, 95, 200, 50), "Log out"))
        {
            legoID.LogOutUser();
        }
        if (GUI.Button(new Rect(430, 95, 200, 50), "Clear Log"))
        {
            debugger.ClearLog();
        }

        // Modify Endpoint configuration url
        GUI.Label(new Rect(10, 160, 200, 50), "Config Endpoint");
        // TextArea returns the edited text on each GUI pass, so assigning it back is what keeps
        // the typing; input is capped at 10000 characters.
        endpointConfiguratorPath = GUI.TextArea(new Rect(150, 160, 400, 25), endpointConfiguratorPath, 10000, boxStyle);

        GUI.Label(new Rect(10, 195, 200, 50), "Call Endpoint");
        endpointCallPath = GUI.TextArea(new Rect(150, 195, 400, 25), endpointCallPath, 10000, boxStyle);

        if (GUI.Button(new Rect(10, 225, 200, 50), "Apply config change"))
        {
            PlayerPrefs.SetString(ENDPOINT_CONFIG_PATH_KEY, endpointConfiguratorPath);
            legoID.ChangeEndpointConfig(endpointConfiguratorPath);
        }
        if (GUI.Button(new Rect(220, 225, 200, 50), "Apply endpoint change"))
        {
            PlayerPrefs.SetString(ENDPOINT_CALL_KEY, endpointCallPath);
            endpointTest = endpointCallPath;
        }

        GUI.Label(new Rect(10, 290, 200, 50), "Screen Rect:");
        xMinStr = GUI.TextField(new Rect(150, 290, 25, 25), xMinStr, 10, boxStyle) ;
        yMinStr = GUI.TextField(new Rect(225, 290, 25, 25), yMinStr, 10, boxStyle);
        widthStr = GUI.TextField(new Rect(300, 290, 25, 25), widthStr, 10, boxStyle);
        heightStr = GUI.TextField(new Rect(375, 290, 25, 25), heightStr, 10, boxStyle);

        GUI.Label (new Rect( 10, 350, 200, 50), "Experience:");
        experience = GUI.TextField(new Rect(150, 350, 70, 25), experience, 25, boxStyle);

        if (GUI.Button(new Rect(10, 390, 200, 50), "Apply Rect change"))
        {
            // On a failed parse TryParse sets the float to 0, so for input "abc" the handler's
            // xMin is left as it was and the field is rewritten to "0". The same holds for the
            // other three values.
            if (Single.TryParse(xMinStr, out xMinFloat))
            {
                callbackHandler.xMin = xMinFloat;
            }
            else
            {
                xMinStr = xMinFloat + string.Empty;
            }
            if (Single.TryParse(yMinStr, out yMinFloat))
            {
                callbackHandler.yMin = yMinFloat;
            }
            else
            {
                yMinStr = yMinFloat + string.Empty;
            }
            if (Single.TryParse(widthStr, out widthFloat))
            {
                callbackHandler.width = widthFloat;
            }
            else
            {
                widthStr = widthFloat + string.Empty;
            }
            if (Single.TryParse(heightStr, out heightFloat))
            {
                callbackHandler.height = heightFloat;
            }
            else
            {
                heightStr = heightFloat + string.Empty;
            }
            // Called once after all four values are handled, even when some of them failed to
            // parse.
            callbackHandler.SetScreenLocation();
        }
        if (GUI.Button(new Rect(430, 390, 200, 50), "Apply experience change"))
        {
            // The handler field is set first so SetExperienceAndEndpoint is called with the new
            // value already in place.
            callbackHandler.experience = experience;
            callbackHandler.SetExperienceAndEndpoint();
        }

        // Anchored to the bottom-right corner by subtracting the button's own size from the screen
        // size.
        if (GUI.Button(new Rect(Screen.width - 200, Screen.height -50, 200, 50), "Back to test menu"))
        {
            Application.LoadLevel("TestMain");
        }

        if (GUI.Button(new Rect(0, Screen.height - 50, 200, 50), "Close Windows"))
        {
        }
    }
}
