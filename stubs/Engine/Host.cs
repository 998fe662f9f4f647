// Stand-in for the Unity player loop, used by the host program (stubs/Player) and the tests:
// scene roots, Awake/Start/Update/OnGUI, coroutines, Invoke, deferred Destroy, mouse messages,
// key presses and scene loading by registered builders. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class Host
	{
		/// <summary>
		/// Every frame here advances game time by this fixed 1/30 second, whereas in the Unity
		/// player the length of a frame varies.
		/// </summary>
		public const float frame_time = 1f / 30f;

		/// <summary>Builders of the scenes by name; LoadScene runs the one of its name.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static TextWriter output = Console.Out;
		public static bool quit_requested;
		public static string data_path = string.Empty;
		public static string save_path = string.Empty;
		public static string active_scene = string.Empty;
		public static int frame_count;
		/// <summary>How many script exceptions were logged.</summary>
		public static int exceptions;
		public static float time;

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly HashSet<KeyCode> keys_pending = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keys_down = new HashSet<KeyCode>();
		internal static Vector3 mouse_position;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<GameObject, string[]>> mouse_messages = new List<KeyValuePair<GameObject, string[]>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string scene_to_load;
		static bool building;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		/// <summary>Forgets every object and pending call: a fresh player.</summary>
		public static void Reset()
		{
			roots.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			mouse_messages.Clear();
			keys_pending.Clear();
			keys_down.Clear();
			scene_to_load = null;
			active_scene = string.Empty;
			quit_requested = false;
			exceptions = 0;
			frame_count = 0;
			time = 0f;
			building = false;
		}

		public static void Log(string line)
		{
			output.WriteLine(line);
		}

		// ---- scenes ----

		/// <summary>Loads a scene at once, as the player does when it starts with it.</summary>
		public static bool OpenScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action builder))
			{
				Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			foreach (GameObject go in roots.ToArray())
			{
				if (!go.keep_on_load) DestroyNow(go);
			}
			active_scene = name;
			building = true;
			try
			{
				builder();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in roots.ToArray())
			{
				if (go.activeInHierarchy) Awaken(go);
			}
			return true;
		}

		internal static void RequestScene(string name)
		{
			scene_to_load = name;
		}

		/// <summary>Makes a template object outside every scene, for prefab fields.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			roots.Remove(go);
			go.is_prefab = true;
			return go;
		}

		public static bool IsInScene(GameObject go)
		{
			return go != null && roots.Contains(go.transform.root.gameObject);
		}

		public static IEnumerable<GameObject> Roots()
		{
			return roots.ToArray();
		}

		internal static void AddRoot(GameObject go)
		{
			if (!go.is_prefab) roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go)
		{
			roots.Remove(go);
		}

		internal static GameObject Find(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (GameObject root in roots.ToArray())
			{
				GameObject found = FindIn(root, parts[0]);
				if (found == null) continue;
				if (parts.Length == 1) return found;
				Transform t = found.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		static GameObject FindIn(GameObject go, string name)
		{
			if (!go.activeInHierarchy) return null;
			if (go.name == name) return go;
			foreach (Transform c in go.transform.children.ToArray())
			{
				GameObject found = FindIn(c.gameObject, name);
				if (found != null) return found;
			}
			return null;
		}

		// ---- frames ----

		public static void Frame()
		{
			frame_count++;
			time += frame_time;
			keys_down.Clear();
			keys_down.UnionWith(keys_pending);
			keys_pending.Clear();

			List<Behaviour> live = ActiveBehaviours();
			foreach (Behaviour b in live)
			{
				if (!b.awakened && Alive(b)) Awaken(b);
			}
			foreach (Behaviour b in live)
			{
				if (!b.started && b.enabled && Alive(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			var mouse = mouse_messages.ToArray();
			mouse_messages.Clear();
			foreach (var m in mouse) SendMouse(m.Key, m.Value);
			foreach (Behaviour b in live)
			{
				// FixedUpdate runs exactly once per frame here, while Unity runs it on its own
				// fixed timestep, so zero, one or several times in a frame.
				if (b.started && b.enabled && Alive(b)) Call(b, "FixedUpdate");
			}
			foreach (Behaviour b in live)
			{
				if (b.started && b.enabled && Alive(b)) Call(b, "Update");
			}
			foreach (Behaviour b in live)
			{
				// OnGUI is called once per frame here, while Unity calls it once for each GUI
				// event, so at least twice (layout and repaint) in a frame.
				if (b.started && b.enabled && Alive(b)) Call(b, "OnGUI");
			}
			StepCoroutines();
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.due > time + 1e-4f) continue;
				invokes.Remove(inv);
				if (inv.target) Call(inv.target, inv.method);
			}
			FlushDestroys();
			keys_down.Clear();
			if (scene_to_load != null)
			{
				string name = scene_to_load;
				scene_to_load = null;
				OpenScene(name);
			}
		}

		/// <summary>Sends OnApplicationQuit to every active script, as the player does when it ends.</summary>
		public static void ApplicationQuit()
		{
			foreach (Behaviour b in ActiveBehaviours())
			{
				if (b.awakened && Alive(b)) Call(b, "OnApplicationQuit");
			}
		}

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Wait(float seconds)
		{
			int n = Mathf.RoundToInt(seconds / frame_time);
			for (int i = 0; i < n && !quit_requested; i++) Frame();
		}

		static bool Alive(Behaviour b)
		{
			return !b.destroyed && b.go != null && b.go.activeInHierarchy;
		}

		static List<Behaviour> ActiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject root in roots.ToArray()) Collect(root, list);
			return list;
		}

		static void Collect(GameObject go, List<Behaviour> list)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is Behaviour b && !b.destroyed) list.Add(b);
			}
			foreach (Transform t in go.transform.children.ToArray()) Collect(t.gameObject, list);
		}

		// ---- lifecycle ----

		internal static void Awaken(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is Behaviour b && !b.awakened && !b.destroyed) Awaken(b);
			}
			foreach (Transform t in go.transform.children.ToArray()) Awaken(t.gameObject);
		}

		static void Awaken(Behaviour b)
		{
			b.awakened = true;
			Call(b, "Awake");
			if (b.enabled && Alive(b)) Call(b, "OnEnable");
		}

		internal static void OnComponentAdded(Component c)
		{
			if (!building && c is Behaviour b && IsInScene(c.go) && c.go.activeInHierarchy) Awaken(b);
		}

		internal static void OnActivated(GameObject go)
		{
			if (building || !IsInScene(go)) return;
			foreach (Behaviour b in ActiveIn(go))
			{
				if (!b.awakened) Awaken(b);
				else if (b.enabled) Call(b, "OnEnable");
			}
		}

		internal static void OnDeactivated(GameObject go)
		{
			if (!IsInScene(go)) return;
			foreach (Behaviour b in ActiveIn(go, true))
			{
				if (b.awakened && b.enabled) Call(b, "OnDisable");
			}
			coroutines.RemoveAll(c => c.owner.go == null || !c.owner.go.activeInHierarchy);
		}

		static List<Behaviour> ActiveIn(GameObject go, bool ignore_active = false)
		{
			List<Behaviour> list = new List<Behaviour>();
			if (ignore_active) CollectAll(go, list);
			else Collect(go, list);
			return list;
		}

		static void CollectAll(GameObject go, List<Behaviour> list)
		{
			if (!go.active_self) return;
			foreach (Component c in go.components)
			{
				if (c is Behaviour b && !b.destroyed) list.Add(b);
			}
			foreach (Transform t in go.transform.children) CollectAll(t.gameObject, list);
		}

		// ---- destroy ----

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			destroys.Add(new KeyValuePair<Object, float>(obj, time + delay));
		}

		static void FlushDestroys()
		{
			foreach (var d in destroys.ToArray())
			{
				if (d.Value > time + 1e-4f) continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				Transform p = go.transform.m_parent;
				if (p != null) p.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Transform)
			{
				DestroyNow(((Transform)obj).gameObject);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.go.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is Behaviour b && b.awakened)
			{
				if (b.enabled && c.go.activeInHierarchy) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			c.destroyed = true;
			coroutines.RemoveAll(r => r.owner == c);
			invokes.RemoveAll(i => i.target == c);
		}

		// ---- messages ----

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name == name && mi.GetParameters().Length <= 1)
					{
						m = mi;
						break;
					}
				}
			}
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a method by name (private too) if the object has it.</summary>
		public static object Call(Component target, string name, object arg = null)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
		public static void LogException(Exception e)
		{
			exceptions++;
			Log(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
		}

		internal static void SendMessage(GameObject go, string name, object arg)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed) Call(c, name, arg);
			}
		}

		static void SendMouse(GameObject go, string[] names)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (string name in names)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour b && b.enabled && !b.destroyed && go.activeInHierarchy) Call(b, name);
				}
			}
		}

		/// <summary>Queues mouse messages for the object; they are sent in the next frame.</summary>
		public static void Mouse(GameObject go, params string[] names)
		{
			mouse_messages.Add(new KeyValuePair<GameObject, string[]>(go, names));
		}

		public static void PressKey(KeyCode key)
		{
			keys_pending.Add(key);
		}

		public static void SetMouse(Vector3 screen_position)
		{
			mouse_position = screen_position;
		}

		// ---- invoke ----

		internal static void Invoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new Invocation { target = target, method = method, due = time + delay });
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			if (routine == null)
			{
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !co.owner || !co.owner.go.activeInHierarchy)
				{
					coroutines.Remove(co);
					continue;
				}
				if (co.waiting_for != null && !co.waiting_for.done) continue;
				if (co.wait_until >= 0f && time + 1e-4f < co.wait_until) continue;
				co.waiting_for = null;
				co.wait_until = -1f;
				Step(co);
				if (co.done) coroutines.Remove(co);
			}
		}

		static void Step(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					LogException(ex);
					co.stack.Clear();
					break;
				}
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is WaitForSeconds w)
				{
					co.wait_until = time + w.seconds;
				}
				else if (y is Coroutine other)
				{
					co.waiting_for = other;
				}
				else if (y is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				return;
			}
			co.done = true;
		}
	}
}
