// The host's scene-building helpers: they make objects with the game's components and wire their
// serialized fields the way a scene file would (see DESIGN.md, "Scene builders").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public static class Build
{
	const BindingFlags instance_fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>A new object carrying T, its serialized fields wired.</summary>
	public static T Make<T>(string name, Transform parent = null, float x = 0f, float y = 0f) where T : Component
	{
		return Add<T>(Obj(name, parent, x, y));
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		Wire(c);
		return c;
	}

	/// <summary>A template object outside the scene, with T wired, for prefab fields.</summary>
	public static T Prefab<T>(string name) where T : Component
	{
		return Add<T>(Host.Prefab(name));
	}

	/// <summary>
	/// Wires the serialized fields of a component that are still null: a field whose type is a
	/// component of an ancestor points at it; any other GameObject or component field gets a child
	/// named after the field, carrying that component, wired the same way. Prefab fields (pref_*)
	/// and lists are left to the scene builder.
	/// </summary>
	public static void Wire(Component c, int depth = 0)
	{
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(instance_fields))
			{
				if (!Serialized(f) || f.Name.StartsWith("pref") || f.GetValue(c) is UnityEngine.Object o && o != null) continue;
				Type ft = f.FieldType;
				if (ft == typeof(GameObject))
				{
					f.SetValue(c, Obj(f.Name, c.transform));
				}
				else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && depth < 6)
				{
					f.SetValue(c, Ancestor(c.transform, ft) ?? Child(c.transform, f.Name, ft, depth + 1));
				}
			}
		}
	}

	static bool Serialized(FieldInfo f)
	{
		if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(HideInInspector)) || f.IsNotSerialized) return false;
		return f.IsPublic || f.IsDefined(typeof(SerializeField));
	}

	static Component Ancestor(Transform t, Type type)
	{
		if (type == typeof(Transform)) return null;
		for (Transform p = t.parent; p != null; p = p.parent)
		{
			Component found = p.gameObject.GetComponent(type);
			if (found != null) return found;
		}
		return null;
	}

	static Component Child(Transform parent, string name, Type type, int depth)
	{
		GameObject go = Obj(name, parent);
		if (type == typeof(Transform)) return go.transform;
		Component c = go.AddComponent(type);
		Wire(c, depth);
		return c;
	}

	/// <summary>Objects with ButtonBase named as the listener's cases, under the listener.</summary>
	public static void Buttons(Component listener, params string[] names)
	{
		foreach (string name in names) Make<ButtonBase>(name, listener.transform);
	}

	/// <summary>Sets a field (private too) by name.</summary>
	public static void Set(object target, string field, object value)
	{
		FindField(target.GetType(), field).SetValue(target, value);
	}

	public static object Get(object target, string field)
	{
		return FindField(target.GetType(), field).GetValue(target);
	}

	/// <summary>The field's value as a list, to fill with objects.</summary>
	public static IList List(object target, string field)
	{
		return (IList)Get(target, field);
	}

	static FieldInfo FindField(Type type, string field)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, instance_fields | BindingFlags.Static);
			if (f != null) return f;
		}
		throw new MissingFieldException(type.Name, field);
	}

	/// <summary>A blank placeholder clip of the given name.</summary>
	public static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}
}
