// Stand-in for UnityEngine.GameObject: name, tag, active state, components, the finders and the messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		/// <summary>A prefab loaded from Resources: not in the scene, gets no messages.</summary>
		internal bool isAsset;
		private bool m_activeSelf = true;
		private readonly Transform m_transform;

		/// <summary>
		/// The tag is a plain field, so any string can be set; Unity throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.creatingAsset;
			m_transform = new Transform();
			Attach(m_transform);
			Engine.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }

		public GameObject gameObject { get { return this; } }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get { return m_activeSelf && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == m_activeSelf) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy) Engine.HierarchyActiveChanged(this, !was);
		}

		/// <summary>
		/// This only compares strings. Unity also reports an error when the tag is not defined in
		/// the project.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null) AddComponent(required.type);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		private void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type) return c;
			return null;
		}

		public Component[] GetComponents(Type type) { return components.FindAll(type.IsInstanceOfType).ToArray(); }

		public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

		public Component GetComponentInChildren(Type type)
		{
			foreach (Component c in GetComponentsInChildren(type, false)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		/// <summary>This object first, then its children depth first; inactive ones only when asked.</summary>
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(this, type, includeInactive, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
		}

		private static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeSelf) return;
			found.AddRange(go.GetComponents(type));
			foreach (Transform child in go.transform) Collect(child.gameObject, type, includeInactive, found);
		}

		/// <summary>An active object by name, or by a path such as "Root/Child".</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name != path[0] || !go.activeInHierarchy) continue;
				if (path.Length > 1 && go.transform.parent != null) continue;
				Transform found = path.Length == 1 ? go.transform : go.transform.Find(string.Join("/", path, 1, path.Length - 1));
				if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// An undefined tag gives an empty array here, and null from FindGameObjectWithTag, unlike
		/// Unity, which throws a UnityException. Objects match only while active in the hierarchy,
		/// in the order Engine.SceneObjects yields them.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Deliver(new[] { this }, methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> targets = new List<GameObject>();
			foreach (Transform t in transform.GetComponentsInChildren<Transform>()) targets.Add(t.gameObject);
			Deliver(targets, methodName, value, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> targets = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) targets.Add(t.gameObject);
			Deliver(targets, methodName, value, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

		private static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) received |= Engine.Invoke(mb, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
