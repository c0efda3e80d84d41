// Stand-in for the engine's immediate-mode GUI and input (not the engine): each frame's drawing is kept as
// text lines, and a press, a field's text or a slider value that the host queued is what the call returns.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Color textColor;
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		/// <summary>
		/// Any style name gives a fresh default style here, unlike Unity, which looks the name up
		/// in the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}

	public class GUISkin : Object
	{
	}

	public static class GUI
	{
		public static GUISkin skin;
		private static List<string> lines = new List<string>();
		private static int fields, sliders;
		private static string nextName, focusedName;

		// What the last frame drew, and what the host queued for the next one.
		public static List<string> LastFrame = new List<string>();
		public static string press;
		public static int typeField, slideSlider, focusField;
		public static string typeText;
		public static float slideValue;

		internal static void BeginFrame()
		{
			lines = new List<string>();
			fields = sliders = 0;
		}

		internal static void EndFrame()
		{
			LastFrame = lines;
			typeField = slideSlider = 0;
		}

		private static void Draw(string line)
		{
			if (!string.IsNullOrEmpty(line)) lines.Add(line);
		}

		private static bool Pressed(string text)
		{
			if (press == null || press != text) return false;
			press = null;
			return true;
		}

		public static void Label(Rect position, string text) { Draw(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw(text); }
		public static void Box(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image) { }

		public static bool Button(Rect position, string text)
		{
			Draw("[" + text + "]");
			return Pressed(text);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, text);
		}

		public static string TextField(Rect position, string text)
		{
			fields++;
			if (fields == focusField) focusedName = nextName;
			nextName = null;
			if (fields == typeField) text = typeText;
			Draw("[field " + fields + ": " + text + "]");
			return text;
		}

		public static string TextArea(Rect position, string text, GUIStyle style)
		{
			Draw(text);
			return text;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			for (int i = 0; i < texts.Length; i++)
			{
				Draw("<" + texts[i] + (i == selected ? "*" : "") + ">");
				if (Pressed(texts[i])) selected = i;
			}
			return selected;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			sliders++;
			if (sliders == slideSlider) value = Math.Max(leftValue, Math.Min(rightValue, slideValue));
			Draw(string.Format(CultureInfo.InvariantCulture, "[slider {0}: {1:0.00}]", sliders, value));
			return value;
		}

		/// <summary>
		/// The scroll position comes back unchanged, so a scroll view never scrolls, unlike Unity.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void SetNextControlName(string name) { nextName = name; }
		public static string GetNameOfFocusedControl() { return focusedName ?? ""; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1024 by 768 screen, where Unity reports the real window size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	// Keys and mouse as the host sets them.
	public static class Input
	{
		public static readonly HashSet<string> down = new HashSet<string>();
		public static readonly Dictionary<string, float> heldUntil = new Dictionary<string, float>();
		public static float wheel;
		public static Vector3 mousePosition;

		internal static void EndFrame()
		{
			down.Clear();
			wheel = 0;
		}

		public static bool GetKeyDown(string name) { return down.Contains(name); }

		public static bool GetKey(string name)
		{
			float until;
			return down.Contains(name) || (heldUntil.TryGetValue(name, out until) && Time.time <= until);
		}

		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal") return (GetKey("right") ? 1f : 0f) - (GetKey("left") ? 1f : 0f);
			if (axisName == "Vertical") return (GetKey("up") ? 1f : 0f) - (GetKey("down") ? 1f : 0f);
			if (axisName == "Mouse ScrollWheel") return wheel;
			return 0f;
		}
	}
}
