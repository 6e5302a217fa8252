// Stand-in for UnityEngine.Object: names, Instantiate (deep copy of a hierarchy with references
// re-pointed inside the copy), Destroy at the end of the frame, the Find family, and the Unity rule
// that a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] internal bool m_DestroyQueued;
		[NonSerialized] private int m_InstanceID = ++s_NextID;
		private static int s_NextID;
		internal string m_Name = "";

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}


		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			Object o = other as Object;
			return o != null ? this == o : false;
		}

		public override int GetHashCode() { return m_InstanceID; }

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original, null, false);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent, false);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate<T>(original, position, rotation, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			Object copy = Instantiate((Object)original, parent, true, position, rotation);
			return (T)copy;
		}

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null, false);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, null, true, position, rotation);
		}

		private static Object Instantiate(Object original, Transform parent, bool place, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceComponent != null)
				source = sourceComponent.gameObject;
			// Only GameObjects and Components are cloned in this stub, so any other Object throws
			// here. Unity's Instantiate also copies other objects, such as a ScriptableObject.
			if (source == null)
				throw new ArgumentException("Only GameObjects and Components can be instantiated here.");

			var map = new Dictionary<Object, Object>();
			GameObject copy = Cloner.CloneHierarchy(source, map);
			copy.name = source.name + "(Clone)";
			if (parent != null)
				copy.transform.SetParent(parent, false);
			if (place)
			{
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			Runtime.Activate(copy);
			if (sourceComponent != null)
				return map[sourceComponent];
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Runtime.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return Runtime.FindObjects(type).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Runtime.FindObjects(typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Runtime.FindObjects(type).ToArray();
		}
	}

	/// <summary>The deep copy behind Instantiate.</summary>
	internal static partial class Cloner
	{
		internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			var pairs = new List<KeyValuePair<GameObject, GameObject>>();
			GameObject root = CopyObjects(source, null, map, pairs);
			foreach (var pair in pairs)
			{
				foreach (Component c in pair.Key.m_Components)
				{
					if (c is Transform) continue;
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					map[c] = copy;
					pair.Value.Attach(copy);
				}
			}
			foreach (var pair in pairs)
				foreach (Component c in pair.Key.m_Components)
					CopyFields(c, map[c], map);
			return root;
		}

		private static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<GameObject, GameObject>> pairs)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform);
			copy.m_ActiveSelf = source.m_ActiveSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			pairs.Add(new KeyValuePair<GameObject, GameObject>(source, copy));
			if (parent != null)
				copy.transform.SetParent(parent, false);
			foreach (Transform child in source.transform.m_Children)
				CopyObjects(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(Transform) && f.Name == "m_Children") continue;
					if (t == typeof(Transform) && f.Name == "m_Parent") continue;
					object value;
					if (CopyValue(f.GetValue(from), map, out value))
						f.SetValue(to, value);
				}
			}
		}

		// Copies a serialized value as Unity would; false where Unity keeps the new object's own value.
		private static bool CopyValue(object value, Dictionary<Object, Object> map, out object result)
		{
			result = value;
			// A null field stays null in the clone. For a field whose type is a plain
			// [Serializable] class, Unity's serializer keeps no null and gives the clone a new
			// default instance instead.
			if (value == null) return true;
			Object uo = value as Object;
			if (!ReferenceEquals(uo, null))
			{
				Object mapped;
				if (map.TryGetValue(uo, out mapped)) result = mapped;
				return true;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string) return true;
			if (value is Delegate) return type.Assembly == typeof(Object).Assembly;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item;
					CopyValue(array.GetValue(i), map, out item);
					copy.SetValue(item, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object element in (IList)value)
				{
					object item;
					CopyValue(element, map, out item);
					list.Add(item);
				}
				result = list;
				return true;
			}
			if (type.IsValueType) return true;
			if (type.IsSerializable || type.Assembly == typeof(Object).Assembly)
			{
				result = Activator.CreateInstance(type, true);
				CopyFields(value, result, map);
				return true;
			}
			return false;
		}
	}
}
