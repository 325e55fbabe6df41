// Stand-in for the game engine's player loop (frames, messages, coroutines, destruction, scene loading), the core half of the host's handle on the engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// ---- host settings ----
		public static Action<string> SceneBuilder;
		public static List<string> SceneNames = new List<string>();
		public static bool LogEnabled;
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		static string s_PlayerPrefsPath;
		public static string PlayerPrefsPath
		{
			get { return s_PlayerPrefsPath; }
			set { s_PlayerPrefsPath = value; PlayerPrefs.Load(value); }
		}

		// ---- state ----
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, double>> s_PendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly List<MonoBehaviour> s_Deferred = new List<MonoBehaviour>();
		static int s_LoadDepth;
		static bool s_InFrame, s_InLoad;
		static string s_PendingLevel;
		static long s_Tick;

		// ---- frame ----
		public static void RunFrame(float dt)
		{
			s_InFrame = true;
			try
			{
				Input.BeginFrame();
				Time.Advance(dt);
				StartPass();
				float step = Time.fixedDeltaTime;
				while (step > 0f && Time.s_FixedTime + step <= Time.s_Time + 1e-6)
				{
					Time.s_FixedTime += step;
					Time.s_InFixed = true;
					try
					{
						foreach (MonoBehaviour mb in s_Behaviours.ToArray())
							if (IsRunning(mb)) Send(mb, "FixedUpdate");
						Physics.Step(step);
						ResumeWaiting<WaitForFixedUpdate>();
					}
					finally { Time.s_InFixed = false; }
				}
				StartPass();
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (IsRunning(mb)) Send(mb, "Update");
				ResumeCoroutines();
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (IsRunning(mb)) Send(mb, "LateUpdate");
				GUI.BeginFrame();
				// Each running behaviour gets one OnGUI call per frame here. The engine calls
				// OnGUI at least twice per frame, for a layout event and a repaint event, plus
				// once for each input event.
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (IsRunning(mb)) Send(mb, "OnGUI");
				GUI.EndFrame();
				ResumeWaiting<WaitForEndOfFrame>();
				RunPendingDestroys();
				if (s_PendingLevel != null)
				{
					string level = s_PendingLevel;
					s_PendingLevel = null;
					LoadScene(level);
				}
				Input.EndFrame();
			}
			finally { s_InFrame = false; }
			s_Objects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
		}

		static bool IsRunning(MonoBehaviour mb) { return mb.m_Started && mb.m_EnabledSent && !mb.m_Destroyed; }

		static void StartPass()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Started || !mb.m_EnabledSent || mb.m_Destroyed) continue;
				mb.m_Started = true;
				Send(mb, "Start");
			}
		}

		static void RunPendingDestroys()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				List<KeyValuePair<Object, double>> due = s_PendingDestroys.FindAll(p => p.Value <= Time.s_Time + 1e-6);
				if (due.Count == 0) return;
				s_PendingDestroys.RemoveAll(p => p.Value <= Time.s_Time + 1e-6);
				foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key);
			}
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name with 0 or 1 parameter, whatever their access, most derived first.
		static MethodInfo[] FindMethods(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			return s_Methods[(type, name)] = list.ToArray();
		}

		static readonly Dictionary<(Type, string), MethodInfo> s_NoArgMethods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo SelectMethod(Type type, string name, object arg)
		{
			if (arg != null) return SelectMethod(FindMethods(type, name), arg);
			if (!s_NoArgMethods.TryGetValue((type, name), out MethodInfo m)) s_NoArgMethods[(type, name)] = m = SelectMethod(FindMethods(type, name), null);
			return m;
		}

		static MethodInfo SelectMethod(MethodInfo[] methods, object arg)
		{
			if (arg != null)
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) return m;
				}
			foreach (MethodInfo m in methods) if (m.GetParameters().Length == 0) return m;
			if (arg == null)
				foreach (MethodInfo m in methods) if (!m.GetParameters()[0].ParameterType.IsValueType) return m;
			return null;
		}

		// Calls a message on one behaviour; what the script throws is logged, as the engine does. Returns false if it has no such method.
		internal static bool Send(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = SelectMethod(mb.GetType(), name, arg);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (Exception e) { LogException(e); }
			return true;
		}

		internal static void LogException(Exception e)
		{
			if (LogEnabled) Console.Error.WriteLine("Exception: " + e);
		}

		internal static void SendMessage(GameObject go, string name, object arg, SendMessageOptions options)
		{
			SendMessage(new List<GameObject> { go }, name, arg, options);
		}

		internal static void SendMessage(List<GameObject> targets, string name, object arg, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
			{
				if (go.m_Destroyed || go.m_IsPrefab || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_Destroyed && Send(mb, name, arg)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver && targets.Count > 0)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children.ToArray()) CollectTree(child.m_GameObject, list);
		}

		// ---- activation: Awake, OnEnable, OnDisable ----
		internal static void Register(MonoBehaviour mb)
		{
			s_Behaviours.Add(mb);
			if (s_LoadDepth > 0)
			{
				mb.m_Deferred = true;
				s_Deferred.Add(mb);
			}
		}

		// Brings the messages a behaviour has had in line with its state: Awake once its object is active,
		// OnEnable/OnDisable as it turns enabled-and-active or not. Deactivation stops its coroutines.
		internal static void Activate(MonoBehaviour mb)
		{
			if (mb.m_Deferred || mb.m_Destroyed || mb.m_GameObject.m_IsPrefab) return;
			bool active = mb.m_GameObject.activeInHierarchy;
			if (active && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Send(mb, "Awake");
			}
			bool want = mb.m_GameObject.activeInHierarchy && mb.m_Enabled && !mb.m_Destroyed;
			if (want && !mb.m_EnabledSent)
			{
				mb.m_EnabledSent = true;
				Send(mb, "OnEnable");
			}
			else if (!want && mb.m_EnabledSent)
			{
				mb.m_EnabledSent = false;
				Send(mb, "OnDisable");
			}
			if (!mb.m_GameObject.activeInHierarchy) StopCoroutines(mb);
		}

		internal static void RefreshTree(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			CollectTree(go, all);
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
					if (c is MonoBehaviour mb) Activate(mb);
		}

		// ---- coroutines ----
		internal static void Step(Coroutine c)
		{
			if (c.m_Done) return;
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (c.m_Done) return;
			if (!more)
			{
				c.m_Done = true;
				s_Coroutines.Remove(c);
				foreach (Coroutine waiter in s_Coroutines.ToArray())
					if (ReferenceEquals(waiter.m_Wait, c)) Step(waiter);
				return;
			}
			object wait = c.m_Routine.Current;
			c.m_Wait = wait;
			c.m_YieldFrame = Time.frameCount;
			c.m_YieldTick = ++s_Tick;
			if (wait is WaitForSeconds ws) c.m_WaitUntil = Time.s_Time + ws.m_Seconds;
		}

		internal static void Stop(Coroutine c)
		{
			c.m_Done = true;
			s_Coroutines.Remove(c);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in s_Coroutines.ToArray()) if (ReferenceEquals(c.m_Owner, mb)) Stop(c);
		}

		// Coroutines waiting on null, WaitForSeconds, a finished coroutine or a WWW resume after Update, a frame after they yielded at the earliest.
		static void ResumeCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done || c.m_YieldFrame >= Time.frameCount) continue;
				object w = c.m_Wait;
				bool ready;
				if (w is WaitForFixedUpdate || w is WaitForEndOfFrame) ready = false;
				else if (w is WaitForSeconds) ready = Time.s_Time + 1e-6 >= c.m_WaitUntil;
				else if (w is Coroutine child) ready = child.m_Done;
				else if (w is WWW www) ready = www.isDone;
				else ready = true;
				if (ready) Step(c);
			}
		}

		static void ResumeWaiting<T>()
		{
			long tick = ++s_Tick;
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (!c.m_Done && c.m_Wait is T && c.m_YieldTick < tick) Step(c);
		}

		// ---- destruction ----
		// GameObject: the whole hierarchy (OnDisable, then OnDestroy); component: just it.
		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = new List<GameObject>();
				CollectTree(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb && mb.m_EnabledSent && !g.m_IsPrefab)
						{
							mb.m_EnabledSent = false;
							Send(mb, "OnDisable");
						}
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed && !g.m_IsPrefab) Send(mb, "OnDestroy");
				go.m_Transform.SetParentRaw(null);
				foreach (GameObject g in all)
				{
					g.m_Destroyed = true;
					foreach (Component c in g.m_Components) Kill(c);
				}
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb && !comp.m_GameObject.m_IsPrefab)
				{
					if (mb.m_EnabledSent)
					{
						mb.m_EnabledSent = false;
						Send(mb, "OnDisable");
					}
					if (mb.m_Awoken) Send(mb, "OnDestroy");
				}
				comp.m_GameObject.m_Components.Remove(comp);
				Kill(comp);
			}
			else obj.m_Destroyed = true;
		}

		static void Kill(Component c)
		{
			c.m_Destroyed = true;
			if (c is MonoBehaviour mb)
			{
				mb.m_EnabledSent = false;
				StopCoroutines(mb);
			}
		}

		// ---- cloning ----
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original is null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
			if (source is null) return original.CloneAsset();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneObject(source, null, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component c && !(c is Transform))
				{
					if (c is Behaviour b) ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
					CopyFields(c, pair.Value, map, 0);
				}
			root.m_Name = source.m_Name + "(Clone)";
			root.m_Transform.m_LocalPosition = place ? position : source.m_Transform.position;
			root.m_Transform.m_LocalRotation = place ? rotation : source.m_Transform.rotation;
			List<GameObject> all = new List<GameObject>();
			CollectTree(root, all);
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
					if (c is MonoBehaviour mb) Activate(mb);
			return (Object)map[original];
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.m_Name);
			go.m_Tag = source.m_Tag;
			go.layer = source.layer;
			go.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = go;
			map[source.m_Transform] = go.m_Transform;
			Transform t = go.m_Transform;
			t.m_LocalPosition = source.m_Transform.m_LocalPosition;
			t.m_LocalRotation = source.m_Transform.m_LocalRotation;
			t.m_LocalScale = source.m_Transform.m_LocalScale;
			t.SetParentRaw(parent);
			foreach (Component c in source.m_Components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				map[c] = copy;
				if (copy is MonoBehaviour mb) Register(mb);
			}
			foreach (Transform child in source.m_Transform.m_Children) CloneObject(child.m_GameObject, t, map);
			return go;
		}

		static readonly HashSet<Type> s_CoreTypes = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		// Field by field, as the engine serializes: value types and strings copied, arrays and lists element-wise,
		// serializable classes deeply, references into the cloned hierarchy pointed at the clones, others kept.
		// Fields of other types (delegates, dictionaries, runtime objects) keep the fresh instance's initial value.
		static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
		{
			for (Type t = source.GetType(); t != null && !s_CoreTypes.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Fields of any access are copied, including private ones without
					// [SerializeField]. So a clone here starts with the source's values in those
					// fields. The engine's Instantiate copies only serialized fields (public ones
					// or those marked [SerializeField]), so such private fields keep the fresh
					// instance's initial values there.
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (TryCopy(f.GetValue(source), f.FieldType, map, depth, out object value)) f.SetValue(target, value);
				}
		}

		static bool TryCopy(object value, Type type, Dictionary<object, object> map, int depth, out object result)
		{
			result = value;
			if (!IsSerializable(type) || depth > 7) return false;
			if (value == null || value is string || type.IsValueType) return true;
			if (value is Object o)
			{
				if (map.TryGetValue(o, out object clone)) result = clone;
				return true;
			}
			if (value is Array array)
			{
				Type element = type.GetElementType();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
					if (TryCopy(array.GetValue(i), element, map, depth + 1, out object e)) copy.SetValue(e, i);
				result = copy;
				return true;
			}
			if (value is IList list)
			{
				Type element = type.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(TryCopy(item, element, map, depth + 1, out object e) ? e : null);
				result = copy;
				return true;
			}
			Type kind = value.GetType();
			object instance = kind.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(kind, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(kind);
			CopyFields(value, instance, map, depth + 1);
			result = instance;
			return true;
		}

		// What the engine serializes: value types, strings, engine objects, one-level arrays and List<T> of those,
		// and the game's [Serializable] classes (plain classes of the engine stand-in too).
		static bool IsSerializable(Type t)
		{
			// Every value type counts as serializable here, including the game's own structs that
			// lack [Serializable]. The engine serializes only built-in and engine value types,
			// plus custom structs marked [Serializable], so it would leave the other structs at
			// their defaults in a clone.
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType()) && !IsList(t.GetElementType());
			if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]) && !t.GetGenericArguments()[0].IsArray && !IsList(t.GetGenericArguments()[0]);
			if (!t.IsClass || t.IsAbstract || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t) || typeof(YieldInstruction).IsAssignableFrom(t)) return false;
			string ns = t.Namespace ?? "";
			if (t.Assembly == typeof(Object).Assembly && ns == "UnityEngine") return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System");
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		// ---- type names (GetComponent(string), AddComponent(string)) ----
		static readonly Dictionary<string, Type> s_TypeNames = new Dictionary<string, Type>();

		internal static Type FindComponentType(string name)
		{
			if (s_TypeNames.TryGetValue(name, out Type found)) return found;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name);
				if (t == null)
				{
					try { t = Array.Find(asm.GetTypes(), x => x.Name == name && typeof(Component).IsAssignableFrom(x)); }
					catch (ReflectionTypeLoadException) { }
				}
				if (t != null && typeof(Component).IsAssignableFrom(t)) return s_TypeNames[name] = t;
			}
			return null;
		}

		// ---- scenes ----
		internal static void RequestLoad(string name)
		{
			if (s_InFrame || s_InLoad) s_PendingLevel = name;
			else LoadScene(name);
		}

		// Destroys every object not kept by DontDestroyOnLoad, then has SceneBuilder build the scene;
		// Awake/OnEnable of what it adds are sent after it returns, in creation order.
		public static void LoadScene(string name)
		{
			bool wasInLoad = s_InLoad;
			s_InLoad = true;
			try { BuildScene(name); }
			finally { s_InLoad = wasInLoad; }
		}

		static void BuildScene(string name)
		{
			s_LoadDepth++;
			try
			{
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.m_Transform.m_Parent is null && !go.m_DontDestroy) DestroyNow(go);
				s_PendingDestroys.RemoveAll(p => p.Key.m_Destroyed);
				Time.s_LevelLoadTime = Time.s_Time;
				Application.loadedLevelName = name;
				// A name missing from SceneNames still builds through SceneBuilder here, with
				// loadedLevel set to -1. The engine refuses to load a scene that is not in the
				// build settings and logs an error instead.
				Application.loadedLevel = SceneNames.IndexOf(name);
				if (SceneBuilder != null) SceneBuilder(name);
			}
			finally { s_LoadDepth--; }
			if (s_LoadDepth > 0) return;
			MonoBehaviour[] deferred = s_Deferred.ToArray();
			s_Deferred.Clear();
			foreach (MonoBehaviour mb in deferred) mb.m_Deferred = false;
			foreach (MonoBehaviour mb in deferred) Activate(mb);
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Awoken && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Send(mb, "OnLevelWasLoaded", Application.loadedLevel);
		}

		// The app goes to the background (true) or comes back (false): OnApplicationPause to every active behaviour.
		public static void SetApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_EnabledSent && !mb.m_Destroyed) Send(mb, "OnApplicationPause", paused);
		}

		// The object and its children become a prefab: no messages, not found, cloned into live objects by Instantiate.
		public static void MakePrefab(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			CollectTree(go, all);
			foreach (GameObject g in all)
			{
				g.m_IsPrefab = true;
				foreach (Component c in g.m_Components)
					if (c is MonoBehaviour mb)
					{
						mb.m_EnabledSent = false;
						StopCoroutines(mb);
					}
			}
		}

		// Destroys everything without messages; clears prefs, time, the scene name and the input and GUI state.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			foreach (Coroutine c in s_Coroutines) c.m_Done = true;
			s_Coroutines.Clear();
			s_PendingDestroys.Clear();
			s_Deferred.Clear();
			s_LoadDepth = 0;
			s_InFrame = s_InLoad = false;
			s_PendingLevel = null;
			PlayerPrefs.DeleteAll();
			Time.Reset();
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Input.ResetState();
			GUI.ResetState();
			Physics.ResetState();
			Random.seed = 0;
			Prime31.PlayGameServices.ResetState();
			FB.Logout();
			Prime31.IAP.TestPaidProducts.Clear();
			Prime31.IAP.TestRestorableProducts.Clear();
			GameAnalyticsSDK.GameAnalytics.Events.Clear();
		}
	}
}
