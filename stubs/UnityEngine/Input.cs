// Stand-in for the Unity engine: input, set by whoever plays the device (the example or a test).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		/// <summary>In pixels from the bottom-left corner of the screen.</summary>
		public Vector2 position;
	}

	public enum KeyCode
	{
		Escape,
		Menu
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		/// <summary>In pixels from the bottom-left corner of the screen.</summary>
		public static Vector3 mousePosition;
		public static bool mouseButtonHeld;
		/// <summary>Keys pressed this frame; cleared when the frame ends.</summary>
		public static List<KeyCode> keysDown = new List<KeyCode>();
		/// <summary>Text typed this frame; cleared when the frame ends.</summary>
		public static string inputString = string.Empty;

		static bool heldLastFrame;
		internal static bool mouseWentDown;
		internal static bool mouseWentUp;

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseButtonHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseWentDown;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		internal static void BeginFrame()
		{
			mouseWentDown = mouseButtonHeld && !heldLastFrame;
			mouseWentUp = !mouseButtonHeld && heldLastFrame;
			heldLastFrame = mouseButtonHeld;
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			inputString = string.Empty;
		}
	}
}
