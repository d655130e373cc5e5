/*
 * Bridges a Unity game to native Android code through JNI, forwarding calls for analytics, ads,
 * sharing, in-app purchases, achievements, leaderboards, cloud saves, notifications and friend
 * requests to the current activity or a tracker object. That shared state lives in static fields
 * filled by inicializar or initInapps. Until then, the guarded methods do nothing and the
 * unguarded ones cannot run. Public instance methods that take one string are entry points for
 * native results: they decode the data, update static state and raise the static events. Cloud
 * save data is a string dictionary, appState, encoded as name:value pairs joined by '|', merged on
 * load and re-encoded on save or conflict.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;


public class mobileIntegration : MonoBehaviour {

	/// <summary>
	/// Raised by fetchNewImageCallback with the requested location and the decoded texture; it
	/// stays null while nothing subscribes, which the raiser checks.
	/// </summary>
	public static event System.Action<string, Texture2D> newImageFetched;
	/// <summary>
	/// Raised after cloud data arrives, with the raw state string and whether decodeAppState
	/// accepted it.
	/// </summary>
	public static event System.Action<string, bool> loadCloudSaveGames;
	
	/// <summary>
	/// The "__Internal" library name binds to a function linked into the player binary itself
	/// rather than to a separate library.
	/// </summary>
	[DllImport("__Internal", EntryPoint = "openShareUiC")]
	private static extern void openShareUiC(string text, string url);
	
	//Social
	public static string LEADERBOARD_ID		= "YOUR_LEADERBOARD_ID";
	public static string MARKET_URL	    = "https://play.google.com/store/apps/details?id=com.melrotia.strikersoccerbrasil";
	
	//Analytics
	public const string PREFS_NAME	    = "StrikerSoccer2";
	/// <summary>
	/// Passed together with PREFS_NAME to the native tracker constructor in inicializar.
	/// </summary>
	public const string ANALYTICS_KEY	= "UA-XXXXXX-X";
	
	//Ads Settings
	public const string BANNERS_KEY		= "YOUR_BANNERS_KEY";
	
	//Dispositivos
	public static string PLATFORM		= "generic";
	/// <summary>
	/// Sent as the id_producto query parameter by GetCrossPromotion.
	/// </summary>
	public static string PRODUCT_ID		= "37";
	
	//Cross promotion
	public static string CROSS_PROMOTION_URL	= "http://www.promo-banners.example/banner_server.php";
	
	/// <summary>
	/// Created once in inicializar; every analytics helper is skipped while it is null.
	/// </summary>
	public static AndroidJavaObject androidTracker;
	/// <summary>
	/// Set by inicializar or initInapps. Ad, share, notification and version methods check it for
	/// null; the purchase, games, cloud and request methods call it directly and so need it set
	/// first.
	/// </summary>
	public static AndroidJavaObject currentActivity;
	public static bool initialized = false;
	public static bool banners_initialized = false;
	
	/// <summary>
	/// Realtime stamp of the last showAd, the origin autoHideAd measures from.
	/// </summary>
	public static float ad_time = 0.0f;
	/// <summary>
	/// Cleared by showAd and set by autoHideAd so that one shown banner is hidden at most once.
	/// </summary>
	public static bool bannerHidden = false;
	
	public static bool isLite = false;
	
	/// <summary>
	/// Result of GetCrossPromotion: empty means there is no banner to show, whether fetching
	/// failed, the banner was already shown, or no fetch has run yet.
	/// </summary>
	public static string id_banner = string.Empty;
	public static string titulo = string.Empty;
	public static string descripcion = string.Empty;
	
	void Awake ()
	{
		// Keeps this object alive across scene loads so the instance callback methods keep a
		// receiver.
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// One-time setup: attach the thread to the Java VM, read the activity from UnityPlayer, build
	/// the tracker from it and the prefs and analytics keys, then initialize the game. The flag is
	/// set last, so an exception leaves it false and a later call tries again.
	/// </summary>
	public static void inicializar(string url, bool lite)
	{
		if(!initialized)
		{
			isLite = lite;
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
			androidTracker = new AndroidJavaObject("com.melrotia.androidtracker.Alerts", currentActivity, PREFS_NAME, ANALYTICS_KEY);
			initGame();
			initialized = true;
		}
	}
	
	public static void initGame()
	{
		// Needs androidTracker already built, which is why inicializar calls this only after
		// constructing it.
		androidTracker.Call("initialize", string.Empty, string.Empty, string.Empty, string.Empty, MARKET_URL, "Changelog v.", string.Empty);
	}
	
	/// <summary>
	/// Yields 0 when no activity has been obtained yet.
	/// </summary>
	public static int getVersionCode()
	{
		if(currentActivity != null)
		{
			return currentActivity.Call<int>("getVersionCode");
		}
		return 0;
	}
	
	public static void shareIntent(string title, string body, string share_label)
	{
		if(currentActivity != null)
		{
			currentActivity.Call("shareIntent", title, body, share_label);
		}
	}
	
	public static void shareImageIntent(string title, string body, string path, string share_label)
	{
		if(currentActivity != null)
		{
			currentActivity.Call("shareImageIntent", title, body, path, share_label);
		}
	}
	
	//analytics
	public static void trackPageView(string page)
	{
		if(androidTracker != null)
		{
			androidTracker.Call("trackPageView", page);
		}
	}

	public static void trackUIEvent(string action, string label, long valor)
	{
		trackEvent("ui_action",action,label,valor);
	}

	public static void trackCoinsSpendEvent(string label, long valor)
	{
		trackEvent("coins","coin_spend",label,valor);
	}
	
	public static void trackCoinsRewardEvent(string label, long valor)
	{
		trackEvent("coins","coin_reward",label,valor);
	}

	public static void trackKeysSpendEvent(string label, long valor)
	{
		trackEvent("balls","ball_spend",label,valor);
	}
	
	public static void trackKeysRewardEvent(string label, long valor)
	{
		trackEvent("balls","ball_reward",label,valor);
	}
	
	public static void trackInAppPurchaseEvent(string label, long valor)
	{
		trackEvent("coins","inapp_purchase",label,valor);
	}
	
	public static void trackMatchPlayedEvent(string label, long valor)
	{
		trackEvent("game","type",label,valor);
	}
	
	/// <summary>
	/// The reported value is 1 for a win, 0 for a draw, -1 for a loss from the first side's view:
	/// 3-1 gives 1, 2-2 gives 0, 0-1 gives -1; the label is the difficulty.
	/// </summary>
	public static void trackGameResultEvent(string difficulty, int goals_1, int goals_2)
	{
		int result = 1;
		if(goals_1 > goals_2)
		{
			result = 1;
		}
		else if(goals_1 == goals_2)
		{
			result = 0;
		}
		else
		{
			result = -1;
		}
		trackEvent("game","difficulty",difficulty,result);
	}
	
	public static void trackGameCareerLevelEvent(string level, int success)
	{
		trackEvent("career","level_success",level,success);
	}
	
	/// <summary>
	/// Every track helper funnels here; events sent before inicializar are dropped silently.
	/// </summary>
	public static void trackEvent(string category, string action, string label, long valor)
	{
		if(androidTracker != null)
		{
			androidTracker.Call("trackEvent", category, action, label, valor);
		}
	}
	
	public static void trackStop()
	{
		if(androidTracker != null)
		{
			androidTracker.Call("trackStop");
		}
	}
	
	//Advertisers
	public static void setupBanner(string banner_key, string position)
	{
		if(currentActivity != null)
		{
			currentActivity.Call("setupAds", banner_key, position);
		}
	}
	
	public static void setupInterstitial(string interstitial_key)
	{
		if(currentActivity != null)
		{
			currentActivity.Call("createInterstitial", interstitial_key);
		}
	}
	
	/// <summary>
	/// Returns true unconditionally.
	/// </summary>
	public static bool getAdsEnabled()
	{
		return true;
	}
	
	/* Ads */
	
	public static void showAd()
	{
		// The time and the hidden flag are reset before the native show, so autoHideAd counts from
		// this moment.
		if(currentActivity != null)
		{
			ad_time = Time.realtimeSinceStartup;
			bannerHidden = false;
			currentActivity.Call("showAd");
		}
	}
	
	public static void showInterstitial()
	{
		if(currentActivity != null)
		{
			// The bool returned by the native call is discarded.
			currentActivity.Call<bool>("showInterstitial");
		}
	}
	
	public static void showOfferWall()
	{

	}

	/// <summary>
	/// Meant to be polled. With showAd at t=10 and time_hide 5, a call at t=14 does nothing and a
	/// call at t=15.1 (diff 5.1) hides once; later calls skip until showAd runs again.
	/// </summary>
	public static void autoHideAd(float time_hide)
	{
		if(currentActivity != null)
		{
			float diff = Time.realtimeSinceStartup - ad_time;
			if(diff > time_hide && !bannerHidden)
			{
				bannerHidden = true;
				hideAd();
			} 
		}
	}

	public static void hideAd()
	{
		if(currentActivity != null)
		{
			currentActivity.Call("hideAd");
		}
	}
	
	public static void disableAds()
	{
		if(currentActivity != null)
		{
			currentActivity.Call("disableAds");
		}
	}
	
	/// <summary>
	/// Only logs the event.
	/// </summary>
	public void interstitialDidHid()
	{
		Debug.Log("interstitialDidHid");
	}
	
	/// <summary>
	/// These metrics are filled by DisplayMetricsAndroid and hold their defaults of zero until it
	/// runs.
	/// </summary>
	public static float Density { get; protected set; }
	public static int DensityDPI { get; protected set; }
	public static int HeightPixels { get; protected set; }
	public static int WidthPixels { get; protected set; }
	public static float ScaledDensity { get; protected set; }
	public static float XDPI { get; protected set; }
	public static float YDPI { get; protected set; }
	
	/// <summary>
	/// Physical size in inches is pixels over dots per inch, e.g. 1080 / 540 = 2. Before metrics
	/// are read, this is 0f/0f, which gives NaN. The setters ignore their value.
	/// </summary>
	public static float RealSizeX { get {return WidthPixels / XDPI;} protected set { }}
	public static float RealSizeY { get {return HeightPixels / YDPI;} protected set { }}
	
	/// <summary>
	/// Does nothing off Android. Walks activity, window manager and default display, lets
	/// getMetrics fill a new DisplayMetrics, then copies its fields. Each using releases its Java
	/// reference in reverse order.
	/// </summary>
	public static void DisplayMetricsAndroid()
	{
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		
		using (AndroidJavaClass p = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var metricsClass = new AndroidJavaClass("android.util.DisplayMetrics"))
			{
				using (AndroidJavaObject met = new AndroidJavaObject("android.util.DisplayMetrics"))
				{
					using (AndroidJavaObject obj_Activity = p.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						using (AndroidJavaObject windowManager = obj_Activity.Call<AndroidJavaObject>("getWindowManager"))
						{
							using (AndroidJavaObject obj_Display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay"))
							{
								obj_Display.Call("getMetrics", met);
								
								Density = met.Get<float>("density");
								DensityDPI = met.Get<int>("densityDpi");
								HeightPixels = met.Get<int>("heightPixels");
								WidthPixels = met.Get<int>("widthPixels");
								ScaledDensity = met.Get<float>("scaledDensity");
								XDPI = met.Get<float>("xdpi");
								YDPI = met.Get<float>("ydpi");
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Lower-cased enum name, e.g. RuntimePlatform.Android gives "android".
	/// </summary>
	public static string GetCrossPromotionPlatform()
	{
		return Application.platform.ToString().ToLower();
	}
	
	/// <summary>
	/// Requests a banner impression and accepts it only when decoding succeeds and "codigo" is "1".
	/// Each banner id is kept only the first time: the first fetch marks CrossPromoShown plus the
	/// id in PlayerPrefs, and later fetches clear id_banner. Any exception clears id_banner,
	/// including a failed cast of a non-object reply or a missing key. titulo and descripcion are
	/// not cleared.
	/// </summary>
	public static void GetCrossPromotion()
	{
		try
		{
			string response = HTTPRequest.getResponse(CROSS_PROMOTION_URL + "?id_producto=" + PRODUCT_ID + "&accion=impresion&platform=" + GetCrossPromotionPlatform());
			bool success = false;
			Dictionary<string, object> json_result = (Dictionary<string, object>) JsonParser.JsonDecode(response, ref success);
			if(success && json_result["codigo"].ToString() == "1")
			{		
				id_banner = json_result["id_banner"].ToString();
				titulo = json_result["titulo"].ToString();
				descripcion = json_result["descripcion"].ToString();
				
				int cpShown = PlayerPrefs.GetInt("CrossPromoShown"+id_banner, 0);
				if(cpShown == 0)
				{
					PlayerPrefs.SetInt("CrossPromoShown"+id_banner, 1);
					PlayerPrefs.Save();
				}
				else
				{
					id_banner = string.Empty;
				}
			}
		}
		catch (System.Exception)
		{
			id_banner = string.Empty;
		}
	}
	
	/* InApps */
	
	//Iniciar recurso
	public static string initInapps(string ent, string permanent, string[] iphoneIds)
	{
		// Obtains the activity lazily, so purchases can start without inicializar; the native
		// call's string result is returned unchanged.
		if(currentActivity == null) 
		{
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		}
		return currentActivity.Call<string>("setProductsIAB",ent, permanent);
	}

	/// <summary>
	/// Like the other purchase calls below, this goes straight to currentActivity with no null
	/// check.
	/// </summary>
	public static void startPurchaseInApp(string name)
	{
		currentActivity.Call("purchaseIAB",name);
	}

	public static int getResponseState()
	{
		return currentActivity.Call<int>("getResponseStateIAB");
	}

	public static string getSKU()
	{
		return currentActivity.Call<string>("getSKU");
	}

	public static void restorePurchases()
	{
		currentActivity.Call("restorePurchasesIAB", string.Empty);
	}

	public static void unityMessageRead()
	{
		currentActivity.Call("unityMessageReadIAB");
	}
	
	/* Logros */

	//Enviar Logro
	public static void setLogroMobile(string code)
	{
		// Translates the game's achievement code through Logros.achievements_android before
		// sending.
		sendAchievementGame(Logros.achievements_android[code]);
	}
	
	public static void addLogroMobile(string code, int val)
	{
		sendIncrementalAchievementGame(Logros.achievements_android[code], val);
	}
	
	//Enviar puntuación 
	public static void setRecordMobile(int valor, string board)
	{
		sendScoreGame(valor, board);
	}
	
	/* LeaderBoards & Achievements */
	public static bool isLoggedGames()
	{
		return currentActivity.Call<bool>("isSignedIn");
	}
	
	public static void signInGames()
	{
		currentActivity.Call("signInGames");
	}

	public static void signOutGames()
	{
		currentActivity.Call("signOutGames");
	}

	public static void showLeaderboardsGames(string lid)
	{
		currentActivity.Call("showLeaderboardsGames", lid);
	}

	public static void showAchievementsGames()
	{
		currentActivity.Call("showAchievementsGames");
	}
	
	/// <summary>
	/// Sends the larger of the new score and any stored pending score: with 500 pending and 300
	/// scored, 500 is used. When not signed in, it is only stored for later. The pending value is
	/// never cleared here, so later sends are at least that high.
	/// </summary>
	public static void sendScoreGame(int score, string lid)
	{
		int newScore = Mathf.Max(score, PlayerPrefs.GetInt("pendingBestScore", 0));
		
		if(!isLoggedGames())// Si no esta logeado
		{
			PlayerPrefs.SetInt("pendingBestScore", newScore);
			PlayerPrefs.Save();
		}
		else // Si esta logeado
		{
			currentActivity.Call("sendScoreGame", lid, newScore);
		}	
	}
	
	public static void sendAchievementGame(string name)
	{
		currentActivity.Call("sendAchievementGame", name);
	}
	
	//achievements
	public static void sendIncrementalAchievementGame(string name, int val)
	{
		currentActivity.Call("sendIncrementalAchievementGame", name, val);
	}
	
	public static string getShowNameGame()
	{
		return currentActivity.Call<string>("getShowNameGame");
	}
	
	public static string getPlayerId()
	{
		return currentActivity.Call<string>("getPlayerId");
	}

	public static string getAvatarUrlGame(bool highres)
	{
		return currentActivity.Call<string>("getAvatarUrlGame", highres);
	}

	public static void requestPlayerAvatarUrlGame(bool highres, string id)
	{
		currentActivity.Call("requestPlayerAvatarUrlGame", highres, id);
	}

	/// <summary>
	/// Hands the reported URL to fetchNewImageGame so the native side starts loading that image.
	/// </summary>
	public void requestPlayerAvatarUrlGameCallback(string url)
	{
		fetchNewImageGame(url);
	}

	/// <summary>
	/// Starts from the cached reply (default "[]") and replaces and re-caches it only when the
	/// native reply is neither empty nor "[]". An empty reply therefore returns the last good data.
	/// The two methods below follow the same pattern with their own keys.
	/// </summary>
	public static string getLeaderboardsDataTopGame()
	{
		string result = PlayerPrefs.GetString("getLeaderboardsDataTopGame", "[]");
		string gmsSpecific = currentActivity.Call<string>("getLeaderboardsDataTopGame");
		if(gmsSpecific != "[]" && gmsSpecific != string.Empty)
		{
			result = gmsSpecific;
            PlayerPrefs.SetString("getLeaderboardsDataTopGame", result);
			PlayerPrefs.Save();
		}
		return result;
	}
	
	public static string getLeaderboardsDataCenteredGame()
	{
		string result = PlayerPrefs.GetString("getLeaderboardsDataCenteredGame", "[]");
		string gmsSpecific = currentActivity.Call<string>("getLeaderboardsDataCenteredGame");
		if(gmsSpecific != "[]" && gmsSpecific != string.Empty)
		{
			result = gmsSpecific;
            PlayerPrefs.SetString("getLeaderboardsDataCenteredGame", result);
			PlayerPrefs.Save();
		}
		return result;
	}

	public static string getLeaderboardMetaDataFriendsGame()
	{
		string result = PlayerPrefs.GetString("getLeaderboardMetaDataFriendsGame", "[]");
		string gmsSpecific = currentActivity.Call<string>("getLeaderboardMetaDataFriendsGame");
		if(gmsSpecific != "[]" && gmsSpecific != string.Empty)
		{
			result = gmsSpecific;
            PlayerPrefs.SetString("getLeaderboardMetaDataFriendsGame", result);
			PlayerPrefs.Save();
		}
		return result;
	}

	public static void fetchNewImageGame(string location)
	{
		currentActivity.Call("fetchNewImageGame", location);
	}

	public static bool isLoadedImageGame(string location)
	{
		return currentActivity.Call<bool>("isLoadedImageGame", location);
	}

	/// <summary>
	/// LoadImage replaces the 128x128 placeholder's size and contents with the decoded PNG or JPG
	/// bytes.
	/// </summary>
	public static Texture2D getLoadedImageGame(string location)
	{
		Texture2D texture = new Texture2D(128, 128);
		byte[] img_bytes = currentActivity.Call<byte[]>("getLoadedImageGame", location);
		texture.LoadImage(img_bytes);
		return texture;
	}
	
	/// <summary>
	/// Reads the finished image for the location and passes it to any subscribers of
	/// newImageFetched.
	/// </summary>
	public void fetchNewImageCallback(string location)
	{
		Texture2D texture = getLoadedImageGame(location);
		if(newImageFetched != null)
		{
			newImageFetched (location, texture);
		}
	}

	public static int getDefaultKeyGames()
	{
		return currentActivity.Call<int>("getDefaultKeyGames");
	}

	public static void setDefaultKeyGames(int key)
	{
		currentActivity.Call("setDefaultKeyGames", key);
	}

	/// <summary>
	/// The overloads without a key use the slot the native side reports as default.
	/// </summary>
	public static void saveCloudDataGames()
	{
		saveCloudDataGames(getDefaultKeyGames());
	}

	public static void saveCloudDataGames(int key)
	{
		// Saves the whole current appState, encoded, under the given key.
		string app_state = encodeAppState(key);
		currentActivity.Call("saveCloudDataGames", key, app_state);
	}
	
	public static void loadCloudDataGames()
	{
		loadCloudDataGames(getDefaultKeyGames());
	}
	
	public static void loadCloudDataGames(int key)
	{
		currentActivity.Call("loadCloudDataGames", key);
	}
	
	public static void resolveConflictCloudDataGames(string my_app_state)
	{
		resolveConflictCloudDataGames(getDefaultKeyGames(),my_app_state);
	}
	
	public static void resolveConflictCloudDataGames(int key, string my_app_state)
	{
		currentActivity.Call("resolveConflictCloudDataGames", key, my_app_state);
	}

	public static string appStateSeparator = "|";
	public static string appStateVarSeparator = ":";
	// The app state: named values that the game reads and writes, sent as name:value pairs
	// joined by appStateSeparator.
	public static Dictionary<string, string> appState = new Dictionary<string, string>();
	
	/// <summary>
	/// Merges the received state into appState before notifying, so listeners see updated values.
	/// </summary>
	public void loadCallbackCloudSaveGames(string dataString)
	{
		bool decoded = decodeAppState(dataString);
		if(loadCloudSaveGames != null)
		{
			loadCloudSaveGames(dataString, decoded);
		}
	}

	/// <summary>
	/// The message is "key)state", e.g. "2)coins:10|lvl:3" gives key 2 and state "coins:10|lvl:3".
	/// </summary>
	public void loadCallbackCloudSaveGamesSelector(string dataString)
	{
		string[] keyStateParts = dataString.Split(")"[0]);
		int key = int.Parse(keyStateParts[0]);
		dataString = keyStateParts[1];
		bool decoded = decodeAppState(dataString);
		if(loadCloudSaveGames != null)
		{
			loadCloudSaveGames(dataString, decoded);
		}
	}
	
	/// <summary>
	/// The message is "local#server" and must contain a '#'; part 0 is local and part 1 is server.
	/// </summary>
	public void resolveConflictCloudSaveGames(string dataString)
	{
		string[] twoParts = dataString.Split("#"[0]);
		resolveConflictTwoParts(getDefaultKeyGames(), twoParts[1], twoParts[0]);
	}

	/// <summary>
	/// Combines both formats: "key)local#server".
	/// </summary>
	public void resolveConflictCloudSaveGamesSelector(string dataString)
	{
		string[] keyStateParts = dataString.Split(")"[0]);
		int key = int.Parse(keyStateParts[0]);
		dataString = keyStateParts[1];
		string[] twoParts = dataString.Split("#"[0]);
		resolveConflictTwoParts(key, twoParts[1], twoParts[0]);
	}

	/// <summary>
	/// Local is decoded first and server second, so for a name in both the server value wins while
	/// names only in local stay. For example, local "coins:10|lvl:3" with server "coins:7" leaves
	/// coins:7 and lvl:3. The merged appState, including any earlier entries, is then sent back to
	/// resolve the conflict.
	/// </summary>
	private void resolveConflictTwoParts(int key, string serverString, string localString)
	{
		decodeAppState(localString);
		decodeAppState(serverString);
		resolveConflictCloudDataGames(key, encodeAppState(key));
	}

	/// <summary>
	/// Joins pairs in dictionary enumeration order; an empty appState gives an empty string.
	/// {coins:10, lvl:3} gives "coins:10|lvl:3". Names must not contain ':' and neither part may
	/// contain '|' for a round trip.
	/// </summary>
	private static string encodeAppState(int key)
	{
		string encoded = string.Empty;
		foreach(KeyValuePair<string, string> pair in appState)
		{
			if(encoded != string.Empty)
			{
				encoded += appStateSeparator;
			}
			encoded += pair.Key + appStateVarSeparator + pair.Value;
		}
		return encoded;
	}
	
	/// <summary>
	/// Merges the pairs into appState, a later value for a name winning; a string with a pair that
	/// has no name separator changes nothing and returns false.
	/// </summary>
	public static bool decodeAppState(string appstate)
	{
		// Pairs are staged here so that a bad pair late in the string discards the earlier good
		// ones too.
		Dictionary<string, string> decoded = new Dictionary<string, string>();
		// An empty string decodes to nothing and still returns true.
		if(appstate != string.Empty)
		{
			foreach(string pair in appstate.Split(appStateSeparator[0]))
			{
				// Splits at the first ':', so values may contain ':'; "a:b:c" gives name "a" and
				// value "b:c". A trailing '|' yields an empty pair with no ':' and fails.
				int sep = pair.IndexOf(appStateVarSeparator[0]);
				if(sep < 0)
				{
					return false;
				}
				decoded[pair.Substring(0, sep)] = pair.Substring(sep + 1);
			}
		}
		foreach(KeyValuePair<string, string> pair in decoded)
		{
			appState[pair.Key] = pair.Value;
		}
		return true;
	}
	
	// Cree una notificacion local
	public static void createNotification(string title, string text, int milisFromNow, string id)
	{
		if(currentActivity != null)
		{
			currentActivity.Call("createNotification", title, text, milisFromNow, id);
		}
	}
	
	public static bool hasInternet()
	{
		bool ret = false;
		// True only for Wi-Fi reachability; a carrier data connection returns false.
		if( iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaWiFiNetwork)
		{
			ret = true;
		}
		
		return ret;
	}
	
	/* FRIENDS REQUESTS */
	
	public class FrientRequest {
		public string sender_id;
		public string sender_name;
		public string sender_image;
		public string id;
		public string payload;
		public bool consumed;
		public long expires;
		public string type;
		
		/// <summary>
		/// Expects a "sender" object with id and name and an optional image, which becomes empty
		/// when absent, plus id, payload, a boolean consumed, expires in any form long.Parse
		/// accepts, and type. A missing key or a wrong type throws.
		/// </summary>
		public static FrientRequest parseFriendRequest(Dictionary<string, object> element)
		{
			FrientRequest result = new FrientRequest();
			result.sender_id = ((Dictionary<string, object>)element["sender"])["id"].ToString();
			result.sender_name = ((Dictionary<string, object>)element["sender"])["name"].ToString();
			if(((Dictionary<string, object>)element["sender"]).ContainsKey("image"))
			{
				result.sender_image = ((Dictionary<string, object>)element["sender"])["image"].ToString();
			}
			else
			{
				result.sender_image = string.Empty;
			}
			result.id = element["id"].ToString();
			result.payload = element["payload"].ToString();
			result.consumed = (bool)element["consumed"];
			result.expires = long.Parse(element["expires"].ToString());
			result.type = element["type"].ToString();
			return result;
		}
	}
	
	/// <summary>
	/// Null until the first successful requestsUpdate, then replaced on each one.
	/// </summary>
	public static Dictionary<string, FrientRequest> friends_requests;

	/// <summary>
	/// Both flags are only ever set to true in the code shown here.
	/// </summary>
	public static bool friends_requests_available = false;
	public static bool new_friends_requests_accepted = false;
	
	public static void showRequestListGames()
	{
		currentActivity.Call("showRequestList");
	}
	
	public static void sendRequestGames(string sendType, string payload, string description)
	{
		currentActivity.Call("sendRequest", sendType, payload, description);
	}
	
	public static void getInitRequestsGame()
	{
		currentActivity.Call("getRequests");
	}
	
	public static void loadRequestsGame()
	{
		currentActivity.Call("loadRequests");
	}
	
	public static void acceptRequestsGames(string idRequests)
	{
		currentActivity.Call("acceptRequests", idRequests);
	}
	
	public static void dismissRequestsGames(string idRequests)
	{
		currentActivity.Call("dismissRequests", idRequests);
	}

	public void acceptRequestsResult(string result)
	{
		string[] resultados = result.Split("#"[0]);
	}
	
	public void dismissRequestsResult(string result)
	{
		string[] resultados = result.Split("#"[0]);
	}
	
	/// <summary>
	/// On a successful decode, the top level must be an array. Unconsumed requests are kept by id,
	/// and the first one wins for duplicate ids. A decode failure leaves the previous map and flags
	/// untouched.
	/// </summary>
	public void requestsUpdate(string jsonString)
	{
		Debug.Log(jsonString);
		bool success = false;
		object o = JsonParser.JsonDecode(jsonString, ref success);
		if(success)
		{
			friends_requests = new Dictionary<string, FrientRequest>();
			ArrayList al = (ArrayList)o;
			foreach(object ob in al)
			{
				FrientRequest request = FrientRequest.parseFriendRequest((Dictionary<string, object>)ob);
				if(!friends_requests.ContainsKey(request.id) &&
					!request.consumed)
				{
					friends_requests.Add(request.id, request);
				}
			}

			//controla sellos agregados por regalo
			bool felicitado = false;
			foreach(string s in friends_requests.Keys)
			{
				FrientRequest request = friends_requests[s];
				// getPlayerId crosses into native code for each request checked. A "sellar" gift
				// from anyone but this player sets the accepted flag.
				if(request.type == "gift" && request.sender_id != getPlayerId() && request.payload == "sellar")
				{
					felicitado = true;
				}
			}
			if(felicitado)
			{
				new_friends_requests_accepted = true;
			}

			if(friends_requests.Count > 0)
			{
				friends_requests_available = true;
			}
		}
	}
	
	public static string loadFriends()
	{
		return currentActivity.Call<string>("getThreeRandomFriends");
	}
	
	
}
