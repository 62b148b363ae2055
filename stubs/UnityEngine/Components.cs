// Stand-in for Unity's assets and built-in components: textures, fonts, meshes, materials, renderers,
// GUITexture, GUIText, TextMesh, audio, animation and particles. Unity is not on these machines; nothing
// is drawn or heard, but state, timing (clip lengths, audio lengths) and visibility are kept for real.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(string name) { this.name = name; }
	}
	public class Mesh : Object { public Mesh() { } public Mesh(string name) { this.name = name; } }
	public class TextAsset : Object { public string text; }

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(string name) { this.name = name; }
	}

	public class Font : Object
	{
		// Pixel size of one line; the stand-in measures every character as half of it wide.
		internal float size = 24;
		public Material material = new Material("Font Material");
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[] { new Material("Default") };
		// The copy that `material` made for this renderer alone; any other material (a shared one, or one
		// assigned through `material`) is copied on the next read, as Unity does.
		Material own;

		public Material material
		{
			get
			{
				if (shared.Length > 0 && shared[0] != null && !ReferenceEquals(shared[0], own))
				{
					Material m = (Material)shared[0].CloneAsset(); m.name = shared[0].name + " (Instance)"; shared[0] = own = m;
				}
				return shared.Length > 0 ? shared[0] : null;
			}
			set { shared = new Material[] { value }; }
		}
		internal Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new Material[] { value }; } }
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); } }
		internal override void AfterClone() { shared = (Material[])shared.Clone(); own = null; }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public bool updateWhenOffscreen;
	}
	public class MeshFilter : Component { public Mesh mesh; }

	public class ParticleEmitter : Component
	{
		public Vector3 localVelocity;
		public Vector3 rndVelocity;
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		// The rectangle on screen: the object's position as a fraction of the screen, its scale as a share of
		// the screen size, plus the pixel inset.
		internal Rect ScreenRect()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float w = Screen.width, h = Screen.height;
			return new Rect(p.x * w - s.x * w / 2 + pixelInset.x, p.y * h - s.y * h / 2 + pixelInset.y,
				s.x * w + pixelInset.width, s.y * h + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public Vector2 pixelOffset;
		public Color color = Color.white;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float characterSize = 1;
		public float lineSpacing = 1;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		float time;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			time = 0;
			playing = clip != null;
			if (playing) Engine.Print("sound: " + clip.name + " (" + volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + ")");
		}
		public void Stop() { playing = false; time = 0; }

		internal void Advance(float dt)
		{
			if (!playing || clip == null) return;
			time += dt;
			if (time >= clip.length)
			{
				if (loop && clip.length > 0) time %= clip.length;
				else { playing = false; time = 0; }
			}
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationClip : Object
	{
		public float length = 1;
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		internal Animation owner;
		public AnimationClip clip;
		public string name;
		public float time;
		public float speed = 1;
		public float weight;
		public int layer;
		public bool enabled;
		public AnimationBlendMode blendMode;
		internal WrapMode mode = WrapMode.Default;

		public static implicit operator bool(AnimationState s) { return s != null; }
		public float length { get { return clip != null ? clip.length : 0; } }
		public WrapMode wrapMode { get { return mode == WrapMode.Default ? owner.wrapMode : mode; } set { mode = value; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }

		internal void Advance(float dt)
		{
			if (!enabled) return;
			time += dt * speed;
			float len = length;
			switch (wrapMode)
			{
				case WrapMode.Loop:
				// Ping-pong wraps here just as a loop does, so time jumps back to the start at the
				// end of the clip, whereas Unity plays a ping-pong clip forwards and then
				// backwards.
				case WrapMode.PingPong:
					if (len > 0 && time >= len) time %= len;
					break;
				case WrapMode.ClampForever:
					if (time > len) time = len;
					break;
				default:
					if (time >= len) { enabled = false; time = 0; weight = 0; }
					break;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public WrapMode wrapMode = WrapMode.Once;
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in states) if (s.name == name) return s; return null; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) { s = new AnimationState(); s.owner = this; s.name = newName; states.Add(s); }
			s.clip = clip;
		}

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states)
				if (o != s && o.layer == s.layer) { o.enabled = false; o.weight = 0; o.time = 0; }
			if (!s.enabled) s.time = 0;
			s.enabled = true;
			s.weight = 1;
			return true;
		}
		/// <summary>
		/// Switches at once with no blending, unlike Unity, whose CrossFade fades the other
		/// animations out over a period of time.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; s.weight = 0; } }
		/// <summary>
		/// Does nothing in this stub, while Unity's Sample applies the current state of the
		/// animations to the object at once.
		/// </summary>
		public void Sample() { }

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		internal void Advance(float dt) { foreach (AnimationState s in states) s.Advance(dt); }

		internal override void AfterClone()
		{
			List<AnimationState> copy = new List<AnimationState>();
			foreach (AnimationState s in states)
			{
				AnimationState c = (AnimationState)s.MemberwiseCloneState();
				c.owner = this;
				copy.Add(c);
			}
			states = copy;
		}
	}

	internal static class AnimationStateCloning
	{
		internal static object MemberwiseCloneState(this AnimationState s)
		{
			AnimationState c = new AnimationState();
			c.clip = s.clip; c.name = s.name; c.time = s.time; c.speed = s.speed; c.weight = s.weight;
			c.layer = s.layer; c.enabled = s.enabled; c.blendMode = s.blendMode; c.mode = s.mode;
			return c;
		}
	}
}
