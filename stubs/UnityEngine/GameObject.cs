// Stand-in for UnityEngine.GameObject, Component and Behaviour: components, active flags, tag and
// layer, Find by name or path, FindWithTag, SendMessage and BroadcastMessage by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_DontDestroy;
		private Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, components.Any(t => typeof(RectTransform).IsAssignableFrom(t) || t.Namespace == "UnityEngine.UI"))
		{
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t))
					AddComponent(t);
		}

		internal GameObject(string name, bool rect)
		{
			m_Name = name;
			m_Transform = rect ? new RectTransform() : new Transform();
			Attach(m_Transform);
			Runtime.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.gameObject.m_ActiveSelf) return false;
				return !m_IsAsset && !m_Destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) Runtime.Activate(this);
			else if (was && !now) Runtime.Deactivate(this);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in m_Transform.m_Children.ToArray())
				child.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		/// <summary>
		/// Only compares strings in this stub; Unity reports an error when the tag is not defined
		/// in the project.
		/// </summary>
		public bool CompareTag(string value) { return tag == value; }

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			// Asking for a Transform type returns the existing transform instead of adding one,
			// and a plain Transform is never replaced by a RectTransform, as Unity does when a
			// RectTransform is added.
			if (typeof(RectTransform).IsAssignableFrom(type) || typeof(Transform).IsAssignableFrom(type))
				return m_Transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1 })
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
			Runtime.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components)
				if (!c.m_Destroyed && c is T) found.Add((T)(object)c);
			foreach (Transform child in go.m_Transform.m_Children)
				Collect(child.gameObject, includeInactive, found);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Runtime.AllObjects())
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--)
				{
					t = t.m_Parent;
					match = t != null && t.name == path[i];
				}
				if (match && (!name.StartsWith("/") || t.m_Parent == null)) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null here, and an empty array from
			// FindGameObjectsWithTag, unlike Unity, which throws for a tag not set up in the
			// project.
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}


		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Runtime.AllObjects().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = activeInHierarchy && Runtime.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in GetComponentsInChildren<Transform>().Select(t => t.gameObject).ToArray())
				received |= Runtime.Send(go, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public partial class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public bool CompareTag(string value) { return m_GameObject.tag == value; }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
	}

	public partial class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Runtime.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
	}
}
