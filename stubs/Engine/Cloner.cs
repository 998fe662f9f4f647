// Stand-in for Unity's Instantiate: a deep clone of a GameObject hierarchy with new components of
// the same types and every field copied; references into the cloned hierarchy (also inside lists
// and arrays) point at the clones, other references are shared. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fields_of = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Vector3 position, Quaternion? rotation = null)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, null, map);
			foreach (var pair in map)
			{
				// Every instance field is copied here, private and non-serialized ones too, while
				// Unity's Instantiate copies only serialized fields and leaves the rest as the new
				// component's initializers set them.
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			clone.m_name = source.m_name + "(Clone)";
			clone.transform.localPosition = position;
			clone.transform.localScale = source.transform.localScale;
			clone.transform.localEulerAngles = rotation.HasValue ? rotation.Value.eulerAngles : source.transform.eulerAngles;
			Host.AddRoot(clone);
			if (clone.activeInHierarchy) Host.Awaken(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = Host.Prefab(source.m_name);
			go.is_prefab = false;
			go.active_self = source.active_self;
			go.tag = source.tag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localEulerAngles = source.transform.localEulerAngles;
			if (parent != null)
			{
				go.transform.m_parent = parent;
				parent.children.Add(go.transform);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				if (!child.destroyed) CloneTree(child.gameObject, go.transform, map);
			}
			return go;
		}

		static FieldInfo[] Fields(Type type)
		{
			if (fields_of.TryGetValue(type, out FieldInfo[] f)) return f;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!typeof(Delegate).IsAssignableFrom(fi.FieldType)) list.Add(fi);
				}
			}
			f = list.ToArray();
			fields_of[type] = f;
			return f;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo fi in Fields(from.GetType()))
			{
				fi.SetValue(to, Map(fi.GetValue(from), map));
			}
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Map(item, map));
				return copy;
			}
			return value;
		}
	}
}
