// The engine stand-in's run time and its driver for the host and the tests: the object registry,
// Unity's message order, coroutines, the frame loop, scene loading, assets, input and 2D overlaps.
// It does what Unity does for these scripts and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Step advances time by this same amount on every frame, so delta time is fixed here,
		/// unlike Unity's, which follows the real frame.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invoker> invokers = new List<Invoker>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Component, Component)> contacts = new HashSet<(Component, Component)>();
		static string pendingScene;
		static int building;
		static List<Component> built = new List<Component>();

		/// <summary>Frames run since the world was reset.</summary>
		public static int Frame { get; private set; }
		/// <summary>Every error logged (Debug.LogError and exceptions in messages), for tests.</summary>
		public static readonly List<string> Errors = new List<string>();
		public static Scene ActiveScene { get; private set; }
		public static bool QuitRequested { get; internal set; }

		class Invoker { public MonoBehaviour owner; public MethodInfo method; public float next, rate; }
		static readonly List<(int, Action)> later = new List<(int, Action)>();

		/// <summary>Runs an outside service's callback on a later frame, never inside the call that asked.</summary>
		public static void Later(Action action) { later.Add((Frame, action)); }

		#region Driver
		/// <summary>Registers a scene's builder; the order of registration is the build order.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			if (!sceneBuilders.ContainsKey(name)) sceneOrder.Add(name);
			sceneBuilders[name] = builder;
		}

		/// <summary>Registers an asset under a Resources path such as "Skins/sk000".</summary>
		public static void RegisterAsset(string path, Object asset)
		{
			if (string.IsNullOrEmpty(asset.name)) asset.name = path.Substring(path.LastIndexOf('/') + 1);
			ApplyDefaults(asset, 0);
			assets[path] = asset;
		}

		/// <summary>Every live object, in creation order (not prefabs).</summary>
		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		/// <summary>Makes an object and its children a prefab asset: out of every scene, never active, only copied.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (Transform t in Walk(go.transform).ToList())
			{
				t.gameObject.asset = true;
				objects.Remove(t.gameObject);
			}
			return go;
		}

		/// <summary>Loads a scene at once (the host's first scene).</summary>
		public static void Boot(string scene) { LoadNow(scene); }

		/// <summary>Builds objects outside a scene load: no message is sent until EndBuild.</summary>
		public static void BeginBuild() { building++; }
		public static void EndBuild()
		{
			if (--building > 0) return;
			List<Component> made = built;
			built = new List<Component>();
			foreach (Component c in made) Defaults(c);
			foreach (GameObject root in made.Select(c => Root(c.gameObject)).Distinct().ToList())
				Refresh(root);
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Step(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds / FrameTime)); }

		/// <summary>Puts the finger down (or moves it) at a screen position, or lifts it.</summary>
		public static void SetFinger(bool down, Vector2 position) { Input.SetFinger(down, position); }
		public static void PressKey(KeyCode key) { Input.PressKey(key); }

		public static void SendPause(bool paused) { Broadcast("OnApplicationPause", paused); }
		public static void SendQuit() { Broadcast("OnApplicationQuit"); PlayerPrefs.Save(); }

		/// <summary>Destroys the whole world and clears what the stand-in keeps, for the next test.</summary>
		public static void Reset(string dataPath)
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); invokers.Clear(); toDestroy.Clear(); loads.Clear();
			sceneOrder.Clear(); sceneBuilders.Clear(); assets.Clear(); contacts.Clear(); Errors.Clear();
			later.Clear(); Services.Reset();
			pendingScene = null; building = 0; built.Clear(); Frame = 0; QuitRequested = false;
			ActiveScene = default(Scene);
			SceneManager.ClearHandlers();
			Time.Reset();
			Input.Reset();
			Application.Reset(dataPath);
			PlayerPrefs.Reload();
		}
		#endregion

		#region Registry and messages
		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			if (building > 0) { built.Add(c); return; }
			Defaults(c);
			Refresh(c.gameObject);
		}

		/// <summary>Serialized defaults for the game's scripts; the stand-in's own components set theirs.</summary>
		static void Defaults(Component c)
		{
			if (c.GetType().Assembly != typeof(Engine).Assembly) ApplyDefaults(c, 0);
		}

		static GameObject Root(GameObject go)
		{
			Transform t = go.transform;
			while (t.parent != null) t = t.parent;
			return t.gameObject;
		}

		/// <summary>Sends Awake, OnEnable and OnDisable as the objects' active and enabled states now ask.</summary>
		internal static void Refresh(GameObject go)
		{
			if (building > 0 || !Object.Alive(go)) return;
			foreach (Transform t in Walk(go.transform).ToList())
			{
				GameObject g = t.gameObject;
				foreach (Component c in g.components.ToArray())
				{
					// State behaviours are entered as soon as the animator is active and enabled,
					// and exited as soon as it stops, with blank state info. Unity calls them
					// during its animation update with the real state's info.
					if (c is Animator animator && !g.m_Destroyed) animator.Run(g.activeInHierarchy && animator.enabled);
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.m_Destroyed || g.m_Destroyed) continue;
					bool active = g.activeInHierarchy;
					if (active && !b.awoken)
					{
						b.awoken = true;
						Send(b, "Awake");
					}
					if (b.m_Destroyed) continue;
					active = g.activeInHierarchy;
					bool on = active && b.enabled;
					if (on && !b.enableSent)
					{
						b.enableSent = true;
						Send(b, "OnEnable");
					}
					else if (!on && b.enableSent)
					{
						b.enableSent = false;
						Send(b, "OnDisable");
					}
					if (!active) coroutines.RemoveAll(co => co.owner == b);
				}
			}
		}

		internal static IEnumerable<Transform> Walk(Transform t)
		{
			yield return t;
			foreach (Transform c in t.children.ToArray())
				foreach (Transform d in Walk(c)) yield return d;
		}

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			methods[(type, name)] = m;
			return m;
		}

		internal static void Send(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		internal static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && b.enableSent && !b.m_Destroyed && !go.m_Destroyed) yield return b;
		}

		static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour b in Live()) Send(b, message, args);
		}
		#endregion

		#region Frame
		public static void Step()
		{
			Frame++;
			Time.Advance(FrameTime);
			Input.BeginFrame();
			foreach (MonoBehaviour b in Live())
				if (!b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.lastFrame != Frame && !(c.waitingOn is WaitForEndOfFrame) && Time.time >= c.resumeAt - 0.0001f) Resume(c);
			foreach (Invoker i in invokers.ToArray())
				if (Object.Alive(i.owner) && Time.time >= i.next - 0.0001f)
				{
					i.next += i.rate;
					try { i.method.Invoke(i.owner, null); } catch (TargetInvocationException e) { LogException(e.InnerException); }
				}
			foreach ((int frame, Action action) in later.ToArray())
				if (frame < Frame)
				{
					later.Remove((frame, action));
					try { action(); } catch (Exception e) { LogException(e); }
				}
			// FixedUpdate is never sent. Contacts are checked here once per frame, after Update,
			// coroutines and invokes, whereas Unity runs physics and its trigger and collision
			// messages before Update.
			Physics();
			foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "LateUpdate");
			// OnGUI gets one call per frame. Unity calls it once per GUI event, so at least for
			// layout and for repaint.
			foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "OnGUI");
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.waitingOn is WaitForEndOfFrame) Resume(c);
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			coroutines.RemoveAll(c => c.done || !Object.Alive(c.owner));
			invokers.RemoveAll(i => !Object.Alive(i.owner));
			foreach (AsyncOperation op in loads.ToArray())
			{
				if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
				else if (op.allowSceneActivation)
				{
					loads.Remove(op);
					LoadNow(op.sceneName);
					op.progress = 1f;
					op.isDone = true;
				}
			}
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadNow(s);
			}
			// PlayerPrefs.Save runs at the end of every frame. Unity by default writes prefs only
			// when Save is called or at quit.
			PlayerPrefs.Save();
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			c.stack.Push(routine);
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, object value)
		{
			MethodInfo m = Method(owner.GetType(), name);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			int given = value == null ? 0 : 1;
			if (m.GetParameters().Length != given)
			{
				Debug.LogError("Failed to call function " + name + " of class " + owner.GetType().Name + "\nCalling function " + name + " with " + given + " parameter but the function requires " + m.GetParameters().Length + ".");
				return null;
			}
			return StartCoroutine(owner, (IEnumerator)m.Invoke(owner, given == 0 ? null : new[] { value }), name);
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == owner && c.methodName == name) c.done = true;
		}

		static void Resume(Coroutine c)
		{
			c.lastFrame = Frame;
			c.waitingOn = null;
			c.resumeAt = 0;
			while (c.stack.Count > 0)
			{
				if (!Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); c.done = true; return; }
				if (c.done) return;
				if (!moved) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction cy && !cy.keepWaiting)) { c.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				c.waitingOn = y;
				return;
			}
			c.done = true;
		}

		internal static void InvokeRepeating(MonoBehaviour owner, string name, float time, float rate)
		{
			invokers.Add(new Invoker { owner = owner, method = Method(owner.GetType(), name), next = Time.time + time, rate = rate });
		}
		#endregion

		#region Destroy and copies
		internal static void DestroyLater(Object obj)
		{
			if (Object.Alive(obj) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in Walk(go.transform).Reverse().ToList())
				{
					foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c);
					t.gameObject.m_Destroyed = true;
					objects.Remove(t.gameObject);
				}
				if (go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
			}
			else if (obj is Component comp)
			{
				DestroyComponent(comp);
				comp.gameObject.components.Remove(comp);
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour b)
			{
				if (b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
				if (b.awoken) Send(b, "OnDestroy");
				coroutines.RemoveAll(co => co.owner == b);
			}
			c.m_Destroyed = true;
		}

		internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			building++;
			GameObject copy = CopyTree(source, null, map, pairs);
			copy.name = source.name + "(Clone)";
			foreach ((Component from, Component to) in pairs) CopyFields(from, to, map, 0);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			building--;
			if (building > 0) built.AddRange(Walk(copy.transform).SelectMany(t => t.gameObject.components));
			else Refresh(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = source.tag;
			go.activeSelf = source.activeSelf;
			Transform st = source.transform, t = go.transform;
			t.localPosition = st.localPosition; t.localScale = st.localScale; t.localEulerAngles = st.localEulerAngles;
			if (st is RectTransform sr && t is RectTransform r) { r.anchoredPosition = sr.anchoredPosition; r.sizeDelta = sr.sizeDelta; }
			if (parent != null) { t.m_Parent = parent; parent.children.Add(t); }
			map[source] = go;
			map[st] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = go.AttachCopy(c.GetType());
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform child in st.children) CopyTree(child.gameObject, t, map, pairs);
			return go;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						yield return f;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				if (f.Name != "m_Name") f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (depth > 7 || t.IsPrimitive || t.IsEnum || v is string) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (v is IList list && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in list) n.Add(CopyValue(e, map, depth + 1));
				return n;
			}
			if (t.IsValueType)
			{
				if (t.Namespace == "UnityEngine") return v;
				object boxed = Activator.CreateInstance(t);
				CopyFields(v, boxed, map, depth + 1);
				return boxed;
			}
			if (IsSerializableClass(t))
			{
				object n = Activator.CreateInstance(t, true);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return v;
		}

		/// <summary>Unity's serialized defaults: null strings "", null arrays and lists empty, null [Serializable] classes new.</summary>
		internal static void ApplyDefaults(object o, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in SerializedFields(o.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(o);
				if (t == typeof(string)) { if (v == null) f.SetValue(o, ""); }
				else if (t.IsArray)
				{
					if (v == null) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
					else if (!typeof(Object).IsAssignableFrom(t.GetElementType()) && !t.GetElementType().IsPrimitive)
						foreach (object e in (Array)v) if (e != null && !e.GetType().IsValueType) ApplyDefaults(e, depth + 1);
				}
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { if (v == null) f.SetValue(o, Activator.CreateInstance(t)); }
				else if (IsSerializableClass(t))
				{
					if (v == null) { v = Activator.CreateInstance(t, true); f.SetValue(o, v); }
					ApplyDefaults(v, depth + 1);
				}
				else if (t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Namespace != "UnityEngine" && t.IsDefined(typeof(SerializableAttribute), false))
				{
					ApplyDefaults(v, depth + 1);
					f.SetValue(o, v);
				}
			}
		}
		#endregion

		#region Scenes and assets
		internal static int BuildIndex(string name) { return sceneOrder.IndexOf(name); }

		internal static void LoadLater(string name) { pendingScene = name; }

		internal static AsyncOperation LoadAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { sceneName = name };
			loads.Add(op);
			return op;
		}

		static void LoadNow(string name)
		{
			if (!sceneBuilders.TryGetValue(name, out Action builder))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (Object.Alive(go) && go.transform.parent == null && !go.persistent) DestroyNow(go);
			contacts.RemoveWhere(p => !Object.Alive(p.Item1) || !Object.Alive(p.Item2));
			ActiveScene = new Scene(name, BuildIndex(name));
			Time.LevelLoaded();
			BeginBuild();
			builder();
			EndBuild();
			SceneManager.RaiseLoaded(ActiveScene);
		}

		internal static Object Asset(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }

		internal static T[] Assets<T>(string folder) where T : Object
		{
			return assets.Where(kv => kv.Key.StartsWith(folder + "/") && kv.Key.IndexOf('/', folder.Length + 1) < 0 && kv.Value is T)
				.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => (T)kv.Value).ToArray();
		}
		#endregion

		#region Camera and physics
		internal static Camera MainCamera()
		{
			foreach (GameObject go in objects)
				if (go.tag == "MainCamera" && go.activeInHierarchy)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
			return null;
		}

		/// <summary>World box of a collider: position plus scaled offset, size scaled (flips applied).</summary>
		internal static Rect Box(BoxCollider2D c)
		{
			// Rotation is ignored, so the box stays aligned to the axes, where Unity's
			// BoxCollider2D turns with its transform.
			Vector3 s = c.transform.lossyScale, p = c.transform.position;
			float w = Math.Abs(c.size.x * s.x), h = Math.Abs(c.size.y * s.y);
			float cx = p.x + c.offset.x * s.x, cy = p.y + c.offset.y * s.y;
			return new Rect(cx - w / 2, cy - h / 2, w, h);
		}

		internal static bool Overlap(Rect a, Rect b)
		{
			return a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height;
		}

		/// <summary>
		/// Only BoxCollider2D takes part, and layers and Unity's layer collision matrix are not
		/// consulted.
		/// </summary>
		static void Physics()
		{
			List<BoxCollider2D> all = new List<BoxCollider2D>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is BoxCollider2D b && b.enabled && !b.m_Destroyed) all.Add(b);
			Dictionary<BoxCollider2D, Rect> boxes = all.ToDictionary(c => c, Box);
			HashSet<(Component, Component)> now = new HashSet<(Component, Component)>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy || go.GetComponent<Rigidbody2D>() == null) continue;
				HashSet<Transform> body = new HashSet<Transform>(Walk(go.transform));
				foreach (BoxCollider2D a in all.Where(c => body.Contains(c.transform)))
					foreach (BoxCollider2D b in all)
						if (!body.Contains(b.transform) && Overlap(boxes[a], boxes[b])) now.Add((a, b));
			}
			foreach ((Component a, Component b) in now)
				if (!contacts.Contains((a, b))) Contact(a, b, true);
			foreach ((Component a, Component b) in contacts)
				if (!now.Contains((a, b))) Contact(a, b, false);
			contacts = now;
		}

		static void Contact(Component a, Component b, bool enter)
		{
			bool trigger = ((BoxCollider2D)a).isTrigger || ((BoxCollider2D)b).isTrigger;
			// Solid pairs get only OnCollisionEnter2D, with no OnCollisionStay2D or
			// OnCollisionExit2D. Triggers get no OnTriggerStay2D. Bodies are never pushed apart,
			// unlike in Unity's physics.
			if (!trigger && !enter) return;
			string message = trigger ? (enter ? "OnTriggerEnter2D" : "OnTriggerExit2D") : "OnCollisionEnter2D";
			Tell(a.gameObject, message, trigger ? (object)b : new Collision2D(b.gameObject));
			Tell(b.gameObject, message, trigger ? (object)a : new Collision2D(a.gameObject));
		}

		static void Tell(GameObject go, string message, object arg)
		{
			if (!Object.Alive(go) || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.enableSent && Object.Alive(mb)) Send(mb, message, arg);
		}
		#endregion
	}
}
