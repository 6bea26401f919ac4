// Stand-in for the Unity engine (UnityEngine): Engine is not Unity's; it is the host's part, the loop the engine
// runs (messages, coroutines, Invoke, Instantiate copies, destroys, scene loads) and what the host sets up
// (scene builders, resources, input, serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static int s_AssetMode;
		static int s_Deferring;
		static readonly List<GameObject> s_Scene = new List<GameObject>();
		static readonly List<Behaviour> s_Deferred = new List<Behaviour>();
		static readonly List<Behaviour> s_ToStart = new List<Behaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static readonly List<string> s_SceneOrder = new List<string>();
		internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		internal static string s_PendingLevel;

		/// <summary>Seconds of unscaled time one frame takes.</summary>
		public static float FrameTime = 1f / 60f;
		/// <summary>Every line the game logged (Debug, print), the URLs it opened, the page calls it made.</summary>
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static readonly List<string> ExternalCalls = new List<string>();
		/// <summary>The web page the game runs in (the host sets it): it gets each page call, after it is recorded.</summary>
		public static Action<string> Page;
		/// <summary>Exceptions thrown by the game's messages; like Unity, the loop logs them and goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool Echo = true;

		class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Time; public float Repeat; }

		// ---- the host's part ----

		/// <summary>Registers a scene by name; its index is the registration order (the build settings).</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!s_Scenes.ContainsKey(name)) s_SceneOrder.Add(name);
			s_Scenes[name] = build;
		}

		/// <summary>Makes an object loadable with Resources.Load(path).</summary>
		public static void RegisterResource(string path, Object obj) { s_Resources[path] = obj; }

		/// <summary>Builds a prefab: the objects made inside are assets, not in the scene, and get no messages.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			s_AssetMode++;
			try { return build(); }
			finally { s_AssetMode--; }
		}

		/// <summary>Builds live objects as a scene load would: Awake and OnEnable run once all are made and set.</summary>
		public static void Build(Action build)
		{
			s_Deferring++;
			try { build(); }
			finally
			{
				if (--s_Deferring == 0) AwakeDeferred();
			}
		}

		/// <summary>Sets a field (any access, declared anywhere in the type's bases), as the scene's serialized data would.</summary>
		public static void Set(object target, string field, object value)
		{
			FieldInfo f = FindField(target.GetType(), field);
			if (f == null) throw new MissingFieldException(target.GetType().Name, field);
			f.SetValue(target, value);
		}
		public static object Get(object target, string field)
		{
			FieldInfo f = FindField(target.GetType(), field);
			if (f == null) throw new MissingFieldException(target.GetType().Name, field);
			return f.GetValue(target);
		}
		static FieldInfo FindField(Type t, string field)
		{
			for (; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			return null;
		}

		/// <summary>Loads the first scene, as the player does when it starts.</summary>
		public static void Start(string scene)
		{
			Application.DoLoadLevel(scene);
		}

		/// <summary>Sets the pointer: screen position (origin bottom left) and whether a button (0 left, 1 right, 2 middle) is held.</summary>
		public static void Pointer(float x, float y, bool pressed, int button = 0)
		{
			Input.s_MousePosition = new Vector3(x, y, 0f);
			Input.s_Mouse[button] = pressed;
		}

		/// <summary>A scripted click at a GUI position (origin top left) for the next frame's OnGUI: GUI.Button there returns true.</summary>
		public static void ClickGUI(float x, float y) { GUI.s_Click = new Vector2(x, y); }

		/// <summary>The player goes to the background (true) or comes back (false): OnApplicationPause to every live behaviour.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>()) Call(b, "OnApplicationPause", paused);
		}

		/// <summary>The player quits: OnApplicationQuit to every live behaviour, then the prefs are written.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>()) Call(b, "OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		/// <summary>Runs frames: fixed steps with physics, Start, Update, coroutines, Invoke, LateUpdate, OnGUI, destroys, a pending level load.</summary>
		public static void Frame()
		{
			float dt = FrameTime * Time.timeScale;
			Time.s_DeltaTime = dt;
			Time.s_Time += dt;
			Time.s_TimeSinceLevelLoad += dt;
			Time.s_Realtime += FrameTime;
			Time.s_FrameCount++;
			RunStarts();
			Time.s_FixedAccumulator += dt;
			// There is no maximumDeltaTime cap here, so a long FrameTime or a large timeScale runs
			// every fixed step the accumulator holds. Unity clamps a frame's delta time, which
			// limits both deltaTime and the number of FixedUpdate steps.
			while (Time.s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				Time.s_FixedAccumulator -= Time.fixedDeltaTime;
				Time.s_FixedTime += Time.fixedDeltaTime;
				float keep = Time.s_DeltaTime;
				Time.s_DeltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.s_DeltaTime = keep;
			}
			RunStarts();
			Broadcast("Update");
			RunCoroutines();
			RunInvokes();
			Broadcast("LateUpdate");
			GUI.s_Labels.Clear();
			Broadcast("OnGUI");
			GUI.s_Click = null;
			RunDestroys();
			Input.EndFrame();
			if (s_PendingLevel != null)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				Application.DoLoadLevel(level);
				// What the loaded scene's wake-up destroys goes before the next frame, as in the engine.
				RunDestroys();
			}
		}
		public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }
		public static void RunSeconds(float seconds) { Run(Mathf.CeilToInt(seconds / FrameTime)); }

		/// <summary>Clears the world and the engine's state: no objects, scenes, resources, input, logs; time zero; prefs in memory only.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Scene.ToArray()) Kill(go);
			s_Scene.Clear(); s_Deferred.Clear(); s_ToStart.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear();
			s_Scenes.Clear(); s_SceneOrder.Clear(); s_Resources.Clear();
			Log.Clear(); OpenedUrls.Clear(); ExternalCalls.Clear(); Errors.Clear();
			s_PendingLevel = null; s_Deferring = 0; s_AssetMode = 0;
			Application.s_LoadedLevel = -1; Application.s_LoadedLevelName = "";
			Time.Reset(); Input.Reset(); GUI.s_Click = null; GUI.s_Labels.Clear();
			PlayerPrefs.Reset(null);
			Physics.Reset();
		}

		// ---- the engine's loop ----

		internal static IEnumerable<GameObject> SceneObjects() { return s_Scene.ToArray(); }

		/// <summary>Live components of a type on active objects (enabled ones only for behaviours).</summary>
		internal static List<T> Live<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in s_Scene)
			{
				if (!go.m_Active || go.m_Destroyed) continue;
				foreach (Component c in go.m_Components)
				{
					T t = c as T;
					if (t != null && !c.m_Destroyed && (!(c is Behaviour) || ((Behaviour)c).m_Enabled)) found.Add(t);
				}
			}
			return found;
		}

		internal static void Register(GameObject go)
		{
			if (!go.m_Asset) s_Scene.Add(go);
		}

		internal static void Added(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || c.m_GameObject.m_Asset) return;
			if (s_Deferring > 0) s_Deferred.Add(b);
			else if (c.m_GameObject.m_Active) Wake(b);
		}

		static void AwakeDeferred()
		{
			while (s_Deferred.Count > 0)
			{
				Behaviour[] list = s_Deferred.ToArray();
				s_Deferred.Clear();
				foreach (Behaviour b in list)
					if (!b.m_Destroyed && b.m_GameObject.m_Active) Wake(b);
			}
		}

		static void Wake(Behaviour b)
		{
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				Call(b, "Awake", null);
			}
			if (b.m_Enabled && b.m_GameObject.m_Active && !b.m_OnEnabled && !b.m_Destroyed)
			{
				b.m_OnEnabled = true;
				Call(b, "OnEnable", null);
				if (!b.m_Started && !s_ToStart.Contains(b)) s_ToStart.Add(b);
			}
		}

		static void Sleep(Behaviour b)
		{
			if (!b.m_OnEnabled) return;
			b.m_OnEnabled = false;
			Call(b, "OnDisable", null);
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (go.m_Asset) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				if (go.m_Active)
				{
					if (s_Deferring > 0 && !b.m_Awoken) { if (!s_Deferred.Contains(b)) s_Deferred.Add(b); }
					else Wake(b);
				}
				else
				{
					Sleep(b);
					if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.m_GameObject == null || b.m_GameObject.m_Asset || !b.m_GameObject.m_Active || !b.m_Awoken) return;
			if (b.m_Enabled) Wake(b); else Sleep(b);
		}

		static void RunStarts()
		{
			while (s_ToStart.Count > 0)
			{
				Behaviour[] list = s_ToStart.ToArray();
				s_ToStart.Clear();
				foreach (Behaviour b in list)
				{
					if (b.m_Started || b.m_Destroyed || !b.m_Enabled || !b.m_GameObject.m_Active) continue;
					b.m_Started = true;
					Call(b, "Start", null);
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
			{
				if (b.m_Destroyed || !b.m_Enabled || !b.m_GameObject.m_Active || !b.m_Started) continue;
				Call(b, message, null);
			}
		}

		/// <summary>Sends a message to every behaviour of an object, enabled or not (as SendMessage and collisions do).</summary>
		internal static bool Send(GameObject go, string message, object arg)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_Destroyed || Method(b.GetType(), message) == null) continue;
				any = true;
				Call(b, message, arg);
			}
			return any;
		}

		internal static MethodInfo Method(Type t, string name)
		{
			string key = t.FullName + "::" + name;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (Type k = t; k != null && m == null; k = k.BaseType)
				foreach (MethodInfo candidate in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethod) { m = candidate; break; }
			s_Methods[key] = m;
			return m;
		}

		internal static object Invoke(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return null;
			return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
		}

		static void Call(Behaviour b, string message, object arg)
		{
			MethodInfo m = Method(b.GetType(), message);
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
				// Any message that returns an IEnumerator becomes a coroutine here, including
				// Update, LateUpdate and OnGUI, so a new one starts on every call. Unity runs only
				// some messages, such as Start and the collision messages, as coroutines, and logs
				// an error for Update.
				if (r is IEnumerator && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, (IEnumerator)r, message);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			c.m_Name = name;
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.m_Routine.MoveNext()) { c.m_Done = true; return; }
			}
			catch (Exception e) { c.m_Done = true; Report(e); return; }
			c.m_Wait = c.m_Routine.Current;
			WaitForSeconds w = c.m_Wait as WaitForSeconds;
			if (w != null) c.m_WaitUntil = Time.time + w.m_Seconds;
		}

		static bool Ready(Coroutine c)
		{
			object w = c.m_Wait;
			if (w is WaitForSeconds) return Time.time >= c.m_WaitUntil;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			if (w is IAsyncWait) return ((IAsyncWait)w).isDone;
			// Any other yielded value resumes at the next frame's coroutine pass. This includes
			// null, WaitForEndOfFrame and WaitForFixedUpdate, so the last two behave like null
			// here, unlike Unity, which resumes them at the end of the same frame or after the
			// next fixed step.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
				if (Ready(c)) Step(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner == owner && (name == null || c.m_Name == name)) c.m_Done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			InvokeEntry e = new InvokeEntry();
			e.Owner = owner; e.Method = method; e.Time = Time.time + time; e.Repeat = repeat;
			s_Invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(e => e.Owner == owner && (method == null || e.Method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_Invokes.Exists(e => e.Owner == owner && e.Method == method);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.Owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
				if (Time.time < e.Time || !e.Owner.m_GameObject.m_Active) continue;
				if (e.Repeat > 0f) e.Time += e.Repeat; else s_Invokes.Remove(e);
				// When the behaviour has no method of that name, Call returns without a word and a
				// one-shot entry is simply dropped. Unity logs an error that the invoked method
				// couldn't be called.
				Call(e.Owner, e.Method, null);
			}
		}

		// ---- destroy ----

		internal static void DestroyLater(Object obj, float t)
		{
			if (obj == null) return;
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
			{
				if (Time.time < d.Value) continue;
				s_Destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			// Destroying a Transform kills its whole GameObject in this stub. Unity refuses to
			// destroy a Transform component and logs an error instead.
			if (go != null) Kill(go);
			else if (c is Transform) Kill(c.m_GameObject);
			else if (c != null)
			{
				Behaviour b = c as Behaviour;
				if (b != null) { Sleep(b); if (b.m_Awoken) Call(b, "OnDestroy", null); }
				c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else obj.m_Destroyed = true;
		}

		static void Kill(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Transform child in go.transform) Kill(child.gameObject);
			foreach (Component c in go.m_Components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null) { Sleep(b); if (b.m_Awoken) Call(b, "OnDestroy", null); }
				if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null);
				c.m_Destroyed = true;
			}
			if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
			go.m_Destroyed = true;
			s_Scene.Remove(go);
		}

		// ---- scenes ----

		internal static bool HasScene(string name) { return s_Scenes.ContainsKey(name); }

		internal static void LoadScene(string name)
		{
			foreach (GameObject go in s_Scene.ToArray())
				if (!go.m_DontDestroy && go.transform.m_Parent == null) Kill(go);
			Time.s_TimeSinceLevelLoad = 0f;
			Build(s_Scenes[name]);
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (b.m_Awoken) Call(b, "OnLevelWasLoaded", Application.loadedLevel);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original as GameObject ?? (original is Component ? ((Component)original).m_GameObject : null);
			if (sourceGo == null)
			{
				Object copy = (Object)CopyPlain(original, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			s_Deferring++;
			int assetMode = s_AssetMode;
			s_AssetMode = 0;
			GameObject root;
			try
			{
				root = CloneTree(sourceGo, map);
				root.name = sourceGo.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				if (place) { root.transform.position = position; root.transform.rotation = rotation; }
			}
			finally
			{
				s_AssetMode = assetMode;
				if (--s_Deferring == 0) AwakeDeferred();
			}
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			map[source] = go;
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_Active = source.m_Active;
			Transform st = source.transform, t = go.transform;
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
				go.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.m_Parent = t;
				t.m_Children.Add(cc.transform);
			}
			foreach (Component c in go.m_Components) Added(c);
			return go;
		}

		static bool IsStub(Type t)
		{
			string a = t.Assembly.GetName().Name;
			return a == "UnityEngine" || a == "Plugins";
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
			if (IsStub(f.DeclaringType)) return true;
			if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) return false;
			Type t = f.FieldType;
			if (t.IsArray) t = t.GetElementType();
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
			// Any value type passes here, as does any class marked serializable, such as a
			// Dictionary, which CopyValue hands over as the same instance. Unity serializes
			// neither a Dictionary nor a struct lacking [Serializable], so in Unity such clone
			// fields keep their field initializers.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || t.IsSerializable;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			// A null field stays null in the clone here. Unity's serializer gives a fresh default
			// instance to a null field of a serializable plain class.
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(CopyValue(item, map));
				return list;
			}
			if (t.IsClass && t != typeof(string) && t.IsSerializable && !IsStub(t) && !(v is Delegate) && t.Assembly != typeof(object).Assembly)
				return CopyPlain(v, map);
			return v;
		}

		static object CopyPlain(object v, Dictionary<object, object> map)
		{
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
			for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, f.Name == "m_Destroyed" ? false : t == typeof(Object) ? f.GetValue(v) : CopyValue(f.GetValue(v), map));
			return copy;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null) return t;
			}
			return null;
		}
	}
}
