// Stand-in for Unity's immediate-mode GUI (GUI, GUIUtility, GUIStyle, GUIContent) and for the screen itself.
// Unity is not on these machines and nothing is drawn: each frame's GUI calls are recorded, and
// ScreenListing prints what a player would see, one element a line, in input pixels (origin bottom-left).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState { public Color textColor = Color.black; }

	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;

		// Every character advances half the font's size; every line is the font's size high.
		public Vector2 CalcSize(GUIContent content)
		{
			float size = font != null ? font.size : 16;
			string[] lines = (content.text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			return new Vector2(longest * size / 2, lines.Length * size);
		}
	}

	public enum EventType { Repaint, Layout }

	// The event that OnGUI is called for: the player calls it once to lay out, then once to draw.
	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot) { GUI.matrix = Matrix4x4.Rotation(angle, pivot) * GUI.matrix; }
	}

	public static class GUI
	{
		internal class Drawn { public string what; public Rect rect; public float alpha; }

		public static Matrix4x4 matrix = Matrix4x4.Identity();
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		internal static readonly List<Drawn> drawn = new List<Drawn>();
		static readonly Stack<Rect> groups = new Stack<Rect>();

		internal static void BeginFrame()
		{
			drawn.Clear(); groups.Clear();
			matrix = Matrix4x4.Identity(); color = Color.white; contentColor = Color.white;
		}
		internal static void Reset() { BeginFrame(); }

		public static void BeginGroup(Rect r)
		{
			Rect outer = groups.Count > 0 ? groups.Peek() : new Rect(0, 0, Screen.width, Screen.height);
			groups.Push(new Rect(outer.x + r.x, outer.y + r.y, r.width, r.height));
		}
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }

		public static void DrawTexture(Rect r, Texture t) { if (t != null) Record("texture " + t.name, r); }
		public static void Label(Rect r, string text) { Record("text \"" + text + "\"", r); }
		/// <summary>
		/// The style is ignored: only the text and the rectangle are recorded, whereas Unity draws
		/// the text with the style's font, colour and alignment.
		/// </summary>
		public static void Label(Rect r, string text, GUIStyle style) { Record("text \"" + text + "\"", r); }

		// GUI rectangles count y down from the top; the record keeps input pixels, y up from the bottom.
		static void Record(string what, Rect r)
		{
			if (color.a <= 0) return;
			float ox = 0, oy = 0;
			if (groups.Count > 0)
			{
				Rect g = groups.Peek();
				ox = g.x; oy = g.y;
				// Whatever lies wholly outside the group is clipped away.
				if (r.x >= g.width || r.y >= g.height || r.x + r.width <= 0 || r.y + r.height <= 0) return;
			}
			Vector3 a = matrix.MultiplyPoint(new Vector3(ox + r.x, oy + r.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(ox + r.x + r.width, oy + r.y + r.height, 0));
			Vector3 c = matrix.MultiplyPoint(new Vector3(ox + r.x + r.width, oy + r.y, 0));
			Vector3 d = matrix.MultiplyPoint(new Vector3(ox + r.x, oy + r.y + r.height, 0));
			float x0 = Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x)), x1 = Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x));
			float y0 = Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y)), y1 = Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y));
			drawn.Add(new Drawn { what = what, rect = new Rect(x0, Screen.height - y1, x1 - x0, y1 - y0), alpha = color.a });
		}
	}

	// The text "screen": what is visible now, one element a line.
	public static class ScreenListing
	{
		static string F(float v) { return v.ToString("0", CultureInfo.InvariantCulture); }
		static string F2(float v) { return v.ToString("0.00", CultureInfo.InvariantCulture); }
		static string R(Rect r) { return F(r.x) + "," + F(r.y) + " " + F(r.width) + "x" + F(r.height); }

		static Camera LayerCamera(int layer)
		{
			foreach (GameObject go in Engine.Objects())
				if (!go.destroyed && go.layer == layer && go.activeInHierarchy && go.camera != null && go.camera.enabled) return go.camera;
			return null;
		}

		static bool OnScreen(Rect r) { return r.width > 0 && r.height > 0 && r.x < Screen.width && r.xMax > 0.5f && r.y < Screen.height && r.yMax > 0.5f; }

		public static List<string> Lines()
		{
			List<string> lines = new List<string>();
			lines.Add("scene " + Engine.LoadedScene + (Screen.orientation == ScreenOrientation.PortraitUpsideDown ? " (upside-down)" : ""));
			List<KeyValuePair<float, string>> textures = new List<KeyValuePair<float, string>>();
			Camera textCamera = null;
			GameObject tc = GameObject.FindWithTag("TextCamera");
			if (tc != null) textCamera = tc.camera;
			foreach (GameObject go in Engine.Objects())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				GUITexture gt = go.guiTexture;
				if (gt != null && gt.enabled && gt.texture != null)
				{
					Rect r = gt.ScreenRect();
					// A texture on another layer is drawn by the camera on that layer, within its view.
					if (go.layer != 0)
					{
						Camera view = LayerCamera(go.layer);
						if (view == null) continue;
						r.x += view.rect.x * Screen.width;
						r.y += view.rect.y * Screen.height;
					}
					if (OnScreen(r))
						textures.Add(new KeyValuePair<float, string>(go.transform.position.z, "texture " + gt.texture.name + " " + R(r)));
				}
				GUIText text = go.guiText;
				TextMesh mesh = go.GetComponent<TextMesh>();
				if (mesh != null)
				{
					Renderer ren = go.renderer;
					if ((ren == null || ren.enabled) && !string.IsNullOrEmpty(mesh.text) && textCamera != null)
					{
						Vector3 p = textCamera.WorldToScreenPoint(go.transform.position);
						Color c = ren != null && ren.sharedMaterial != null ? ren.sharedMaterial.color : Color.white;
						string grey = Math.Abs(c.r - c.g) < 0.05f && Math.Abs(c.g - c.b) < 0.05f && c.r < 0.6f ? " (grey)" : "";
						if (OnScreen(new Rect(p.x, p.y, 1, 1)))
							lines.Add("text \"" + mesh.text.Replace("\n", " / ") + "\" " + F(p.x) + "," + F(p.y) + grey);
					}
				}
				else if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
				{
					Vector3 p = go.transform.position;
					if (OnScreen(new Rect(p.x * Screen.width + text.pixelOffset.x, p.y * Screen.height + text.pixelOffset.y, 1, 1)))
						lines.Add("text \"" + text.text.Replace("\n", " / ") + "\" " + F(p.x * Screen.width + text.pixelOffset.x) + "," + F(p.y * Screen.height + text.pixelOffset.y));
				}
			}
			textures.Sort((a, b) => a.Key.CompareTo(b.Key));
			List<string> all = new List<string>();
			all.Add(lines[0]);
			foreach (KeyValuePair<float, string> t in textures) all.Add(t.Value);
			for (int i = 1; i < lines.Count; i++) all.Add(lines[i]);
			foreach (GUI.Drawn d in GUI.drawn)
				if (OnScreen(d.rect)) all.Add(d.what.Replace("\n", " / ") + " " + R(d.rect) + (d.alpha < 1 ? " alpha " + F2(d.alpha) : ""));
			Camera main = Camera.main;
			foreach (GameObject go in Engine.Objects())
			{
				if (go.destroyed || !go.activeInHierarchy || go.rigidbody == null) continue;
				Renderer ren = go.renderer;
				if (ren != null && !ren.enabled) continue;
				Vector3 w = go.transform.position;
				string line = "stone " + go.name + " world " + F2(w.x) + "," + F2(w.y) + "," + F2(w.z);
				if (main != null) { Vector3 s = main.WorldToScreenPoint(w); if (s.z > 0) line += " screen " + F(s.x) + "," + F(s.y); }
				// Where a smaller view shows it too, its point there.
				foreach (GameObject c in Engine.Objects())
				{
					Camera cam = c.camera;
					if (cam == null || !cam.enabled || c.destroyed || !c.activeInHierarchy || cam == main || cam.rect.width >= 1) continue;
					Vector3 v = cam.WorldToScreenPoint(w);
					if (v.z > 0 && cam.PixelRect().Contains(v)) line += " view " + F(v.x) + "," + F(v.y);
				}
				all.Add(line);
			}
			return all;
		}
	}
}
