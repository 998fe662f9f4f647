// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): names, Unity's "fake null" for destroyed objects, deferred Destroy,
// Instantiate as a deep clone of a hierarchy, components, activation and the messages Unity sends.
// Nothing is drawn; the frame loop lives in StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		internal string m_name = string.Empty;
		internal bool destroyed;

		public string name
		{
			get { return this is Component c && c.go != null ? c.go.m_name : m_name; }
			set { if (this is Component c && c.go != null) c.go.m_name = value; else m_name = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Gives only the name, unlike Unity, which appends the object's type in parentheses after
		/// it.
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		public static void Destroy(Object obj)
		{
			Host.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Host.Destroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks the whole hierarchy through its root even when obj sits on a child object,
			// whereas Unity logs a warning and leaves an object that is not a root unmarked.
			if (go != null) go.transform.root.gameObject.keep_on_load = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Instantiate(original, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active_self = true;
		internal bool is_prefab;
		internal bool keep_on_load;
		readonly Transform m_transform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_name = name;
			m_transform = new Transform();
			m_transform.go = this;
			components.Add(m_transform);
			Host.AddRoot(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active_self; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!active_self || destroyed) return false;
				Transform p = m_transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active_self == value) return;
			bool was = activeInHierarchy;
			active_self = value;
			if (!was && activeInHierarchy) Host.OnActivated(this);
			else if (was && !activeInHierarchy) Host.OnDeactivated(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Host.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T t) return t;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		/// <summary>
		/// Searches this object and then its children depth first without checking activation,
		/// unlike Unity, which by default skips components on inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in m_transform.children)
			{
				T t = child.gameObject.GetComponentInChildren<T>();
				if (t != null) return t;
			}
			return default(T);
		}

		public void SendMessage(string method_name)
		{
			Host.SendMessage(this, method_name, null);
		}

		public void SendMessage(string method_name, object value)
		{
			Host.SendMessage(this, method_name, value);
		}

		/// <summary>Finds an active scene object by name, or by a path such as "A/B".</summary>
		public static GameObject Find(string name)
		{
			return Host.Find(name);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return go.GetComponentInChildren<T>();
		}

		public void SendMessage(string method_name)
		{
			Host.SendMessage(go, method_name, null);
		}

		public void SendMessage(string method_name, object value)
		{
			Host.SendMessage(go, method_name, value);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool awakened;
		internal bool started;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (awakened && go != null && go.activeInHierarchy)
				{
					Host.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string method_name)
		{
			IEnumerator routine = (IEnumerator)Host.Call(this, method_name);
			return Host.StartCoroutine(this, routine);
		}

		public void Invoke(string method_name, float time)
		{
			Host.Invoke(this, method_name, time);
		}
	}

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float wait_until = -1f;
		internal Coroutine waiting_for;
		internal bool done;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is dropped and AddComponent reads no such attribute, so adding a component
		/// never adds the component it requires, which Unity does automatically.
		/// </summary>
		public RequireComponent(Type type)
		{
		}
	}
}
