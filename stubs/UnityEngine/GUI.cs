// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI (GUI, GUILayout, GUIStyle): buttons answer the host's scripted click, texts are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		/// <summary>The texts of the labels, boxes, text areas and buttons of this frame's OnGUI, in call order.</summary>
		internal static readonly List<string> s_Labels = new List<string>();
		/// <summary>A scripted click in GUI coordinates (origin top left) for one frame's OnGUI; the first button under it takes it.</summary>
		internal static Vector2? s_Click;

		struct View { public Rect Clip; public Vector2 Origin; }
		static readonly List<View> s_Views = new List<View>();
		static int s_ViewFrame = -1;

		public static IList<string> Labels { get { return s_Labels; } }

		static View Current
		{
			get
			{
				if (s_ViewFrame != Time.frameCount) { s_ViewFrame = Time.frameCount; s_Views.Clear(); }
				if (s_Views.Count > 0) return s_Views[s_Views.Count - 1];
				View screen = new View();
				screen.Clip = new Rect(-1e9f, -1e9f, 2e9f, 2e9f);
				return screen;
			}
		}

		/// <summary>True (and the click is used up) when the scripted click lies in the rect, in the current scroll view's coordinates.</summary>
		internal static bool Hit(Rect r)
		{
			if (s_Click == null) return false;
			View v = Current;
			Vector2 p = s_Click.Value;
			if (!v.Clip.Contains(p) || !new Rect(r.x + v.Origin.x, r.y + v.Origin.y, r.width, r.height).Contains(p)) return false;
			s_Click = null;
			return true;
		}

		public static bool Button(Rect position, string text)
		{
			s_Labels.Add(text);
			return Hit(position);
		}
		public static void Label(Rect position, string text) { s_Labels.Add(text); }
		public static void Box(Rect position, string text) { s_Labels.Add(text); }
		public static string TextArea(Rect position, string text) { s_Labels.Add(text); return text; }

		/// <summary>Returns the scroll position clamped to the content's range; the view's content is drawn at position - scrollPosition.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height));
			View parent = Current, view = new View();
			Rect screen = new Rect(position.x + parent.Origin.x, position.y + parent.Origin.y, position.width, position.height);
			float xMin = Mathf.Max(screen.xMin, parent.Clip.xMin), yMin = Mathf.Max(screen.yMin, parent.Clip.yMin);
			view.Clip = new Rect(xMin, yMin, Mathf.Max(0f, Mathf.Min(screen.xMax, parent.Clip.xMax) - xMin), Mathf.Max(0f, Mathf.Min(screen.yMax, parent.Clip.yMax) - yMin));
			view.Origin = new Vector2(screen.x - scrollPosition.x - viewRect.x, screen.y - scrollPosition.y - viewRect.y);
			s_Views.Add(view);
			return scrollPosition;
		}
		public static void EndScrollView()
		{
			if (s_Views.Count > 0) s_Views.RemoveAt(s_Views.Count - 1);
		}
	}

	public sealed class GUILayoutOption
	{
		internal readonly string m_Kind;
		internal readonly object m_Value;
		internal GUILayoutOption(string kind, object value) { m_Kind = kind; m_Value = value; }
	}

	/// <summary>
	/// A plain layout: rows of 30 px from the top left, full width (Screen.width) in a vertical group unless
	/// ExpandWidth(false) (then 8 px a character + 10); in a horizontal group items go left to right at their text's width.
	/// Scroll views are vertical groups whose content is not shifted.
	/// </summary>
	public static class GUILayout
	{
		const float Row = 30f;

		sealed class Group { public bool Horizontal; public float X, Y, Width, Pos, Cross; }
		static readonly List<Group> s_Groups = new List<Group>();
		static int s_Frame = -1;

		static Group Top
		{
			get
			{
				if (s_Frame != Time.frameCount) { s_Frame = Time.frameCount; s_Groups.Clear(); }
				if (s_Groups.Count == 0)
				{
					Group root = new Group();
					root.Width = Screen.width;
					s_Groups.Add(root);
				}
				return s_Groups[s_Groups.Count - 1];
			}
		}

		static Rect Place(float width, float height)
		{
			Group g = Top;
			Rect r;
			if (g.Horizontal) { r = new Rect(g.X + g.Pos, g.Y, width, height); g.Pos += width; g.Cross = Mathf.Max(g.Cross, height); }
			else { r = new Rect(g.X, g.Y + g.Pos, width, height); g.Pos += height; g.Cross = Mathf.Max(g.Cross, width); }
			return r;
		}

		static Rect PlaceText(string text, GUILayoutOption[] options)
		{
			bool expand = true;
			if (options != null)
				foreach (GUILayoutOption o in options) if (o.m_Kind == "expandWidth") expand = (bool)o.m_Value;
			Group g = Top;
			float textWidth = 8f * (text ?? "").Length + 10f;
			return Place(g.Horizontal || !expand ? textWidth : g.Width, Row);
		}

		static void Begin(bool horizontal)
		{
			Group parent = Top, g = new Group();
			g.Horizontal = horizontal;
			g.X = parent.Horizontal ? parent.X + parent.Pos : parent.X;
			g.Y = parent.Horizontal ? parent.Y : parent.Y + parent.Pos;
			g.Width = parent.Horizontal ? parent.X + parent.Width - g.X : parent.Width;
			s_Groups.Add(g);
		}
		static void End()
		{
			Group g = Top;
			if (s_Groups.Count <= 1) return;
			s_Groups.RemoveAt(s_Groups.Count - 1);
			if (g.Horizontal) Place(g.Pos, g.Cross); else Place(g.Cross, g.Pos);
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true); }
		public static void EndHorizontal() { End(); }
		public static void BeginVertical(params GUILayoutOption[] options) { Begin(false); }
		public static void EndVertical() { End(); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { Begin(false); return scrollPosition; }
		public static void EndScrollView() { End(); }

		public static void Space(float pixels) { Top.Pos += pixels; }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Rect r = PlaceText(text, options);
			GUI.s_Labels.Add(text);
			return GUI.Hit(r);
		}
		public static void Label(string text, params GUILayoutOption[] options) { PlaceText(text, options); GUI.s_Labels.Add(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(text, options); }

		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("expandWidth", expand); }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public int fontSize;
		public bool wordWrap;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal.textColor = other.normal.textColor;
			normal.background = other.normal.background;
			alignment = other.alignment;
			fontSize = other.fontSize;
			wordWrap = other.wordWrap;
		}
	}
}
