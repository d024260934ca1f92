// Stand-in for Unity's engine: Transform (hierarchy, positions and scales; euler angles are only stored).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Vector3 m_localScale = Vector3.one;
		internal Vector3 m_localEuler;

		internal Transform() { }

		public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
		public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

		public Vector3 position
		{
			get
			{
				if (m_parent == null) return m_localPosition;
				Vector3 pp = m_parent.position, ps = m_parent.lossyScale;
				return new Vector3(pp.x + ps.x * m_localPosition.x, pp.y + ps.y * m_localPosition.y, pp.z + ps.z * m_localPosition.z);
			}
			set
			{
				if (m_parent == null) { m_localPosition = value; return; }
				Vector3 pp = m_parent.position, ps = m_parent.lossyScale;
				m_localPosition = new Vector3(Div(value.x - pp.x, ps.x), Div(value.y - pp.y, ps.y), Div(value.z - pp.z, ps.z));
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				if (m_parent == null) return m_localScale;
				Vector3 ps = m_parent.lossyScale;
				return new Vector3(ps.x * m_localScale.x, ps.y * m_localScale.y, ps.z * m_localScale.z);
			}
		}

		public Vector3 eulerAngles
		{
			get => m_parent == null ? m_localEuler : m_parent.eulerAngles + m_localEuler;
			set => m_localEuler = m_parent == null ? value : value - m_parent.eulerAngles;
		}

		// World position and lossy scale in one walk up the parents.
		internal void GetWorld(out Vector3 pos, out Vector3 scale)
		{
			if (m_parent == null) { pos = m_localPosition; scale = m_localScale; return; }
			m_parent.GetWorld(out var pp, out var ps);
			pos = new Vector3(pp.x + ps.x * m_localPosition.x, pp.y + ps.y * m_localPosition.y, pp.z + ps.z * m_localPosition.z);
			scale = new Vector3(ps.x * m_localScale.x, ps.y * m_localScale.y, ps.z * m_localScale.z);
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		// Keeps world position, scale and angles, as Unity does.
		public Transform parent
		{
			get => m_parent;
			set
			{
				var p = value;
				if (p == m_parent) return;
				for (var a = p; a != null; a = a.m_parent)
					if (a == this) { Debug.LogError("Cannot make " + name + " a child of itself"); return; }

				bool wasActive = m_go.activeInHierarchy;
				Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
				m_parent?.m_children.Remove(this);
				m_parent = p;
				p?.m_children.Add(this);
				position = pos;
				if (p == null) m_localScale = scale;
				else
				{
					Vector3 ps = p.lossyScale;
					m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				}
				eulerAngles = euler;
				if (m_go.activeInHierarchy != wasActive) Lifecycle.RefreshSubtree(m_go);
			}
		}

		public int childCount => m_children.Count;
		public Transform GetChild(int index) => m_children[index];

		// Direct child by name; "a/b" walks down a path.
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				Transform found = null;
				foreach (var c in t.m_children)
					if (c.m_go.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name) => Find(name);
	}
}
