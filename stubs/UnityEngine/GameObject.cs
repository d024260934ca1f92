// Stand-in for Unity's engine: the object model (GameObject, Component, Behaviour, MonoBehaviour).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>(4);
		internal readonly Transform m_transform;
		internal bool m_activeSelf = true;
		internal readonly bool m_isAsset;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			m_isAsset = EngineLoop.CreatingAssets;
			m_transform = new Transform();
			m_transform.m_go = this;
			m_components.Add(m_transform);
			EngineLoop.RegisterObject(this);
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_activeSelf;

		public bool activeInHierarchy
		{
			get
			{
				for (var t = m_transform; t != null; t = t.m_parent)
					if (!t.m_go.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			var p = m_transform.m_parent;
			bool parentActive = p == null || p.m_go.activeInHierarchy;
			m_activeSelf = value;
			if (parentActive && !m_destroyed) Lifecycle.RefreshSubtree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_go = this;
			m_components.Add(c);
			if (!m_isAsset) EngineLoop.RegisterComponent(c);
			if (c is MonoBehaviour mb) Lifecycle.Refresh(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			var comps = m_components;
			for (int i = 0; i < comps.Count; i++)
				if (comps[i] is T t) return t;
			return default;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var result = new List<T>();
			Collect(this, includeInactive || activeInHierarchy, includeInactive, result);
			return result.ToArray();
		}

		static void Collect<T>(GameObject go, bool active, bool includeInactive, List<T> result)
		{
			if (!active) return;
			foreach (var c in go.m_components)
				if (c is T t) result.Add(t);
			foreach (var child in go.m_transform.m_children)
				Collect(child.m_go, includeInactive || child.m_go.m_activeSelf, includeInactive, result);
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (m_destroyed || !activeInHierarchy) return;
			var comps = m_components.ToArray();
			foreach (var c in comps)
				if (c is MonoBehaviour b && !b.m_destroyed) Messages.Send(b, methodName, value);
		}

		public static GameObject Find(string name)
		{
			var objs = EngineLoop.s_sceneObjects;
			for (int i = 0; i < objs.Count; i++)
			{
				var go = objs[i];
				if (!go.m_destroyed && go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var result = new List<GameObject>();
			var objs = EngineLoop.s_sceneObjects;
			for (int i = 0; i < objs.Count; i++)
			{
				var go = objs[i];
				if (!go.m_destroyed && go.tag == tag && go.activeInHierarchy) result.Add(go);
			}
			return result.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_go;

		public GameObject gameObject => m_go;
		public Transform transform => m_go.m_transform;
		public override string name { get => m_go.name; set => m_go.name = value; }

		public T GetComponent<T>() => m_go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);

		// Called on each component made by Instantiate, after its references were remapped.
		protected internal virtual void OnCloned() { }
		// Engine bookkeeping that a MemberwiseClone must not carry over.
		internal virtual void ResetBookkeeping() { }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get => m_enabled;
			set { if (m_enabled == value) return; m_enabled = value; EnabledChanged(); }
		}

		internal virtual void EnabledChanged() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_enabledCalled;
		Messages m_msgs;
		internal Messages Msgs => m_msgs ??= Messages.For(GetType());

		internal override void EnabledChanged() => Lifecycle.Refresh(this);
		internal override void ResetBookkeeping() { m_awoken = m_started = m_enabledCalled = false; }

		public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time);
	}
}
