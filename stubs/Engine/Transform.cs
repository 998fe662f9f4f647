// Stand-in for UnityEngine.Transform: parent and ordered children; world position is the parent's
// position plus the parent's world scale times the local position (rotation is kept, not applied).
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local_position = Vector3.zero;
		Vector3 local_scale = Vector3.one;
		Vector3 local_euler = Vector3.zero;

		public Vector3 localPosition
		{
			get { return local_position; }
			set { local_position = value; }
		}

		public Vector3 position
		{
			get
			{
				if (m_parent == null) return local_position;
				return m_parent.position + Vector3.Scale(m_parent.lossyScale, local_position);
			}
			set
			{
				if (m_parent == null)
				{
					local_position = value;
					return;
				}
				Vector3 s = m_parent.lossyScale;
				Vector3 d = value - m_parent.position;
				local_position = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Vector3 localScale
		{
			get { return local_scale; }
			set { local_scale = value; }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? local_scale : Vector3.Scale(m_parent.lossyScale, local_scale); }
		}

		public Vector3 localEulerAngles
		{
			get { return local_euler; }
			set { local_euler = value; }
		}

		public Vector3 eulerAngles
		{
			// World angles here are the plain sum of local angles up the parent chain and are not
			// wrapped into 0 to 360, unlike Unity, which composes rotations as quaternions.
			get { return m_parent == null ? local_euler : m_parent.eulerAngles + local_euler; }
			set { local_euler = m_parent == null ? value : value - m_parent.eulerAngles; }
		}

		public void Rotate(Vector3 euler)
		{
			local_euler += euler;
		}

		public void Translate(Vector3 translation)
		{
			// Moves in world axes here, unlike Unity, whose Translate without a Space argument
			// moves along the object's own rotated axes.
			position += translation;
		}

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return m_parent == null ? this : m_parent.root; }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool world_position_stays)
		{
			if (p == m_parent) return;
			Vector3 world = position;
			Vector3 scale = lossyScale;
			bool was_active = go.activeInHierarchy;
			if (m_parent != null) m_parent.children.Remove(this);
			else Host.RemoveRoot(go);
			m_parent = p;
			if (p != null) p.children.Add(this);
			else Host.AddRoot(go);
			if (world_position_stays)
			{
				position = world;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				local_scale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (!was_active && go.activeInHierarchy) Host.OnActivated(go);
			else if (was_active && !go.activeInHierarchy) Host.OnDeactivated(go);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>Finds a child by name, or a descendant by a path such as "A/B".</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
				{
					if (c.name == part && !c.destroyed)
					{
						next = c;
						break;
					}
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}
	}
}
