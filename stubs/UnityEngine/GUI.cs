// Stand-in for the game engine's scripting API (UnityEngine): the immediate-mode GUI. Nothing is
// drawn: each Label and DrawTexture is written down for the start's show command.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperCenter, MiddleCenter }

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public bool wordWrap;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}

	public class Event
	{
		// Only set while OnGUI runs.
		public static Event current { get; internal set; }

		public void Use()
		{
		}
	}

	public static class GUI
	{
		static GUISkin custom;
		static readonly GUISkin builtIn = new GUISkin();
		internal static readonly List<string> drawn = new List<string>();

		public static Color color = Color.white;

		// Null gives the default skin.
		public static GUISkin skin
		{
			get { return custom ?? builtIn; }
			set { custom = value; }
		}

		public static void Label(Rect position, string text)
		{
			drawn.Add("label " + Engine.Format(position) + " " + text.Replace("\n", "\\n"));
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			drawn.Add("texture " + Engine.Format(position) + " " + Engine.Format(color));
		}
	}
}
