// Stand-in for the UniWebView plug-in: a web view that holds the page it was asked to load and shows nothing.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	/// <summary>Asked when the user closes the view; the view closes when a handler answers true.</summary>
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public string url;
	public bool autoShowWhenLoadComplete;

	private bool m_showSpinner;

	/// <summary>The page loaded, or being loaded; null once stopped.</summary>
	public string currentUrl { get; private set; }

	public void SetShowSpinnerWhenLoading(bool show) { m_showSpinner = show; }

	public void Load() { currentUrl = url; }

	public void Stop() { currentUrl = null; }
}
