// The stand-in engine's player loop: it keeps the scene's objects and calls the scripts' own
// (private) lifecycle methods through reflection as Unity does: Awake when an object is created or
// first activated, OnEnable/OnDisable with activation, Start before the first Update, FixedUpdate at
// a fixed step of 0.02 s, Update, coroutines, Invoke, LateUpdate, and Destroy at the end of the
// frame. Box colliders whose bounds meet raise OnTriggerEnter/Stay/Exit after each FixedUpdate.
// Exceptions thrown by scripts are logged and the loop goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static partial class Runtime
	{
		internal enum Phase { Fixed, Update, EndOfFrame }

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		private class PendingDestroy
		{
			public Object target;
			public float time;
		}

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
		private static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
		private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		private static HashSet<KeyValuePair<Collider, Collider>> s_Contacts = new HashSet<KeyValuePair<Collider, Collider>>();
		internal static int s_Loading;
		private static float s_FixedAccumulator;

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static IEnumerable<GameObject> AllObjects()
		{
			return s_Objects.Where(go => !go.m_Destroyed && !go.m_IsAsset);
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		private static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.m_Children.ToArray())
				foreach (GameObject g in Subtree(child.gameObject))
					yield return g;
		}

		internal static MethodInfo FindMethod(Type type, string name, int preferredArgs)
		{
			string key = type.FullName + ":" + name + ":" + preferredArgs;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract).ToArray();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == preferredArgs) ?? candidates.FirstOrDefault();
			}
			s_Methods[key] = found;
			return found;
		}

		/// <summary>Calls a script's method by name; false if it has none.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasArg || arg != null ? 1 : 0);
			if (m == null) return false;
			object result = null;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
					args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				result = m.Invoke(mb, args);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			IEnumerator routine = result as IEnumerator;
			if (routine != null && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
			return true;
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed)
					received |= Call(mb, name, arg, arg != null);
			}
			return received;
		}

		private static void AwakeAndEnable(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.m_OnEnableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		private static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_OnEnableCalled) return;
			mb.m_OnEnableCalled = false;
			Call(mb, "OnDisable");
		}

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && s_Loading == 0) AwakeAndEnable(mb);
		}

		internal static void Activate(GameObject go)
		{
			if (s_Loading > 0 || !go.activeInHierarchy) return;
			foreach (GameObject g in Subtree(go).ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour) AwakeAndEnable((MonoBehaviour)c);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (GameObject g in Subtree(go).ToArray())
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					StopCoroutines(mb);
					Disable(mb);
				}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || s_Loading > 0 || !mb.gameObject.activeInHierarchy) return;
			if (mb.m_Enabled) AwakeAndEnable(mb);
			else Disable(mb);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner == mb) c.m_Done = true;
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (obj.m_DestroyQueued) return;
			obj.m_DestroyQueued = true;
			s_Destroys.Add(new PendingDestroy { target = obj, time = Time.time + t });
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				foreach (GameObject g in Subtree(go).ToArray())
				{
					foreach (Component c in g.m_Components.ToArray())
						DestroyComponent(c);
					g.m_Destroyed = true;
					s_Objects.Remove(g);
				}
				if (go.transform.m_Parent != null)
				{
					go.transform.m_Parent.m_Children.Remove(go.transform);
					go.transform.m_Parent = null;
				}
				return;
			}
			Component comp = (Component)obj;
			MonoBehaviour mb = comp as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb);
				Disable(mb);
			}
			DestroyComponent(comp);
			comp.gameObject.m_Components.Remove(comp);
		}

		private static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb);
				s_Invokes.RemoveAll(i => i.owner == mb);
				if (mb.m_Awoken) Call(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
		}

		private static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_IsAsset || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && mb.m_Enabled) list.Add(mb);
				}
			}
			return list;
		}

		private static void RunStarts()
		{
			for (;;)
			{
				List<MonoBehaviour> pending = Behaviours().Where(mb => mb.m_Awoken && !mb.m_Started).ToList();
				if (pending.Count == 0) return;
				foreach (MonoBehaviour mb in pending)
				{
					if (mb.m_Started || !mb.isActiveAndEnabled) continue;
					mb.m_Started = true;
					Call(mb, "Start");
				}
			}
		}

		private static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, name);
		}

		private static void RunCoroutines(Phase phase)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.Ready(phase)) c.Step();
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		private static void RunInvokes()
		{
			foreach (Invocation inv in s_Invokes.ToArray())
			{
				if (inv.time > Time.time || !s_Invokes.Contains(inv)) continue;
				if (inv.repeat > 0f) inv.time += inv.repeat;
				else s_Invokes.Remove(inv);
				if (!inv.owner.m_Destroyed && !Call(inv.owner, inv.method))
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}
		}

		private static void RunDestroys()
		{
			foreach (PendingDestroy d in s_Destroys.ToArray())
			{
				if (d.time > Time.time) continue;
				s_Destroys.Remove(d);
				DestroyNow(d.target);
			}
		}

		/// <summary>One frame of dt seconds of real time.</summary>
		internal static void Step(float dt)
		{
			Time.Advance(dt);
			RunStarts();
			s_FixedAccumulator += dt * Time.timeScale;
			// Each frame adds its raw dt, so a long frame runs every fixed step it covers. Unity
			// caps the time a frame counts at Time.maximumDeltaTime and so runs fewer steps after
			// a stall.
			while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.timeScale > 0f)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				Time.BeginFixed();
				CallAll("FixedUpdate");
				RunCoroutines(Phase.Fixed);
				Triggers();
				Time.EndFixed();
				RunStarts();
			}
			CallAll("Update");
			RunInvokes();
			RunCoroutines(Phase.Update);
			CallAll("LateUpdate");
			RunCoroutines(Phase.EndOfFrame);
			RunDestroys();
			Input.EndFrame();
		}

		private static void Triggers()
		{
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<Collider> colliders = FindObjects(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
			foreach (Collider a in colliders)
			{
				Rigidbody body = a.attachedRigidbody;
				if (body == null) continue;
				Bounds ba = a.bounds;
				foreach (Collider b in colliders)
				{
					if (b == a || b.attachedRigidbody == body || !(a.isTrigger || b.isTrigger)) continue;
					if (b.attachedRigidbody != null && now.Contains(new KeyValuePair<Collider, Collider>(b, a))) continue;
					if (ba.Intersects(b.bounds)) now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			foreach (var pair in now)
			{
				string message = s_Contacts.Contains(pair) || s_Contacts.Contains(new KeyValuePair<Collider, Collider>(pair.Value, pair.Key)) ? "OnTriggerStay" : "OnTriggerEnter";
				Touch(pair.Key, pair.Value, message);
			}
			foreach (var pair in s_Contacts)
				if (!now.Contains(pair) && !now.Contains(new KeyValuePair<Collider, Collider>(pair.Value, pair.Key)) && pair.Key && pair.Value
					&& pair.Key.gameObject.activeInHierarchy && pair.Value.gameObject.activeInHierarchy)
					Touch(pair.Key, pair.Value, "OnTriggerExit");
			s_Contacts = now;
		}

		private static void Touch(Collider a, Collider b, string message)
		{
			foreach (GameObject go in Receivers(a))
				if (go.activeInHierarchy && a.enabled && b.enabled) Send(go, message, b);
			foreach (GameObject go in Receivers(b))
				if (go.activeInHierarchy && a.enabled && b.enabled) Send(go, message, a);
		}

		private static IEnumerable<GameObject> Receivers(Collider c)
		{
			yield return c.gameObject;
			Rigidbody body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject) yield return body.gameObject;
		}

		/// <summary>Runs a scene's building with lifecycle calls held back, then wakes what it made as a scene load does.</summary>
		internal static void Load(Action build)
		{
			int first = s_Objects.Count;
			s_Loading++;
			try { build(); }
			finally { s_Loading--; }
			if (s_Loading > 0) return;
			foreach (GameObject go in s_Objects.Skip(first).ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToArray())
						if (c is MonoBehaviour) AwakeAndEnable((MonoBehaviour)c);
		}

		internal static void UnloadScene()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.m_Parent == null && !go.m_DontDestroy && !go.m_IsAsset) DestroyNow(go);
		}

		internal static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Awoken) Call(mb, message, arg, arg != null);
		}

		/// <summary>Forgets every object, as a new process would start.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Contacts.Clear();
			s_FixedAccumulator = 0f;
			s_Loading = 0;
		}
	}
}
