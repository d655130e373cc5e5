/*
 * Tests the mobileIntegration bridge against AndroidJavaObject. Its answers table presets what
 * Java returns, and its calls list records each Java call, which Calls reads back as "method args"
 * strings. Most tests first run Start, which creates the object the callbacks are sent to,
 * initialises the bridge and empties the record; callbacks are then simulated with SendMessage on
 * that object. Several tests first check that calls made before Start send nothing, and some set
 * static state such as PlayerPrefs, Application.platform and the cross-promotion address.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class MobileTests : SceneTest
{
	GameObject mobile;

	/// <summary>The object that Java's callbacks reach, and the game's start call.</summary>
	void Start()
	{
		mobile = new GameObject("Mobile");
		mobile.AddComponent<mobileIntegration>();
		// A frame runs first so the component gets Awake and Start; the record is then cleared so
		// each test sees only its own calls.
		Frames(1);
		mobileIntegration.inicializar(string.Empty, false);
		AndroidJavaObject.calls.Clear();
	}

	[Fact]
	public void Inicializar_CreatesTheTrackerAndStartsTheGameOnce()
	{
		// getVersionCode stays 0 before inicializar even with an answer set; after inicializar,
		// the answer 42 comes through.
		AndroidJavaObject.answers["getVersionCode"] = 42;
		Assert.Equal(0, mobileIntegration.getVersionCode());
		// Only the first inicializar initialises anything: the second adds no calls and does not
		// clear the isLite set by the first.
		mobileIntegration.inicializar(string.Empty, true);
		mobileIntegration.inicializar(string.Empty, false);

		Assert.True(mobileIntegration.isLite);
		Assert.Equal(new[] { "<init> currentActivity StrikerSoccer2 UA-XXXXXX-X", "initialize     " + mobileIntegration.MARKET_URL + " Changelog v. " }, Calls());
		// Every recorded call goes to the same Java class.
		Assert.All(AndroidJavaObject.calls, c => Assert.Equal("com.melrotia.androidtracker.Alerts", c.className));
		Assert.Equal(42, mobileIntegration.getVersionCode());
	}

	[Fact]
	public void ShareAndNotification_GoToTheActivityOnceItExists()
	{
		// Before Start nothing is sent.
		mobileIntegration.shareIntent("t", "b", "l");
		Assert.Empty(Calls());
		Start();
		mobileIntegration.shareIntent("t", "b", "l");
		mobileIntegration.shareImageIntent("t", "b", "/p.png", "l");
		mobileIntegration.createNotification("t", "x", 5000, "n1");
		Assert.Equal(new[] { "shareIntent t b l", "shareImageIntent t b /p.png l",
			"createNotification t x 5000 n1" }, Calls());
	}

	[Fact]
	public void Tracking_SendsPagesEventsResultsAndStop()
	{
		mobileIntegration.trackEvent("a", "b", "c", 1);
		Assert.Empty(Calls());
		Start();
		mobileIntegration.trackPageView("menu");
		mobileIntegration.trackUIEvent("tap", "play", 1);
		mobileIntegration.trackCoinsSpendEvent("shop", 2);
		mobileIntegration.trackCoinsRewardEvent("win", 3);
		// Key events go out in the balls category.
		mobileIntegration.trackKeysSpendEvent("shop", 4);
		mobileIntegration.trackKeysRewardEvent("win", 5);
		mobileIntegration.trackInAppPurchaseEvent("pack", 6);
		mobileIntegration.trackMatchPlayedEvent("cup", 7);
		mobileIntegration.trackGameCareerLevelEvent("3", 1);
		// A result is sent as the sign of the first number minus the second: 3-1 gives 1, 2-2
		// gives 0 and 0-1 gives -1.
		mobileIntegration.trackGameResultEvent("hard", 3, 1);
		mobileIntegration.trackGameResultEvent("hard", 2, 2);
		mobileIntegration.trackGameResultEvent("hard", 0, 1);
		mobileIntegration.trackStop();

		Assert.All(AndroidJavaObject.calls, c => Assert.Equal("com.melrotia.androidtracker.Alerts", c.className));
		Assert.Equal(new[] { "trackPageView menu", "trackEvent ui_action tap play 1",
			"trackEvent coins coin_spend shop 2", "trackEvent coins coin_reward win 3",
			"trackEvent balls ball_spend shop 4", "trackEvent balls ball_reward win 5",
			"trackEvent coins inapp_purchase pack 6", "trackEvent game type cup 7",
			"trackEvent career level_success 3 1", "trackEvent game difficulty hard 1",
			"trackEvent game difficulty hard 0", "trackEvent game difficulty hard -1",
			"trackStop" }, Calls());
	}

	[Fact]
	public void Ads_ShowThenAutoHideOnceUntilShownAgain()
	{
		Start();
		mobileIntegration.setupBanner("key", "bottom");
		mobileIntegration.setupInterstitial("inter");
		// autoHideAd hides only once per showAd: five frames and two more calls still yield a
		// single hideAd, and a new showAd arms it again.
		mobileIntegration.showAd();
		mobileIntegration.autoHideAd(1);
		Frames(5);
		mobileIntegration.autoHideAd(1);
		mobileIntegration.autoHideAd(1);
		mobileIntegration.showInterstitial();
		mobileIntegration.disableAds();

		Assert.Equal(new[] { "setupAds key bottom", "createInterstitial inter", "showAd",
			"hideAd", "showInterstitial", "disableAds" }, Calls());
		mobileIntegration.showAd();
		Frames(5);
		mobileIntegration.autoHideAd(1);
		Assert.Equal("hideAd", Calls()[Calls().Count - 1]);

		// Debug.Log writes to Console.Out, so the test swaps in a StringWriter to catch the
		// callback's log line and restores the console before asserting.
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		mobile.SendMessage("interstitialDidHid", string.Empty);
		System.Console.SetOut(console);
		Assert.Contains("interstitialDidHid", log.ToString());
	}

	[Fact]
	public void DisplayMetrics_ReadOnAndroidOnly()
	{
		// Off Android nothing is asked. On Android the real size in inches is pixels over dpi:
		// 1080 / 400 = 2.7 and 1920 / 480 = 4.
		AndroidJavaObject.answers["widthPixels"] = 1080;
		AndroidJavaObject.answers["heightPixels"] = 1920;
		AndroidJavaObject.answers["xdpi"] = 400f;
		AndroidJavaObject.answers["ydpi"] = 480f;
		mobileIntegration.DisplayMetricsAndroid();
		Assert.Empty(Calls());

		Application.platform = RuntimePlatform.Android;
		mobileIntegration.DisplayMetricsAndroid();
		Assert.Equal(2.7f, mobileIntegration.RealSizeX);
		Assert.Equal(4f, mobileIntegration.RealSizeY);
		Assert.Equal("getMetrics android.util.DisplayMetrics", Calls()[Calls().Count - 1]);
	}

	[Fact]
	public void CrossPromotion_ShowsEachBannerOnceAndNothingForOtherProducts()
	{
		// Binding to port 0 lets the system pick a free port, which is then released and handed to
		// the banner server.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		PromoBannerServer server = new PromoBannerServer(port);
		// The server answers product 37 with an id, a title and a description.
		server.banners["37"] = new[] { "7", "Cup", "Every day" };
		mobileIntegration.CROSS_PROMOTION_URL = "http://127.0.0.1:" + port + "/banner_server.php";
		try
		{
			mobileIntegration.GetCrossPromotion();
			Assert.Equal(new[] { "7", "Cup", "Every day" }, new[] { mobileIntegration.id_banner, mobileIntegration.titulo, mobileIntegration.descripcion });
			// A banner is shown only once, so the second call leaves the id empty. After
			// PlayerPrefs is cleared, product 38 still gets nothing, and so does product 37 once
			// the server is down.
			mobileIntegration.GetCrossPromotion();
			Assert.Equal(string.Empty, mobileIntegration.id_banner);
			PlayerPrefs.DeleteAll();
			mobileIntegration.PRODUCT_ID = "38";
			mobileIntegration.GetCrossPromotion();
			Assert.Equal(string.Empty, mobileIntegration.id_banner);
			server.Stop();
			mobileIntegration.PRODUCT_ID = "37";
			mobileIntegration.GetCrossPromotion();
			Assert.Equal(string.Empty, mobileIntegration.id_banner);
		}
		finally
		{
			// Restores the static product id so other tests see 37 again.
			mobileIntegration.PRODUCT_ID = "37";
			server.Stop();
		}
	}

	[Fact]
	public void InApps_SetUpWithoutInicializarAndStayUnpaid()
	{
		// In-app calls work without inicializar. With no answer set, the response state is -1 and
		// the SKU is empty.
		AndroidJavaObject.answers["setProductsIAB"] = "ok";
		Assert.Equal("ok", mobileIntegration.initInapps("coins", "no_ads", new string[0]));
		mobileIntegration.startPurchaseInApp("coins");
		Assert.Equal(-1, mobileIntegration.getResponseState());
		Assert.Equal(string.Empty, mobileIntegration.getSKU());
		// restorePurchasesIAB goes out with an empty argument, which is why the recorded call ends
		// in a space.
		mobileIntegration.restorePurchases();
		mobileIntegration.unityMessageRead();

		AndroidJavaObject.answers["getResponseStateIAB"] = 0;
		AndroidJavaObject.answers["getSKU"] = "coins";
		Assert.Equal(0, mobileIntegration.getResponseState());
		Assert.Equal("coins", mobileIntegration.getSKU());
		Assert.Equal(new[] { "setProductsIAB coins no_ads", "purchaseIAB coins",
			"getResponseStateIAB", "getSKU", "restorePurchasesIAB ",
			"unityMessageReadIAB", "getResponseStateIAB", "getSKU" }, Calls());
	}

	[Fact]
	public void AchievementsAndScores_KeepThePendingBestUntilSignedIn()
	{
		Start();
		// Achievement names map through Logros.achievements_android, and an unmapped name throws
		// KeyNotFoundException.
		Logros.achievements_android["goal"] = "ach-1";
		mobileIntegration.setLogroMobile("goal");
		mobileIntegration.addLogroMobile("goal", 3);
		Assert.Throws<KeyNotFoundException>(() => mobileIntegration.setLogroMobile("none"));
		// While signed out, scores are not sent; the best, 1200, is kept in PlayerPrefs under
		// pendingBestScore, and a lower 900 does not replace it. Once signed in, sending 900 sends
		// the pending 1200 instead, and a new record goes straight out.
		mobileIntegration.setRecordMobile(1200, "board");
		mobileIntegration.sendScoreGame(900, "board");
		Assert.Equal(1200, PlayerPrefs.GetInt("pendingBestScore", 0));
		AndroidJavaObject.answers["isSignedIn"] = true;
		mobileIntegration.sendScoreGame(900, "board");
		mobileIntegration.setRecordMobile(1500, "board");

		Assert.Equal(new[] { "sendAchievementGame ach-1", "sendIncrementalAchievementGame ach-1 3",
			"sendScoreGame board 1200", "sendScoreGame board 1500" }, Calls().FindAll(c => c.Contains("Achievement") || c.Contains("Score")));
	}

	[Fact]
	public void PlayGames_SignInBoardsPlayerAndAvatar()
	{
		Start();
		AndroidJavaObject.answers["getShowNameGame"] = "Ana";
		AndroidJavaObject.answers["getPlayerId"] = "p1";
		AndroidJavaObject.answers["getAvatarUrlGame"] = "http://avatar";
		// With no answer set, isLoggedGames is false but still asks isSignedIn.
		Assert.False(mobileIntegration.isLoggedGames());
		mobileIntegration.signInGames();
		mobileIntegration.signOutGames();
		mobileIntegration.showLeaderboardsGames("board");
		mobileIntegration.showAchievementsGames();
		Assert.Equal("Ana", mobileIntegration.getShowNameGame());
		Assert.Equal("p1", mobileIntegration.getPlayerId());
		Assert.Equal("http://avatar", mobileIntegration.getAvatarUrlGame(true));
		mobileIntegration.requestPlayerAvatarUrlGame(true, "p1");
		// The avatar callback passes its URL on to fetchNewImageGame.
		mobile.SendMessage("requestPlayerAvatarUrlGameCallback", "http://avatar");

		Assert.Equal(new[] { "isSignedIn", "signInGames", "signOutGames",
			"showLeaderboardsGames board", "showAchievementsGames", "getShowNameGame",
			"getPlayerId", "getAvatarUrlGame True", "requestPlayerAvatarUrlGame True p1",
			"fetchNewImageGame http://avatar" }, Calls());
	}

	[Fact]
	public void Leaderboards_KeepTheLastDataWhenTheDeviceAnswersEmpty()
	{
		Start();
		// An empty list is returned as it is while nothing has been kept. Later, "[]" or an empty
		// string returns the last real data instead.
		AndroidJavaObject.answers["getLeaderboardsDataTopGame"] = "[]";
		Assert.Equal("[]", mobileIntegration.getLeaderboardsDataTopGame());
		AndroidJavaObject.answers["getLeaderboardsDataTopGame"] = "[1]";
		AndroidJavaObject.answers["getLeaderboardsDataCenteredGame"] = "[2]";
		AndroidJavaObject.answers["getLeaderboardMetaDataFriendsGame"] = "[3]";
		Assert.Equal("[1]", mobileIntegration.getLeaderboardsDataTopGame());
		Assert.Equal("[2]", mobileIntegration.getLeaderboardsDataCenteredGame());
		Assert.Equal("[3]", mobileIntegration.getLeaderboardMetaDataFriendsGame());
		AndroidJavaObject.answers["getLeaderboardsDataTopGame"] = "[]";
		AndroidJavaObject.answers["getLeaderboardsDataCenteredGame"] = string.Empty;
		Assert.Equal("[1]", mobileIntegration.getLeaderboardsDataTopGame());
		Assert.Equal("[2]", mobileIntegration.getLeaderboardsDataCenteredGame());
	}

	[Fact]
	public void Images_FetchedImageReachesTheGameWithItsSize()
	{
		Start();
		AndroidJavaObject.answers["isLoadedImageGame"] = true;
		AndroidJavaObject.answers["getLoadedImageGame"] = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 1, 0 };
		string fetched = null;
		// The handler receives the location and the loaded texture's size. It is removed
		// afterwards because the event is static and would otherwise reach other tests.
		System.Action<string, Texture2D> heard = (location, texture) => fetched = location + " " + texture.width + "x" + texture.height;
		mobileIntegration.newImageFetched += heard;
		mobileIntegration.fetchNewImageGame("a.png");
		Assert.True(mobileIntegration.isLoadedImageGame("a.png"));
		mobile.SendMessage("fetchNewImageCallback", "a.png");
		mobileIntegration.newImageFetched -= heard;

		Assert.Equal("a.png 64x256", fetched);
		Assert.Equal(new[] { "fetchNewImageGame a.png", "isLoadedImageGame a.png",
			"getLoadedImageGame a.png" }, Calls());
	}

	[Fact]
	public void CloudSave_SavesLoadsAndResolvesWithTheServerWinning()
	{
		Start();
		AndroidJavaObject.answers["getDefaultKeyGames"] = 2;
		List<string> loaded = new List<string>();
		System.Action<string, bool> heard = (data, decoded) => loaded.Add(data + " " + decoded);
		mobileIntegration.loadCloudSaveGames += heard;
		// The state is saved as key:value pairs joined by |, under the default key 2.
		mobileIntegration.appState["coins"] = "10";
		mobileIntegration.setDefaultKeyGames(2);
		mobileIntegration.saveCloudDataGames();
		mobileIntegration.loadCloudDataGames();
		// A load merges into appState and reports decoded as true; the selector form drops its
		// slot prefix up to the ). Unreadable data reports false and adds nothing.
		mobile.SendMessage("loadCallbackCloudSaveGames", "coins:20|lives:3");
		mobile.SendMessage("loadCallbackCloudSaveGamesSelector", "1)stars:5");
		mobile.SendMessage("loadCallbackCloudSaveGames", "broken");
		// A conflict arrives as local#server. Both parts merge into the state with the server part
		// applied last, so coins goes 1 then 9 and ends at 9, and level 2 is added. The selector
		// form takes its key from the prefix: key 4, with coins 8 and level 7.
		mobile.SendMessage("resolveConflictCloudSaveGames", "coins:1|level:2#coins:9");
		mobile.SendMessage("resolveConflictCloudSaveGamesSelector", "4)coins:8#level:7");
		mobileIntegration.loadCloudSaveGames -= heard;

		Assert.Equal(new[] { "coins:20|lives:3 True", "stars:5 True", "broken False" }, loaded);
		Assert.Equal(new[] { "setDefaultKeyGames 2", "getDefaultKeyGames", "saveCloudDataGames 2 coins:10",
			"getDefaultKeyGames", "loadCloudDataGames 2", "getDefaultKeyGames",
			"resolveConflictCloudDataGames 2 coins:9|lives:3|stars:5|level:2",
			"resolveConflictCloudDataGames 4 coins:8|lives:3|stars:5|level:7" }, Calls());
	}

	[Fact]
	public void HasInternet_OnlyOnWifi()
	{
		// Only WiFi counts; carrier data is reported as having no internet.
		iPhoneSettings.internetReachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
		Assert.True(mobileIntegration.hasInternet());
		iPhoneSettings.internetReachability = iPhoneNetworkReachability.ReachableViaCarrierDataNetwork;
		Assert.False(mobileIntegration.hasInternet());
	}

	/// <summary>
	/// Builds one request in the JSON shape that requestsUpdate reads: the sender id, the request
	/// id, the payload and the consumed flag.
	/// </summary>
	static string Request(string id, string sender, string payload, bool consumed)
	{
		return "{\"sender\":{\"id\":\"" + sender + "\",\"name\":\"N\"},\"id\":\"" + id + "\",\"payload\":\"" + payload + "\",\"consumed\":" + (consumed ? "true" : "false") + ",\"expires\":1,\"type\":\"gift\"}";
	}

	[Fact]
	public void FriendRequests_CallsAndUpdateKeepsFirstUnconsumedAndSeesGiftsFromOthers()
	{
		Start();
		AndroidJavaObject.answers["getPlayerId"] = "me";
		AndroidJavaObject.answers["getThreeRandomFriends"] = "[a,b,c]";
		mobileIntegration.showRequestListGames();
		mobileIntegration.sendRequestGames("gift", "sellar", "a stamp");
		mobileIntegration.getInitRequestsGame();
		mobileIntegration.loadRequestsGame();
		mobileIntegration.acceptRequestsGames("r1");
		mobileIntegration.dismissRequestsGames("r2");
		Assert.Equal("[a,b,c]", mobileIntegration.loadFriends());
		Assert.Equal(new[] { "showRequestList", "sendRequest gift sellar a stamp", "getRequests",
			"loadRequests", "acceptRequests r1", "dismissRequests r2",
			"getThreeRandomFriends" }, Calls());

		mobileIntegration.new_friends_requests_accepted = false;
		// Each update replaces the table. The first unconsumed request with a given id is kept, so
		// r1 keeps the payload sellar, and the consumed r2 is dropped. A sellar gift from the
		// player's own id does not set new_friends_requests_accepted, but r3 from another player
		// does.
		mobile.SendMessage("requestsUpdate", "[" + Request("r1", "me", "sellar", false) + "," + Request("r1", "f", "other", false) + "," + Request("r2", "f", "sellar", true) + "]");
		Assert.Equal(new[] { "r1" }, mobileIntegration.friends_requests.Keys);
		Assert.Equal("sellar", mobileIntegration.friends_requests["r1"].payload);
		Assert.True(mobileIntegration.friends_requests_available);
		Assert.False(mobileIntegration.new_friends_requests_accepted);
		mobile.SendMessage("requestsUpdate", "[" + Request("r3", "f", "sellar", false) + "]");
		Assert.Equal(new[] { "r3" }, mobileIntegration.friends_requests.Keys);
		Assert.True(mobileIntegration.new_friends_requests_accepted);
	}
}
