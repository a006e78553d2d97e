// Stand-in for the Unity engine (IMGUI: GUI, GUISkin, GUIStyle): plain, only what src/ and the host use; see README.
// Nothing is drawn: each frame's Button/DrawTexture/Box calls are kept as lines for the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
	}

	// A style, named as src/ gives it (a string converts to the style of that name).
	public class GUIStyle
	{
		public string name;

		public GUIStyle(string _strName)
		{
			name = _strName;
		}

		public static implicit operator GUIStyle(string str)
		{
			return new GUIStyle(str);
		}
	}

	public static class GUI
	{
		private static GUISkin ms_skin;
		private static GUISkin ms_defaultSkin;
		private static List<string> ms_lstCalls = new List<string>();
		private static Vector2 ms_vDownPoint;
		private static bool ms_bDownValid;
		private static bool ms_bClickUsed;

		// The IMGUI calls of the last finished frame, one a line (for the host).
		public static List<string> LastFrameCalls = new List<string>();

		public static Color color = Color.white;
		public static int depth;

		// Setting null gives back the built-in skin, as Unity.
		public static GUISkin skin
		{
			get
			{
				if (ms_skin != null)
					return ms_skin;
				if (ReferenceEquals(ms_defaultSkin, null))
					ms_defaultSkin = new GUISkin { name = "GameSkin" };
				return ms_defaultSkin;
			}
			set { ms_skin = value; }
		}

		// The loop calls it before the OnGUI calls of a frame: state reset as Unity does at each OnGUI.
		public static void BeginFrame()
		{
			ms_lstCalls = new List<string>();
			ms_bClickUsed = false;
			color = Color.white;
			ms_skin = null;
			if (Input.GetMouseButtonDown(0))
			{
				ms_vDownPoint = MousePoint();
				ms_bDownValid = true;
			}
		}

		// ... and after them: the frame's calls become LastFrameCalls.
		public static void EndFrame()
		{
			LastFrameCalls = ms_lstCalls;
			ms_lstCalls = new List<string>();
			if (Input.GetMouseButtonUp(0))
				ms_bDownValid = false;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null)
			{
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}
			Record("DrawTexture", position, TextureText(image), null, false);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Record("Box", position, "text=" + Quote(text), style, false);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			bool bClicked = Clicked(position);
			Record("Button", position, TextureText(image), style, bClicked);
			return bClicked;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			bool bClicked = Clicked(position);
			Record("Button", position, "text=" + Quote(text), style, bClicked);
			return bClicked;
		}

		// GUI coordinates: origin at the top-left of the screen.
		private static Vector2 MousePoint()
		{
			Vector3 v = Input.mousePosition;
			return new Vector2(v.x, Screen.height - v.y);
		}

		// As Unity's button: the left button went down and comes up this frame inside the rect;
		// the first button to take a click uses it.
		private static bool Clicked(Rect _rect)
		{
			if (ms_bClickUsed || !ms_bDownValid || !Input.GetMouseButtonUp(0))
				return false;
			if (!_rect.Contains(ms_vDownPoint) || !_rect.Contains(MousePoint()))
				return false;
			ms_bClickUsed = true;
			return true;
		}

		private static string TextureText(Texture _tex)
		{
			if (_tex == null)
				return "texture=null";
			return "texture=" + Quote(_tex.name) + " " + _tex.width + "x" + _tex.height;
		}

		private static string Quote(string _str)
		{
			return "\"" + (_str ?? "") + "\"";
		}

		private static void Record(string _strCall, Rect _rect, string _strContent, GUIStyle _style, bool _bClicked)
		{
			string str = _strCall + " " + _rect + " " + _strContent;
			if (_style != null)
				str += " style=" + _style.name;
			str += " color=" + color;
			if (_bClicked)
				str += " clicked";
			ms_lstCalls.Add(str);
		}
	}
}
