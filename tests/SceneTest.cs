/*
 * Test scaffolding for a GUI component: TestScreen records each callback it receives as a string,
 * and SceneTest resets shared static state, builds a menu from element descriptions and drives
 * simulated frames, mouse and touch input. Tests then check the heard list, GUI.drawn and the
 * recorded Java calls. Parallel runs are disabled because all of this state is static.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A menu screen that notes what reaches it.</summary>
public class TestScreen : BravinexGUIController
{
	/// <summary>
	/// Entries appear in the order the callbacks arrive, and a click entry keeps only the element
	/// name and index.
	/// </summary>
	public List<string> heard = new List<string>();

	public override void CustomStart() { heard.Add("start"); }
	public override void CustomUpdate() { heard.Add("update"); }
	public override void OnClickListener(string gameobj, string element, int index, int player) { heard.Add("click " + element + " " + index); }
	public override void OnFocusLost(string gameobj, string element) { heard.Add("lost " + element); }
	public override void OnFocusGet(string gameobj, string element) { heard.Add("get " + element); }
	public override void goBack() { heard.Add("back"); }
}

/// <summary>
/// Each test starts on an empty 1920x1080 scene (xp = yp = 2) with the device's state cleared;
/// frames last a quarter of a second.
/// </summary>
public abstract class SceneTest
{
	protected BravinexGUI gui;
	protected TestScreen screen;

	protected SceneTest()
	{
		// Static state is shared between tests, so it is cleared here; otherwise frames, prefs,
		// Java calls and integration flags from one test would carry into the next.
		PlayerLoop.Clear();
		PlayerPrefs.DeleteAll();
		AndroidJavaObject.calls.Clear();
		AndroidJavaObject.answers.Clear();
		Screen.width = 1920;
		Screen.height = 1080;
		Application.platform = RuntimePlatform.LinuxPlayer;
		mobileIntegration.initialized = false;
		mobileIntegration.currentActivity = null;
		mobileIntegration.androidTracker = null;
		mobileIntegration.appState.Clear();
	}

	protected static BravinexGUI.GUIObject Element(string name, BravinexGUI.GUIObjectType type, TextAnchor anchor, int offx, int offy, int width, int height, string text = "")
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
		return o;
	}

	/// <summary>
	/// Both components sit on one GameObject with the screen as controller, and one frame runs
	/// before the test continues.
	/// </summary>
	protected void Menu(params BravinexGUI.GUIObject[] objects)
	{
		GameObject go = new GameObject("Menu");
		gui = go.AddComponent<BravinexGUI>();
		screen = go.AddComponent<TestScreen>();
		gui.gui_controller = screen;
		gui.scene_objects = objects.ToList();
		Frames(1);
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.RunFrame(0.25f);
		}
	}

	/// <summary>x and y are from the top-left, as GUI rects are.</summary>
	protected static void Mouse(float x, float y, bool held)
	{
		// This flips y into Input's bottom-left origin. At height 1080, y = 100 becomes 980.
		Input.mousePosition = new Vector3(x, Screen.height - y, 0);
		Input.mouseButtonHeld = held;
		Frames(1);
	}

	protected static void Click(float x, float y)
	{
		// A click takes two frames: one with the button held and one with it released.
		Mouse(x, y, true);
		Mouse(x, y, false);
	}

	protected static void Touch(float x, float y)
	{
		// The touch lasts exactly one frame, then a frame with no touches follows.
		Input.touches = new Touch[] { new Touch { position = new Vector2(x, Screen.height - y) } };
		Frames(1);
		Input.touches = new Touch[0];
		Frames(1);
	}

	protected static List<GUIDraw> Drawn(string text)
	{
		return GUI.drawn.FindAll(d => d.text == text);
	}

	/// <summary>Each Java call as its method and arguments, spaced.</summary>
	protected static List<string> Calls()
	{
		// Object arguments show as their class name. A call m with "a" and an object of class C
		// gives "m a C".
		return AndroidJavaObject.calls.Select(c => c.method + string.Concat(c.args.Select(a => " " + (a is AndroidJavaObject ? ((AndroidJavaObject)a).className : a)))).ToList();
	}
}
