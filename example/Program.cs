/*
 * Drives the menu and mobile code frame by frame. Main wires a Menu object's BravinexGUI,
 * MenuScreen and BravinexGUIAnimation together, builds the scene and two animations, then steps
 * frames while setting Input by hand for a touch, clicks, typing and Escape. MobilePart switches
 * to Android, puts the device's replies in AndroidJavaObject.answers, drives mobileIntegration
 * against them and a local PromoBannerServer, and plays Java's callbacks as SendMessage. Input,
 * GUI and the Java call log are static, so each setting must be in place before the frame or call
 * that reads it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// The start: plays the engine's part (objects, frames, input) and the game's part (the menu
/// screen's scene data, as the Unity editor would hold it, and the game's mobile calls).
/// </summary>
public class Program
{
	/// <summary>
	/// Game time per frame, so Frames(n) advances n * 0.1 s.
	/// </summary>
	const float Step = 0.1f;

	/// <summary>
	/// Gives every string field an empty string and sets padding, white centred text and font size
	/// 20, so a caller changes only the fields that differ, as the title does with fontSize 40.
	/// </summary>
	static BravinexGUI.GUIObject Element(string name, BravinexGUI.GUIObjectType type, TextAnchor anchor, int offx, int offy, int width, int height, string text)
	{
		BravinexGUI.GUIObject o = new BravinexGUI.GUIObject();
		o.name = name;
		o.type = type;
		o.anchor = anchor;
		o.offx = offx;
		o.offy = offy;
		o.width = width;
		o.height = height;
		o.text = text;
		o.parent = string.Empty;
		o.scrollbox_parent = string.Empty;
		o.textfieldText = string.Empty;
		o.text_padding = new RectOffset(0, 0, 0, 0);
		o.text_color = Color.white;
		o.fontSize = 20;
		o.text_anchor = TextAnchor.MiddleCenter;
		return o;
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.RunFrame(Step);
		}
	}

	/// <summary>
	/// Positions count from the bottom-left, and GUI hit-tests at Screen.height minus y. Input sees
	/// a press or release only when mouseButtonHeld differs from the last frame, so a click takes
	/// two calls: held, then released. GUI.Button reports the click on the release frame.
	/// </summary>
	static void Mouse(float x, float y, bool held)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseButtonHeld = held;
		Frames(1);
	}

	/// <summary>
	/// Index of the first Java call not yet logged. PrintCalls moves it to the end of
	/// AndroidJavaObject.calls, so each call is logged once: with 5 logged and 3 new, the next
	/// PrintCalls logs indices 5 to 7.
	/// </summary>
	static int printedCalls = 0;

	static void PrintCalls()
	{
		for (; printedCalls < AndroidJavaObject.calls.Count; printedCalls++)
		{
			Debug.Log("  java " + AndroidJavaObject.calls[printedCalls]);
		}
	}

	public static void Main()
	{
		Screen.width = 1920;
		Screen.height = 1080;
		Texture2D frame = new Texture2D(100, 50);
		Texture2D crop = new Texture2D(100, 100);

		GameObject menu = new GameObject("Menu");
		BravinexGUI gui = menu.AddComponent<BravinexGUI>();
		MenuScreen screen = menu.AddComponent<MenuScreen>();
		BravinexGUIAnimation animations = menu.AddComponent<BravinexGUIAnimation>();
		// These references are set by hand. MenuScreen receives the GUI's callbacks, and the
		// default button must match an element's name, here the Play button that CustomStart
		// focuses.
		gui.gui_controller = screen;
		gui.default_button_selected = "Play";
		screen.gui = gui;
		screen.animations = animations;
		animations.gui = gui;

		BravinexGUI.GUIObject title = Element("Title", BravinexGUI.GUIObjectType.Label, TextAnchor.UpperCenter, 0, 20, 400, 60, "Bravinex");
		title.fontSize = 40;
		title.text_shadow = true;
		BravinexGUI.GUIObject list = Element("List", BravinexGUI.GUIObjectType.VerticalScrollBox, TextAnchor.LowerLeft, 20, 20, 300, 200, string.Empty);
		list.scrollbox_height = 400;
		list.isScrollable = true;
		BravinexGUI.GUIObject item = Element("Item", BravinexGUI.GUIObjectType.Button, TextAnchor.UpperLeft, 10, 10, 200, 40, "Item");
		item.scrollbox_parent = "List";
		BravinexGUI.GUIObject grid = Element("Grid", BravinexGUI.GUIObjectType.Button, TextAnchor.UpperLeft, 10, 60, 50, 40, "cell");
		grid.scrollbox_parent = "List";
		grid.isArray = true;
		grid.array_cols = 3;
		grid.array_offx = 60;
		grid.array_offy = 50;
		grid.array_data = new List<BravinexGUI.GUIObjectData>();
		for (int i = 0; i < 6; i++)
		{
			BravinexGUI.GUIObjectData cell = new BravinexGUI.GUIObjectData(true);
			cell.text = "Level " + (i + 1);
			grid.array_data.Add(cell);
		}
		BravinexGUI.GUIObject stars = Element("Stars", BravinexGUI.GUIObjectType.Array, TextAnchor.LowerRight, 20, 20, 30, 30, "*");
		stars.array_num = 3;
		stars.array_offx = -40;
		BravinexGUI.GUIObject framed = Element("Frame", BravinexGUI.GUIObjectType.FramedBox, TextAnchor.MiddleRight, 20, 0, 0, 0, "Framed");
		framed.tex = frame;
		framed.tex_pressed = frame;
		BravinexGUI.GUIObject cropped = Element("Crop", BravinexGUI.GUIObjectType.BoxCrop, TextAnchor.MiddleLeft, 20, 0, 0, 0, string.Empty);
		cropped.tex = crop;
		cropped.percentWidth = 0.5f;
		gui.scene_objects = new List<BravinexGUI.GUIObject> {
			title,
			Element("Play", BravinexGUI.GUIObjectType.Button, TextAnchor.MiddleCenter, 0, 0, 200, 60, "Play"),
			Element("Name", BravinexGUI.GUIObjectType.InputText, TextAnchor.UpperRight, 20, 20, 200, 40, string.Empty),
			stars, framed, cropped, list, item, grid };

		// Enter moves Title from offy -100 to 20, the offy Title was built with, over 0.5 s. Hide
		// names Enter as its parent and fades Frame from 1 to 0. Each object_name must match an
		// element's name.
		BravinexGUIAnimation.BravinexGUIMovement enter = new BravinexGUIAnimation.BravinexGUIMovement();
		enter.name = "Enter";
		enter.object_name = "Title";
		enter.type = BravinexGUIAnimation.AnimationType.Movement;
		enter.duration = 0.5f;
		enter.ease_type = iTween.EaseType.easeOutQuad;
		enter.movement_start_offy = -100;
		enter.movement_end_offy = 20;
		BravinexGUIAnimation.BravinexGUIMovement hide = new BravinexGUIAnimation.BravinexGUIMovement();
		hide.name = "Hide";
		hide.object_name = "Frame";
		hide.parent_animation = "Enter";
		hide.type = BravinexGUIAnimation.AnimationType.Fade;
		hide.duration = 0.3f;
		hide.fade_start_alpha = 1;
		hide.fade_end_alpha = 0;
		animations.animations = new List<BravinexGUIAnimation.BravinexGUIMovement> { enter, hide };

		GameObject wanderer = new GameObject("Wanderer");
		wanderer.AddComponent<RandomMove>();
		GameObject wheel = new GameObject("Wheel");
		wheel.AddComponent<Rotation>().speed = 90;
		Spider spider = new GameObject("Spider").AddComponent<Spider>();
		spider.cable = new GameObject("Cable").transform;

		Debug.Log("== first frame, as drawn at 1920x1080");
		Frames(1);
		// GUI.drawn holds only the latest frame's draw calls, because GUI.BeginFrame clears it, so
		// it is read right after this single frame.
		foreach (GUIDraw draw in GUI.drawn)
		{
			Debug.Log("  " + draw);
		}

		Debug.Log("== touch on Play, then lift");
		// (960, 540) is the centre of the 1920 x 1080 screen, where Play is anchored MiddleCenter
		// with no offset. Emptying touches on the next frame lifts the finger.
		Input.touches = new Touch[] { new Touch { position = new Vector2(960, 540) } };
		Frames(1);
		Input.touches = new Touch[0];
		Frames(1);
		Debug.Log("== mouse click on Item in the scroll box");
		// Mouse y 380 is 700 in GUI coordinates (1080 - 380). The hit test also adds the enclosing
		// scroll view's offset.
		Mouse(200, 380, true);
		Mouse(200, 380, false);
		Debug.Log("== mouse click on the grid's fifth cell");
		Mouse(230, 180, true);
		Mouse(230, 180, false);
		Debug.Log("== click in Name, then type");
		// The press at GUI y 80 gives the field keyboard focus, and only the focused field appends
		// Input.inputString. The string is cleared when a frame ends, so the two frames add "Ana"
		// once.
		Mouse(1600, 1000, true);
		Mouse(1600, 1000, false);
		Input.inputString = "Ana";
		Frames(2);
		Debug.Log("Name text: " + gui.FindElement("Name").text);
		Debug.Log("== Escape");
		// keysDown is cleared when the frame ends, so Escape is down for this frame only.
		Input.keysDown.Add(KeyCode.Escape);
		Frames(1);

		// Together with the twelve frames before, 18 frames, or 1.8 s, have now run since the
		// first.
		Frames(6);
		spider.setCableDist(0.5f);
		Debug.Log("Title at " + title.getRect() + ", Frame visible: " + framed.visible);
		Debug.Log("Wanderer at " + wanderer.transform.position + ", Wheel turned " + wheel.transform.eulerAngles + ", Cable scale " + spider.cable.localScale);

		MobilePart();
	}

	static void MobilePart()
	{
		Debug.Log("== mobile part, on Android");
		// The reachability set here replaces the value taken at start from this machine's network
		// interfaces.
		Application.platform = RuntimePlatform.Android;
		iPhoneSettings.internetReachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
		GameObject mobile = new GameObject("Mobile");
		mobile.AddComponent<mobileIntegration>();
		Frames(1);
		// Answers are keyed by Java method or field name, and a value of another type is
		// converted. A name left out gives the type's default, or a fresh Java object for an
		// object type.
		AndroidJavaObject.answers["getVersionCode"] = 42;
		AndroidJavaObject.answers["getPlayerId"] = "player-1";
		AndroidJavaObject.answers["getShowNameGame"] = "Ana";
		AndroidJavaObject.answers["widthPixels"] = 1080;
		AndroidJavaObject.answers["heightPixels"] = 1920;
		AndroidJavaObject.answers["xdpi"] = 400f;
		AndroidJavaObject.answers["ydpi"] = 400f;
		AndroidJavaObject.answers["getLeaderboardsDataTopGame"] = "[{\"name\":\"Ana\",\"score\":1200}]";
		AndroidJavaObject.answers["getLoadedImageGame"] = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 0, 32 };

		mobileIntegration.inicializar(string.Empty, false);
		Debug.Log("version code " + mobileIntegration.getVersionCode());
		mobileIntegration.trackGameResultEvent("hard", 3, 1);
		mobileIntegration.DisplayMetricsAndroid();
		Debug.Log("screen " + mobileIntegration.RealSizeX + " x " + mobileIntegration.RealSizeY + " inches, internet: " + mobileIntegration.hasInternet());
		PrintCalls();

		mobileIntegration.setupBanner(mobileIntegration.BANNERS_KEY, "bottom");
		mobileIntegration.showAd();
		// 30 frames of 0.1 s span 3 s of game time, with autoHideAd(2) called once per frame.
		for (int i = 0; i < 30; i++)
		{
			Frames(1);
			mobileIntegration.autoHideAd(2);
		}
		PrintCalls();

		// Binding port 0 makes the system pick a free loopback port, which is read and then
		// released for the promo server to listen on.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		PromoBannerServer promo = new PromoBannerServer(port);
		// The server returns a banner only for a product it holds and only for accion=impresion at
		// /banner_server.php, so the URL must end in that path; any other request gets codigo 0.
		promo.banners[mobileIntegration.PRODUCT_ID] = new string[] { "7", "Penalty Cup", "Free kicks every day" };
		mobileIntegration.CROSS_PROMOTION_URL = "http://127.0.0.1:" + port + "/banner_server.php";
		mobileIntegration.GetCrossPromotion();
		Debug.Log("promo banner " + mobileIntegration.id_banner + ": " + mobileIntegration.titulo + " - " + mobileIntegration.descripcion);
		mobileIntegration.GetCrossPromotion();
		Debug.Log("promo banner again: \"" + mobileIntegration.id_banner + "\"");
		promo.Stop();

		// No answer is set for getResponseStateIAB or getSKU, so AndroidJavaObject returns its
		// unpaid defaults, -1 and an empty string, for those calls.
		mobileIntegration.initInapps("coins_100", "no_ads", new string[0]);
		mobileIntegration.startPurchaseInApp("coins_100");
		Debug.Log("purchase response " + mobileIntegration.getResponseState() + ", sku \"" + mobileIntegration.getSKU() + "\"");
		Logros.achievements_android["first_goal"] = "CgkIachievement1";
		mobileIntegration.setLogroMobile("first_goal");
		// isSignedIn has no answer yet, so its Java call returns false, the bool default. The
		// second score goes out after it is set to true.
		mobileIntegration.setRecordMobile(1200, mobileIntegration.LEADERBOARD_ID);
		AndroidJavaObject.answers["isSignedIn"] = true;
		mobileIntegration.setRecordMobile(900, mobileIntegration.LEADERBOARD_ID);
		Debug.Log("top scores " + mobileIntegration.getLeaderboardsDataTopGame());
		PrintCalls();

		mobileIntegration.newImageFetched += (location, texture) => Debug.Log("image " + location + " " + texture.width + "x" + texture.height);
		mobile.SendMessage("requestPlayerAvatarUrlGameCallback", "avatar.png");
		mobile.SendMessage("fetchNewImageCallback", "avatar.png");

		mobileIntegration.loadCloudSaveGames += (data, decoded) => Debug.Log("cloud loaded \"" + data + "\" decoded " + decoded);
		mobileIntegration.appState["coins"] = "10";
		mobileIntegration.saveCloudDataGames();
		mobile.SendMessage("resolveConflictCloudSaveGames", "coins:10|level:2#coins:25");
		mobile.SendMessage("loadCallbackCloudSaveGamesSelector", "0)coins:30|stars:5");
		PrintCalls();

		mobile.SendMessage("requestsUpdate", "[{\"sender\":{\"id\":\"friend-9\",\"name\":\"Bea\"},\"id\":\"r1\",\"payload\":\"sellar\",\"consumed\":false,\"expires\":1893456000,\"type\":\"gift\"},"
			+ "{\"sender\":{\"id\":\"friend-8\",\"name\":\"Carl\"},\"id\":\"r2\",\"payload\":\"\",\"consumed\":true,\"expires\":1893456000,\"type\":\"gift\"}]");
		foreach (mobileIntegration.FrientRequest request in mobileIntegration.friends_requests.Values)
		{
			Debug.Log("request " + request.id + " from " + request.sender_name + ": " + request.type + " " + request.payload);
		}
		Debug.Log("requests available " + mobileIntegration.friends_requests_available + ", gift accepted " + mobileIntegration.new_friends_requests_accepted);
		mobileIntegration.trackStop();
		PrintCalls();
	}
}
