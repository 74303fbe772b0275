using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Legal pop-up. The terms of use are shown as a panel in place, and the privacy and cookie pages
/// open in a UniWebView added to this object, with at most one open at a time.
/// </summary>
public class LegalController
    : MonoBehaviour
{
    public GameObject content;
    public GameObject UISeparator;
    public GameObject btnsContainer;
    public GameObject touButton;
    public GameObject VersionLabel;
    private UniWebView webview;

    /// <summary>
    /// Resolved from the app binary itself ("__Internal"), so this exists only in player builds
    /// that link a native _loadURL.
    /// </summary>
    [DllImport ("__Internal", EntryPoint="_loadURL")]
    static extern void _loadURL(string url);

    /// <summary>
    /// Fills only the references left empty in the Inspector. Each FindChild lookup throws if the
    /// child is missing. Blur is looked up under the parent.
    /// </summary>
    private void SetRef ()
    {
        if (content == null)
        {
            content = gameObject.transform.FindChild ("TermsOfUse").gameObject;
        }
        if (UISeparator == null)
        {
            UISeparator = gameObject.transform.parent.FindChild ("Blur").gameObject;
        }
        if (btnsContainer == null)
        {
            btnsContainer = gameObject.transform.FindChild ("BtnsContainer").gameObject;
        }
        if (touButton == null)
        {
            // GameObject.Find only sees active objects, so InfoButton must be active the first
            // time this enables.
            touButton = GameObject.Find ("InfoButton");
        }
        if (VersionLabel == null)
        {
			VersionLabel = gameObject.transform.FindChild ("VersionNumber").gameObject;
        }
    }
    /// <summary>
    /// Initialise le composant.
    /// </summary>
    private void Init ()
    {
        // Returns to the button list: terms panel hidden, buttons and version shown.
        content.SetActive (false);
        btnsContainer.SetActive (true);
        VersionLabel.SetActive (true);
    }
    /// <summary>
    /// Raises the enable event.
    /// </summary>
    private void OnEnable ()
    {
        // SetRef must run first, since the separator and Init use the references it fills.
        SetRef ();
        UISeparator.SetActive (true);
        Init ();
    }
    /// <summary>
    /// Called when [close webview].
    /// </summary>
    /// <returns><c>true</c>, if close webview was oned, <c>false</c> otherwise.</returns>
    /// <param name="webview">Webview.</param>
    bool OnCloseWebview (UniWebView webview)
    {
        webview.OnWebViewShouldClose -= OnCloseWebview;
        webview = null;
        return true;
    }
    /// <summary>
    /// Uni the web view load.
    /// </summary>
    /// <param name="url">URL.</param>
    void UniWebViewLoad (String url)
    {
        // The view shows itself once loaded. The close handler is detached again on close, on
        // OnClickTOU and on OnClickHome.
        webview = gameObject.AddComponent<UniWebView> ();
        webview.autoShowWhenLoadComplete = true;
        webview.SetShowSpinnerWhenLoading (true);
        webview.url = url;
        webview.Load ();
        webview.OnWebViewShouldClose += OnCloseWebview;
    }
    /// <summary>
    /// Raises the disable event.
    /// </summary>
    private void OnDisable ()
    {
        UISeparator.SetActive (false);
    }
    /// <summary>
    /// Raises the click TOU event.
    /// </summary>
    public void OnClickTOU ()
    {
        // Any open page is stopped and removed so it does not cover the terms panel.
        if (webview != null)
        {
            webview.Stop ();
            webview.OnWebViewShouldClose -= OnCloseWebview;
            Destroy (webview);
            webview = null;
        }
        VersionLabel.SetActive (false);
        content.SetActive (true);
        btnsContainer.SetActive (false);
    }
    /// <summary>
    /// Raises the click Privacy event.
    /// </summary>
    public void OnClickPrivacy ()
    {
        // Does nothing when the address is unset, or while a page is already open.
        string url = LegoIDServices.PRIVACY_URL;
        if (String.IsNullOrEmpty (url))
        {
            return;
        }
        if (webview == null)
        {
            UniWebViewLoad (url);
        }
    }
    /// <summary>
    /// Raises the click Cookie event.
    /// </summary>
    public void OnClickCookie ()
    {
        string url = LegoIDServices.COOKIE_URL;
        if (String.IsNullOrEmpty (url))
        {
            return;
        }
        if (webview == null)
        {
            UniWebViewLoad (url);
        }
    }
    /// <summary>
    /// Raises the click back event.
    /// </summary>
    public void OnClickBack ()
    {
        Init ();
    }
    /// <summary>
    /// Raises the click home event.
    /// </summary>
    public void OnClickHome ()
    {
        // The web view is removed before this object deactivates, and the info button is shown
        // again.
        if (webview != null)
        {
            webview.Stop ();
            webview.OnWebViewShouldClose -= OnCloseWebview;
            Destroy (webview);
            webview = null;
        }
        touButton.SetActive (true);
        gameObject.SetActive (false);
    }

    public static void loadURL (string url)
    {
        // Returns early in the Windows and macOS editors, where the native function does not
        // exist.
        if ((Application.platform == RuntimePlatform.WindowsEditor) ||
            (Application.platform == RuntimePlatform.OSXEditor))
        {
            return; // do nothing in Editor
        }
        _loadURL (url);
    }

}
