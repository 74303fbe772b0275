/*
 * Runs the online account code against a local test server that records each request line and
 * keeps balances, states and high scores per player. A host-map setting sends the game's service
 * host to that server. Scene builds the persistent account object, whose services fetch an
 * endpoint document and then a config before setting ready, caching the config and its date in two
 * files. Account calls go through one queue in which each currency or score change follows a token
 * request. Wait steps frames with short sleeps so the server's replies can arrive.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// The online account against the server stand-in, started here on 127.0.0.1; the game's service
/// hosts are mapped to it.
/// </summary>
public class OnlineTests : GameTest
{
	/// <summary>
	/// The request line for the endpoint document in the default language; counting it tells how
	/// often the cache was bypassed.
	/// </summary>
	private const string DOCUMENT = "GET /en-us/go/165/android";
	private readonly GameServer m_server = new GameServer();
	private LegoIDServices m_services;

	public OnlineTests()
	{
		// Set in the constructor so the mapping is in place before any scene loads; the base class
		// clears it on dispose.
		Setting("WWW_HOST_MAP", "toyservices.example=" + m_server.url);
	}

	public override void Dispose()
	{
		// The server stops before the base dispose deletes the data folder and checks for logged
		// exceptions.
		m_server.Dispose();
		base.Dispose();
	}

	/// <summary>A scene with the persistent LegoID object first, then what build adds.</summary>
	private void Scene(Action build = null)
	{
		LoadScene("City", () =>
		{
			GameObject legoID = new GameObject("LegoID");
			legoID.AddComponent<LEGOIDCallbackHandler>();
			legoID.AddComponent<LegoIDManager>();
			m_services = legoID.AddComponent<LegoIDServices>();
			build?.Invoke();
		});
	}

	/// <summary>Runs frames at about the game's pace until done, for at most 10 s.</summary>
	private static void Wait(Func<bool> done)
	{
		// 500 steps of 20 ms is about 10 s, and the final assert fails the test if done never
		// became true.
		for (int i = 0; i < 500 && !done(); i++)
		{
			Host.Frame();
			Thread.Sleep(20);
		}
		Assert.True(done());
	}

	private int Count(string request) { return m_server.requests.Count(r => r.StartsWith(request)); }

	private static GameObject Button(string name, Transform parent = null)
	{
		GameObject button = new GameObject(name);
		button.transform.parent = parent;
		button.AddComponent<Collider>();
		button.AddComponent<UISprite>();
		// Icon reads this child's sprite name to see which state the button shows.
		new GameObject("icon").AddComponent<UISprite>().transform.parent = button.transform;
		return button;
	}

	private static string Icon(string name) { return GameObject.Find(name).transform.Find("icon").GetComponent<UISprite>().spriteName; }

	/// <summary>The deposit button, the result popup and the login button whose overlay a deposit raises.</summary>
	private User DepositScene(int studs)
	{
		User user = null;
		Scene(() =>
		{
			user = new GameObject("User").AddComponent<User>();
			user.EarnStuds(studs);
			Button("Deposit").AddComponent<UITransferStudsToWeb>();
			GameObject popup = Button("TransferPopup");
			// The popup starts inactive, so GameObject.Find misses it until a result opens it.
			popup.SetActive(false);
			new GameObject("PopupOpener").AddComponent<UITransferPopupOpener>().PopupGO = popup;
			GameObject mask = new GameObject("CollisionMask");
			// The mask's collider starts off; a deposit turns it on while the transfer runs and
			// off again afterwards.
			mask.AddComponent<Collider>().enabled = false;
			Button("LoginLogout").AddComponent<UILoginLogout>().CollisionMask = mask;
		});
		// Login is called only once the endpoints are ready, and one more frame lets it take
		// effect.
		Wait(() => m_services.ready);
		LEGOIDFacade.Instance.LogIn();
		Host.Frame();
		return user;
	}

	[Fact]
	public void EndpointsAreFetchedForTheLanguageAndReadFromTheCacheWithinMaxAge()
	{
		Host.systemLanguage = SystemLanguage.French;
		Scene();
		Wait(() => m_services.ready && m_services.legoConfig != null);
		// The French language picks the fr-fr document, which leads to the config request in the
		// same language.
		Assert.Equal(new[] { "GET /fr-fr/go/165/android", "GET /r/account2/fr-fr/services/account/apiconfigservice.ashx" }, m_server.requests);
		Assert.True(File.Exists(Path.Combine(Host.persistentDataPath, "config.txt")));
		Assert.True(File.Exists(Path.Combine(Host.persistentDataPath, "configDate.txt")));
		Assert.Equal(m_server.url + "/legal/privacy?lang=fr-fr&app=city", LegoIDServices.PRIVACY_URL);
		Assert.Equal(m_server.url + "/r/account2/fr-fr/services/account/apiconfigservice.ashx?version=2", LEGOIDFacade.Instance.endpointConfig);
		Assert.Equal("fr-fr", Localization.language);

		// After a restart, the cached config within its max age makes the services ready at once,
		// with no second document request.
		Host.Restart();
		Scene();
		Assert.True(m_services.ready);
		Assert.Equal(1, Count("GET /fr-fr/go/165/android"));
	}

	[Fact]
	public void TheCacheIsStaleAtItsMaxAgeOrWithoutItsDate()
	{
		Scene();
		Wait(() => m_services.ready);
		string date = Path.Combine(Host.persistentDataPath, "configDate.txt");
		using (FileStream file = new FileStream(date, FileMode.Create))
			new XmlSerializer(typeof(ConfigData)).Serialize(file, new ConfigData { maxAge = 3600, dateTime = DateTime.Now.AddSeconds(-3600) });
		Host.Restart();
		Scene();
		Assert.False(m_services.ready);
		Wait(() => m_services.ready);
		Assert.Equal(2, Count(DOCUMENT));

		// Without the date file the cache is stale as well, giving a third fetch.
		File.Delete(date);
		Host.Restart();
		Scene();
		Wait(() => m_services.ready);
		Assert.Equal(3, Count(DOCUMENT));
	}

	[Fact]
	public void ACacheControlWithOtherDirectivesOrWithoutMaxAgeStillSetsUpTheEndpoints()
	{
		// Each start restarts the engine, loads the scene and waits for ready.
		Action start = () => { Host.Restart(); Scene(); Wait(() => m_services.ready); };
		m_server.cacheControl = "max-age=3600, private";
		start();
		start();
		// max-age is read even beside another directive: two starts, one fetch.
		Assert.Equal(1, Count(DOCUMENT));

		// The date file is removed so the first start below cannot reuse the earlier cache.
		File.Delete(Path.Combine(Host.persistentDataPath, "configDate.txt"));
		m_server.cacheControl = null;
		start();
		start();
		// With no header neither start reuses the cache: 1 + 2 = 3 fetches.
		Assert.Equal(3, Count(DOCUMENT));

		m_server.cacheControl = "no-cache";
		start();
		start();
		// no-cache also leaves nothing fresh: 3 + 2 = 5.
		Assert.Equal(5, Count(DOCUMENT));
	}

	[Fact]
	public void LoginButtonFetchesEndpointsThenLogsInAndOut()
	{
		// Holding the server keeps replies back so the pending state can be seen.
		m_server.Hold();
		Scene(() =>
		{
			GameObject mask = new GameObject("CollisionMask");
			mask.AddComponent<Collider>();
			Button("LoginLogout").AddComponent<UILoginLogout>().CollisionMask = mask;
		});
		Collider button = GameObject.Find("LoginLogout").collider;
		Assert.Equal("loginIcon", Icon("LoginLogout"));

		Click("LoginLogout");
		// While the request is pending, the button is disabled and greyed.
		Assert.False(button.enabled);
		Assert.Equal(Color.gray, button.GetComponent<UISprite>().color);
		Host.Frame();
		// This second click lands while the button is disabled and the replies are still held.
		Click("LoginLogout");
		m_server.Release();
		LEGOIDCallbackHandler handler = GameObject.Find("LegoID").GetComponent<LEGOIDCallbackHandler>();
		Wait(() => handler.Authenticated);
		Assert.Equal("logoutIcon", Icon("LoginLogout"));
		Host.Frame();
		// The button enables again one frame after the login finishes.
		Assert.True(button.enabled);

		Click("LoginLogout");
		Assert.False(handler.Authenticated);
		Assert.Equal("loginIcon", Icon("LoginLogout"));

		Host.internetReachability = NetworkReachability.NotReachable;
		Host.Frame();
		// Losing reachability disables the button on the next frame.
		Assert.False(button.enabled);
	}

	[Fact]
	public void ALoginButtonGoneBeforeTheEndpointsArriveOpensNoLogin()
	{
		m_server.Hold();
		Scene(() => Button("LoginLogout").AddComponent<UILoginLogout>());
		Click("LoginLogout");
		// The button is destroyed before the held endpoints arrive, and once ready no login
		// follows.
		UnityEngine.Object.Destroy(GameObject.Find("LoginLogout"));
		Host.Frame();
		m_server.Release();
		LegoIDServices services = GameObject.Find("LegoID").GetComponent<LegoIDServices>();
		Wait(() => services.ready);
		Assert.False(GameObject.Find("LegoID").GetComponent<LEGOIDCallbackHandler>().Authenticated);
	}

	[Fact]
	public void DepositMovesTheStudsToTheAccountAndShowsSuccess()
	{
		User user = DepositScene(120);
		Collider button = GameObject.Find("Deposit").collider;
		Assert.True(button.enabled);

		Click("Deposit");
		// The button disables as soon as the deposit starts.
		Assert.False(button.enabled);
		Wait(() => GameObject.Find("CollisionMask").collider.enabled);
		Wait(() => GameObject.Find("TransferPopup") != null);
		Assert.Equal("transfertSuccess", Icon("TransferPopup"));
		// All 120 studs move: the server balance and the local currency become 120, and the user's
		// studs 0.
		Assert.Equal(120, m_server.Balance("player"));
		Assert.Equal(0, user.GetStuds());
		Assert.Equal(120, LegoAPI.instance.Currency);
		Assert.False(GameObject.Find("CollisionMask").collider.enabled);

		// With no studs the button stayed off; earning 5 enables it again on the next frame.
		user.EarnStuds(5);
		Host.Frame();
		Assert.True(button.enabled);
	}

	[Fact]
	public void AFailedDepositOrTokenShowsFailureAndDropsTheQueue()
	{
		User user = DepositScene(120);
		// A different key makes replies fail the checksum, so the token answer is rejected.
		LegoAPI.instance.primaryKey = "another key";
		Click("Deposit");
		// The withdraw queued behind the failing deposit is dropped with it, so no withdraw
		// request reaches the server.
		m_services.Withdraw(10);
		Wait(() => GameObject.Find("TransferPopup") != null);
		Assert.Equal("transfertFail", Icon("TransferPopup"));
		Host.Frame();
		Assert.Equal(0, m_server.Balance("player"));
		Assert.Equal(120, user.GetStuds());
		Assert.True(GameObject.Find("Deposit").collider.enabled);
		// The sleep and frame give any late request time to be sent before the counts are read.
		Thread.Sleep(100);
		Host.Frame();
		Assert.Equal(1, Count("GET " + GameServer.SERVICES + "token.svc/get"));
		Assert.Equal(0, Count("POST " + GameServer.SERVICES + "currency.svc/withdraw"));

		GameObject.Find("PopupOpener").GetComponent<UITransferPopupOpener>().OnClosePopup();
		// With the server gone, the next deposit also fails and keeps the 120 studs.
		m_server.Dispose();
		Click("Deposit");
		Wait(() => GameObject.Find("TransferPopup") != null);
		Assert.Equal("transfertFail", Icon("TransferPopup"));
		Assert.Equal(120, user.GetStuds());
	}

	[Fact]
	public void RepliesAreSignedWithTheSharedKey()
	{
		LegoAPI api = LegoAPI.instance;
		// A signature validates only with the same body and the same key, and an empty body with
		// an empty signature fails.
		string signature = GameServer.Sign("{\"balance\":5}", api.primaryKey);
		Assert.True(api.ValidateChecksum("{\"balance\":5}", signature));
		Assert.False(api.ValidateChecksum("{\"balance\":6}", signature));
		Assert.False(api.ValidateChecksum("{\"balance\":5}", GameServer.Sign("{\"balance\":5}", "another key")));
		Assert.False(api.ValidateChecksum("", ""));
	}

	[Fact]
	public void AnUnansweredRequestIsSavedOnEscapeFailsAfterTenSecondsAndIsSentAfterTheNextSignIn()
	{
		User user = DepositScene(120);
		m_server.Hold();
		Click("Deposit");
		// Escape writes the pending queue to services.txt as entries of user id, call and
		// arguments, each ended by a slash.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		string saved = Path.Combine(Host.persistentDataPath, "services.txt");
		Assert.Equal(user.userId + ";token-get/" + user.userId + ";currency-deposit;120/", File.ReadAllText(saved));
		// Another user's entry is appended to check that it survives the sign-in below.
		File.AppendAllText(saved, "other;currency-withdraw;5/");

		// At 9.5 s the request has not timed out; 0.6 s more passes the 10 s limit and shows the
		// failure.
		Host.RunSeconds(9.5f);
		Assert.Null(GameObject.Find("TransferPopup"));
		Host.RunSeconds(0.6f);
		Assert.Equal("transfertFail", Icon("TransferPopup"));
		Assert.True(GameObject.Find("Deposit").collider.enabled);
		m_server.Release();
		// The queue check is private, so it is reached by reflection.
		MethodInfo queueEmpty = typeof(LegoIDServices).GetMethod("IsServicesQueueEmpty", BindingFlags.Instance | BindingFlags.NonPublic);
		Wait(() => (bool)queueEmpty.Invoke(m_services, null));
		// The timed-out deposit is never posted, even after release.
		Assert.Equal(0, Count("POST " + GameServer.SERVICES + "currency.svc/deposit"));

		// Signing in again sends this user's saved deposit and removes only this user's entries
		// from the file.
		LEGOIDFacade.Instance.LogIn();
		Wait(() => m_server.Balance("player") == 120);
		string left = File.ReadAllText(saved);
		Assert.DoesNotContain(user.userId, left);
		Assert.Contains("other;currency-withdraw;5/", left);
	}

	[Fact]
	public void AReplyAfterItsTimeoutIsSkippedBeforeTheNextRequestIsSent()
	{
		DepositScene(120);
		m_server.Hold();
		LegoAPI.instance.CurrencyBalance();
		m_services.Deposit();
		// 10.1 s passes the timeout of the held balance request, and the sleep and frame show that
		// the queued deposit has not yet sent its token request.
		Host.RunSeconds(10.1f);
		Thread.Sleep(200);
		Host.Frame();
		Assert.Equal(0, Count("GET " + GameServer.SERVICES + "token.svc/get"));
		m_server.Release();
		// After release the late balance reply is skipped and the deposit goes through.
		Wait(() => m_server.Balance("player") == 120);
	}

	[Fact]
	public void WithdrawBalanceStateAndHighScoreGoThroughTheQueue()
	{
		User user = DepositScene(100);
		m_services.Deposit();
		m_services.Withdraw(30);
		// 500 exceeds the 70 left after withdrawing 30, and the final balance of 70 shows it
		// changed nothing.
		m_services.Withdraw(500);
		LegoAPI.instance.CurrencyBalance();
		LegoAPI.instance.APIReady();
		user.SaveUserState();
		// SaveScore is private, so it is invoked by reflection with a game name and a score.
		typeof(LegoIDServices).GetMethod("SaveScore", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_services, new object[] { "Racer", 500 });
		Wait(() => m_server.HighScore("player", "Racer") == 500);

		// Each deposit, withdraw and score save follows a token request, while balance and state
		// calls are sent without one.
		string[] expected = { "GET token.svc/get", "POST currency.svc/deposit/100/", "GET token.svc/get", "POST currency.svc/withdraw/30/",
			"GET token.svc/get", "POST currency.svc/withdraw/500/", "GET currency.svc/balance", "GET state.svc/get", "POST state.svc/put", "GET token.svc/get", "POST highscore.svc/save/Racer/500/" };
		string[] sent = m_server.requests.Where(r => r.Contains(GameServer.SERVICES)).Select(r => r.Replace(GameServer.SERVICES, "")).ToArray();
		Assert.Equal(expected.Length, sent.Length);
		// Prefix matching allows each sent line to carry extra text after the expected part.
		for (int i = 0; i < expected.Length; i++) Assert.StartsWith(expected[i], sent[i]);
		Assert.Equal(70, m_server.Balance("player"));
		Assert.Equal(0, user.GetStuds());
		Assert.Equal(LegoAPI.instance.dataState, m_server.State("player"));
	}

	/// <summary>A start whose version check has a popup prefab with the three labels and one more.</summary>
	private GameObject VersionCheck(string version)
	{
		// The build id is set before the scene so the version control can compare it with the
		// server's minimum.
		Setting("clientAppVersionBuildId", version);
		Scene(() =>
		{
			GameObject prefab = new GameObject("Popup");
			foreach (string label in new[] { "Title", "Text", "ButtonText", "Other" })
				new GameObject(label).AddComponent<UILabel>().transform.parent = prefab.transform;
			new GameObject("VersionControl").AddComponent<VersionControl>().prefab = prefab;
		});
		Wait(() => m_services.ready);
		Host.Frame();
		// Null when no popup was created.
		return GameObject.Find("Popup(Clone)");
	}

	private static string Label(GameObject popup, string name) { return popup.transform.Find(name).GetComponent<UILabel>().text; }

	[Fact]
	public void AnOlderBuildIsAskedToUpdate()
	{
		m_server.minimumVersion = "1.3.0";
		GameObject popup = VersionCheck("1.2.9");
		Assert.Equal("WARNING", Label(popup, "Title"));
		Assert.Equal("A new version of the game is available. Please update.", Label(popup, "Text"));
		Assert.Equal("OK", Label(popup, "ButtonText"));
		// The three named labels are filled and the extra one is emptied.
		Assert.Equal("", Label(popup, "Other"));
	}

	[Fact]
	public void TheKillSwitchRetiresAnyBuildAndANewerOrEqualOneIsLeftAlone()
	{
		m_server.minimumVersion = "1.3.9";
		Assert.Null(VersionCheck("1.4.0"));
		Host.Restart();
		// A build equal to the minimum also passes.
		Assert.Null(VersionCheck("1.3.9"));

		// Deleting the date forces a refetch, so the server's new kill switch is read.
		File.Delete(Path.Combine(Host.persistentDataPath, "configDate.txt"));
		Host.Restart();
		m_server.killSwitch = 1;
		GameObject popup = VersionCheck("1.4.0");
		Assert.Equal("This version of the game is no longer supported.", Label(popup, "Text"));
	}

	[Fact]
	public void LegalPanelShowsTermsAndOpensThePagesOfTheDocument()
	{
		Host.systemLanguage = SystemLanguage.French;
		LegalController legal = null;
		Scene(() =>
		{
			GameObject ui = new GameObject("UI");
			GameObject blur = new GameObject("Blur");
			blur.transform.parent = ui.transform;
			blur.SetActive(false);
			GameObject panel = new GameObject("Legal");
			panel.transform.parent = ui.transform;
			foreach (string part in new[] { "TermsOfUse", "BtnsContainer", "VersionNumber" })
				new GameObject(part).transform.parent = panel.transform;
			legal = panel.AddComponent<LegalController>();
			panel.SetActive(false);
			new GameObject("InfoButton").AddComponent<LegalPopUpOpener>().LegalPopUpGO = panel;
			GameObject text = new GameObject("LegalText");
			text.AddComponent<GUIText>().fontSize = 10;
			text.AddComponent<LocalizeLegal>().string_id = "PrivacyPolicy";
		});
		Assert.Equal("Politique de confidentialité", GameObject.Find("LegalText").GetComponent<GUIText>().text);
		// The localized text replaced the label's text, and the font size went from 10 to 32.
		Assert.Equal(32, GameObject.Find("LegalText").GetComponent<GUIText>().fontSize);
		Wait(() => m_services.ready);

		// Opening the panel hides the info button and shows the blur and the buttons, with the
		// terms hidden.
		Click("InfoButton");
		Assert.Null(GameObject.Find("InfoButton"));
		Assert.NotNull(GameObject.Find("Blur"));
		Assert.NotNull(GameObject.Find("BtnsContainer"));
		Assert.Null(GameObject.Find("TermsOfUse"));
		legal.OnClickTOU();
		Assert.NotNull(GameObject.Find("TermsOfUse"));
		Assert.Null(GameObject.Find("BtnsContainer"));
		legal.OnClickBack();
		Assert.Null(GameObject.Find("TermsOfUse"));

		legal.OnClickPrivacy();
		// A second page request while a web view is open leaves the first page showing.
		legal.OnClickCookie();
		Assert.Equal(m_server.url + "/legal/privacy?lang=fr-fr&app=city", legal.GetComponent<UniWebView>().currentUrl);
		legal.OnClickHome();
		// The web view goes away one frame after Home, with the panel and blur closed and the info
		// button back.
		Host.Frame();
		Assert.Null(legal.GetComponent<UniWebView>());
		Assert.NotNull(GameObject.Find("InfoButton"));
		Assert.Null(GameObject.Find("Blur"));
		Assert.Null(GameObject.Find("Legal"));

		Click("InfoButton");
		legal.OnClickCookie();
		// Once reopened, the cookie button opens its own page.
		Assert.Equal(m_server.url + "/legal/cookie?lang=fr-fr&app=city", legal.GetComponent<UniWebView>().currentUrl);
	}

	[Fact]
	public void SignInTestScreenDrivesTheSdk()
	{
		LoadScene("TestLegoID", () =>
		{
			GameObject screen = new GameObject("LEGOIDTest");
			screen.AddComponent<ScreenDebug>();
			screen.AddComponent<LEGOIDTest>();
		});
		LEGOIDCallbackHandler handler = GameObject.Find("LEGOIDTest").GetComponent<LEGOIDCallbackHandler>();
		ScreenDebug debugger = handler.GetComponent<ScreenDebug>();
		// Each press clicks the screen's named button and runs one frame.
		Action<string> press = label => { Host.PressButton(label); Host.Frame(); };

		press("Show Log In");
		Assert.True(handler.Authenticated);
		press("Call endpoint");
		// The endpoint call answers asynchronously, so the test waits for the log line.
		Wait(() => debugger.lines.Any(l => l.EndsWith("currency.svc/balance answered {\"balance\":0}")));
		press("Authenticate");
		Assert.Contains("LEGOID: current user player", debugger.lines);
		press("Log out");
		Assert.False(handler.Authenticated);
		press("Show Sign Up");
		Assert.True(handler.Authenticated);
		press("Apply config change");
		Assert.Equal("https://account2.toyservices.example/r/account2/en-us/services/account/apiconfigservice.ashx?version=2",
			LEGOIDFacade.Instance.endpointConfig);
		press("Clear Log");
		Assert.Empty(debugger.lines);
	}
}
