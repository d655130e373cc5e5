// Stand-in for the Unity engine: the immediate-mode GUI. Nothing is rendered; each draw call is
// recorded for the frame in GUI.drawn, with its rect in screen pixels.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum ScaleMode
	{
		StretchToFill
	}

	public enum EventType
	{
		MouseDown,
		MouseUp,
		Repaint,
		Used
	}

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;

		public void Use()
		{
			type = EventType.Used;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Takes the size from a PNG's header (the big-endian width and height of its IHDR chunk);
		/// other data is refused and leaves the size as it was.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24 || !new ReadOnlySpan<byte>(data, 0, 8).SequenceEqual(signature))
			{
				return false;
			}
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Font : Object
	{
	}

	public class GUISkin : Object
	{
	}

	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public Font font;
		public TextAnchor alignment;
		public RectOffset padding = new RectOffset();
		public bool wordWrap;

		/// <summary>
		/// There are no glyphs here, so a character is taken as half the font size wide and a line
		/// as the font size high: width = longest line * fontSize / 2 + padding left and right,
		/// height = lines * fontSize + padding top and bottom.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content.text ?? string.Empty).Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Math.Max(longest, line.Length);
			}
			return new Vector2(longest * fontSize / 2f + padding.left + padding.right,
				lines.Length * fontSize + padding.top + padding.bottom);
		}
	}

	/// <summary>One draw call of the frame: rect in screen pixels, the tint, the style's text colour and size.</summary>
	public class GUIDraw
	{
		public string kind;
		public Rect rect;
		public string text;
		public Color color;
		public Color textColor;
		public int fontSize;
		public Texture texture;
		public Rect texCoords;

		public override string ToString()
		{
			return kind + " " + rect + " \"" + text + "\" tint " + color + " text " + textColor;
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static bool enabled = true;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static GUISkin skin;
		/// <summary>What the current frame drew, in order.</summary>
		public static List<GUIDraw> drawn = new List<GUIDraw>();

		static List<Vector2> scrollOffsets = new List<Vector2>();
		static int lastControl;
		internal static int hotControl;
		internal static int keyboardControl;

		internal static void BeginFrame()
		{
			drawn.Clear();
			lastControl = 0;
			Event.current = new Event();
			Event.current.type = Input.mouseWentDown ? EventType.MouseDown : Input.mouseWentUp ? EventType.MouseUp : EventType.Repaint;
		}

		internal static void BeginScript()
		{
			color = Color.white;
			enabled = true;
			matrix = Matrix4x4.identity;
			scrollOffsets.Clear();
		}

		static Rect ToScreen(Rect position)
		{
			Vector2 offset = scrollOffsets.Count > 0 ? scrollOffsets[scrollOffsets.Count - 1] : new Vector2();
			return matrix.TransformRect(new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height));
		}

		static bool MouseOver(Rect position)
		{
			return ToScreen(position).Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		static GUIDraw Record(string kind, Rect position, string text, GUIStyle style, Texture texture)
		{
			GUIDraw draw = new GUIDraw();
			draw.kind = kind;
			draw.rect = ToScreen(position);
			draw.text = text;
			draw.color = color;
			draw.textColor = style != null ? style.normal.textColor : color;
			draw.fontSize = style != null ? style.fontSize : 0;
			draw.texture = texture != null ? texture : style != null ? style.normal.background : null;
			drawn.Add(draw);
			return draw;
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", position, text, style, null);
		}

		/// <summary>
		/// True on the frame the mouse goes up after it went down on this button and is still over
		/// it; both the press and the release are used.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("Button", position, text, style, null);
			int id = ++lastControl;
			if (!enabled)
			{
				return false;
			}
			Event e = Event.current;
			if (e.type == EventType.MouseDown && MouseOver(position))
			{
				hotControl = id;
				e.Use();
			}
			else if (e.type == EventType.MouseUp && hotControl == id)
			{
				hotControl = 0;
				e.Use();
				return MouseOver(position);
			}
			return false;
		}

		/// <summary>
		/// The field that the mouse last went down in holds the keyboard focus and gets the
		/// frame's typed text.
		/// </summary>
		public static string TextField(Rect position, string text)
		{
			int id = ++lastControl;
			Event e = Event.current;
			if (e.type == EventType.MouseDown)
			{
				if (MouseOver(position))
				{
					keyboardControl = id;
					e.Use();
				}
				else if (keyboardControl == id)
				{
					keyboardControl = 0;
				}
			}
			if (keyboardControl == id && enabled)
			{
				text += Input.inputString;
			}
			Record("TextField", position, text, null, null);
			return text;
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			Record("DrawTexture", position, null, null, image);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
		{
			Record("DrawTextureWithTexCoords", position, null, null, image).texCoords = texCoords;
		}

		/// <summary>
		/// Until EndScrollView, what is drawn is offset by the view's position less the scroll
		/// position, which is kept within [0, max(0, content - view)] on each axis.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			Record("ScrollView", position, null, null, null);
			scrollPosition.x = Math.Clamp(scrollPosition.x, 0, Math.Max(0, viewRect.width - position.width));
			scrollPosition.y = Math.Clamp(scrollPosition.y, 0, Math.Max(0, viewRect.height - position.height));
			Vector2 offset = scrollOffsets.Count > 0 ? scrollOffsets[scrollOffsets.Count - 1] : new Vector2();
			scrollOffsets.Add(new Vector2(offset.x + position.x - scrollPosition.x, offset.y + position.y - scrollPosition.y));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			scrollOffsets.RemoveAt(scrollOffsets.Count - 1);
		}
	}

	public static class GUIUtility
	{
		/// <summary>Turns what is drawn next by angle degrees about pivot, given in GUI coordinates.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix = GUI.matrix
				* Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0), Quaternion.AroundZ(angle), Vector3.one)
				* Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0), Quaternion.identity, Vector3.one);
		}
	}
}
