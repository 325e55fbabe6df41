// Stand-in for the game engine's GameObject (UnityEngine), part of the engine stand-in for running the game's scripts without the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsPrefab;
		internal bool m_DontDestroy;
		internal string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineHost.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws a
		/// UnityException when the tag is not defined in the project's tag list.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		/// <summary>
		/// Any integer is stored as the layer in this stub, unlike Unity, which rejects a value
		/// outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (m_Transform.m_Parent is null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			EngineHost.RefreshTree(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			Type t = EngineHost.FindComponentType(type);
			return t == null ? null : GetComponent(t);
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components) if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in m_Transform.m_Children)
			{
				found = child.m_GameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components) if (c is T t) list.Add(t);
			foreach (Transform child in m_Transform.m_Children) child.m_GameObject.CollectInChildren(list, includeInactive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = EngineHost.FindComponentType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: no script class named '" + className + "'");
				return null;
			}
			return AddComponent(t);
		}
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_Transform;
			if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: " + componentType + " is not a component class");
				return null;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour mb)
			{
				EngineHost.Register(mb);
				EngineHost.Activate(mb);
			}
			return c;
		}

		public void SendMessage(string methodName) { EngineHost.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineHost.SendMessage(this, methodName, value, options); }
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			List<GameObject> targets = new List<GameObject>();
			for (Transform t = m_Transform; t is not null; t = t.m_Parent) targets.Add(t.m_GameObject);
			EngineHost.SendMessage(targets, methodName, value, options);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			List<GameObject> targets = new List<GameObject>();
			EngineHost.CollectTree(this, targets);
			EngineHost.SendMessage(targets, methodName, parameter, options);
		}

		// "/a/b" from a root object, "a/b" from any object named a, or any object named "name"; active and live only.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool fromRoot = name.StartsWith("/");
			int first = fromRoot ? 1 : 0;
			foreach (GameObject go in EngineHost.s_Objects)
			{
				if (!IsFindable(go) || go.m_Name != parts[first]) continue;
				if (fromRoot && go.m_Transform.m_Parent is not null) continue;
				Transform t = go.m_Transform;
				for (int i = first + 1; i < parts.Length && t is not null; i++) t = t.FindChild(parts[i]);
				if (t is not null && IsFindable(t.m_GameObject)) return t.m_GameObject;
			}
			return null;
		}
		static bool IsFindable(GameObject go) { return !go.m_Destroyed && !go.m_IsPrefab && go.activeInHierarchy; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}
}
