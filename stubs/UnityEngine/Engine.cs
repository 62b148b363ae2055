// Stand-in for the Unity player: the scene list and level loading, the object lifecycle (Awake, Start,
// FixedUpdate, Update, LateUpdate, OnGUI, deferred Destroy), the frame clock and the input of each frame.
// Unity is not on these machines; the host program registers a builder for each scene and drives frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// One frame of the player; physics runs in fixed steps of Physics.fixedDeltaTime.
		public static float frameTime = 0.04f;
		public static TextWriter Out = Console.Out;
		public static bool QuitRequested;
		public static string LoadedScene = "";
		public static int Exceptions;

		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<int, GameObject> byOrder = new Dictionary<int, GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int nextOrder;
		static bool building;
		static string pendingLevel;
		static float fixedAccumulator;
		internal static float time;
		internal static float deltaTime = 0.04f;

		// The host's settings and input: the folder of Resources, an asset that Resources.Load hands out
		// (a prefab), the random seed, and each frame's touch, key and tilt.
		public static string ResourcesRoot { get { return Resources.root; } set { Resources.root = value; } }
		public static void RegisterAsset(string path, Object asset) { Resources.Register(path, asset); }
		public static void Seed(int seed) { Random.Seed(seed); }
		public static void Touch(bool touching, float x, float y) { Input.Set(touching, x, y); }
		public static void PressKey(KeyCode key) { Input.PressKey(key); }
		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }

		public static void RegisterScene(string name, Action builder) { sceneNames.Add(name); builders[name] = builder; }

		public static void Print(string line) { Out.WriteLine(line); Out.Flush(); }

		// Ends every object and scene so that a new run starts clean.
		public static void Reset()
		{
			objects.Clear(); byOrder.Clear(); behaviours.Clear(); destroyQueue.Clear();
			sceneNames.Clear(); builders.Clear();
			pendingLevel = null; LoadedScene = ""; QuitRequested = false; Exceptions = 0;
			time = 0; fixedAccumulator = 0; building = false;
			Input.Reset(); GUI.Reset(); Physics.Reset(); Resources.Reset();
		}

		internal static void Register(GameObject go)
		{
			go.order = ++nextOrder;
			byOrder[go.order] = go;
			objects.Add(go);
		}

		internal static GameObject ByOrder(int order) { GameObject go; return byOrder.TryGetValue(order, out go) ? go : null; }

		// A prefab is an asset: not in the scene, never updated, never found.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			MakePrefab(go);
			return go;
		}
		internal static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			foreach (Component c in go.components) behaviours.Remove(c as MonoBehaviour);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.isPrefab) return;
			mb.order = ++nextOrder;
			behaviours.Add(mb);
			if (!building && c.gameObject.activeInHierarchy) Awake(mb);
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Invoke(mb, "Awake", null);
		}

		internal static void AwakePending(GameObject go)
		{
			if (building || go.isPrefab) return;
			foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour)))
				Awake((MonoBehaviour)c);
		}

		internal static GameObject Find(string name)
		{
			foreach (GameObject go in objects)
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		internal static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		internal static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

		// Messages are found by name whatever their parameters: a method without any gets no argument.
		internal static void Invoke(MonoBehaviour mb, string name, object arg)
		{
			Type t = mb.GetType();
			string key = t.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				m = null;
				for (Type s = t; s != null && m == null; s = s.BaseType)
					foreach (MethodInfo mi in s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
				methods[key] = m;
			}
			if (m == null) return;
			// As in the player, an exception ends only this call: it is printed and the frame goes on.
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Exceptions++;
				Print("exception: " + t.Name + "." + name + ": " + e.InnerException);
			}
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject go = original as GameObject;
			if (go == null) return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy = CloneTree(go, null, map);
			building = wasBuilding;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component src = pair.Key as Component;
				if (src == null || src is Transform) continue;
				CopyFields(src, (Component)pair.Value, map);
				((Component)pair.Value).AfterClone();
			}
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			AwakePending(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(parent == null ? src.name + "(Clone)" : src.name);
			copy.layer = src.layer; copy.tag = src.tag; copy.activeSelf = src.activeSelf;
			map[src] = copy;
			map[src.transform] = copy.transform;
			if (parent != null) { copy.transform.parentTransform = parent; parent.children.Add(copy.transform); }
			copy.transform.CopyPose(src.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				map[c] = copy.AddComponent(c.GetType());
			}
			foreach (Transform child in src.transform.children.ToArray())
				if (!child.gameObject.destroyed) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Copies every instance field of the component's type, private and non-serialized ones
		/// too. References to objects of the copied tree, held alone or in an Object array, are
		/// turned into their copies. Unity's Instantiate copies only serialized fields.
		/// </summary>
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			// The stand-in's own bookkeeping on MonoBehaviour is not copied.
			for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				if (t != typeof(MonoBehaviour))
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name.Contains("<gameObject>")) continue;
					object v = f.GetValue(src);
					Object o = v as Object;
					Object mapped;
					if (o != null && map.TryGetValue(o, out mapped)) v = mapped;
					Object[] list = v as Object[];
					if (list != null)
					{
						Object[] copy = (Object[])list.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy[i] != null && map.TryGetValue(copy[i], out mapped)) copy[i] = mapped;
						v = copy;
					}
					f.SetValue(dst, v);
				}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed || obj.destroyQueued) return;
			obj.destroyQueued = true;
			destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				objects.Remove(go);
				byOrder.Remove(go.order);
				return;
			}
			Component comp = obj as Component;
			if (comp != null && !(comp is Transform))
			{
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		internal static int LevelIndex(string name) { return sceneNames.IndexOf(name); }
		internal static void RequestLevel(string name) { pendingLevel = name; }
		internal static void RequestLevel(int index) { pendingLevel = sceneNames[index]; }

		// Unloads every object that was not kept, builds the scene, wakes its scripts, then tells every
		// script that the level was loaded.
		public static void LoadLevelNow(string name)
		{
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null && !go.keepOnLoad) DestroyNow(go);
			behaviours.RemoveAll(b => b.destroyed);
			LoadedScene = name;
			building = true;
			int first = nextOrder;
			try { builders[name](); }
			finally { building = false; }
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.order > first && mb.gameObject.activeInHierarchy) Awake(mb);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Invoke(mb, "OnLevelWasLoaded", LevelIndex(name));
			FlushDestroys();
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void Call(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Live(mb)) Invoke(mb, message, null);
		}

		// Sends a message to every live script, as the player does for OnApplicationPause.
		public static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Live(mb)) Invoke(mb, message, arg);
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || !mb.awoken || !Live(mb)) continue;
					mb.started = true;
					any = true;
					Invoke(mb, "Start", null);
				}
			}
		}

		// One frame of the player.
		public static void Frame()
		{
			if (QuitRequested) return;
			RunStarts();
			deltaTime = Physics.fixedDeltaTime;
			fixedAccumulator += frameTime;
			while (fixedAccumulator >= Physics.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Physics.fixedDeltaTime;
				Call("FixedUpdate");
				Physics.Step(objects, Physics.fixedDeltaTime);
			}
			deltaTime = frameTime;
			Call("Update");
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				Animation a = go.animation;
				if (a != null && a.enabled) a.Advance(frameTime);
				foreach (Component c in go.components.ToArray())
					if (c is AudioSource) ((AudioSource)c).Advance(frameTime);
			}
			Call("LateUpdate");
			// What was destroyed this frame is gone before anything is drawn.
			FlushDestroys();
			// OnGUI gets only a layout pass and a repaint pass each frame, whereas Unity also
			// calls it for each mouse and keyboard event.
			GUI.BeginFrame();
			Event.current.type = EventType.Layout;
			Call("OnGUI");
			GUI.BeginFrame();
			Event.current.type = EventType.Repaint;
			Call("OnGUI");
			Input.EndFrame();
			FlushDestroys();
			time += frameTime;
			if (pendingLevel != null && !QuitRequested) LoadLevelNow(pendingLevel);
		}
	}
}
