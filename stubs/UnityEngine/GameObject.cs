// Stand-in for Unity's engine: the object model (GameObject, Component, Behaviour, MonoBehaviour).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>(4);
		internal readonly Transform ownTransform;
		internal bool activeSelfValue = true;
		internal readonly bool isAsset;

		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws when a tag is set that
		/// the project has not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is stored here with no range check, while Unity allows only layers 0 to 31 and
		/// reports an error for other values.
		/// </summary>
		public int layer { get; set; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			isAsset = EngineLoop.CreatingAssets;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			EngineLoop.RegisterObject(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform current = ownTransform; current != null; current = current.parentTransform)
					if (!current.owner.activeSelfValue) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			Transform parent = ownTransform.parentTransform;
			bool parentActive = parent == null || parent.owner.activeInHierarchy;
			activeSelfValue = value;
			if (parentActive && !destroyed) Lifecycle.RefreshSubtree(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return ownTransform;
			Component component = (Component)Activator.CreateInstance(type, true);
			component.owner = this;
			components.Add(component);
			if (!isAsset) EngineLoop.RegisterComponent(component);
			if (component is MonoBehaviour) Lifecycle.Refresh((MonoBehaviour)component);
			return component;
		}

		public T GetComponent<T>()
		{
			for (int i = 0; i < components.Count; i++)
				if (components[i] is T) return (T)(object)components[i];
			return default(T);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			Collect(this, includeInactive || activeInHierarchy, includeInactive, result);
			return result.ToArray();
		}

		private static void Collect<T>(GameObject gameObject, bool active, bool includeInactive, List<T> result)
		{
			if (!active) return;
			foreach (Component component in gameObject.components)
				if (component is T) result.Add((T)(object)component);
			foreach (Transform child in gameObject.ownTransform.children)
				Collect(child.owner, includeInactive || child.owner.activeSelfValue, includeInactive, result);
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (destroyed || !activeInHierarchy) return;
			Component[] snapshot = components.ToArray();
			foreach (Component component in snapshot)
			{
				if (!(component is MonoBehaviour)) continue;
				MonoBehaviour behaviour = (MonoBehaviour)component;
				if (!behaviour.destroyed) Messages.Send(behaviour, methodName, value);
			}
		}

		public static GameObject Find(string name)
		{
			List<GameObject> objects = EngineLoop.sceneObjects;
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject gameObject = objects[i];
				if (!gameObject.destroyed && gameObject.name == name && gameObject.activeInHierarchy) return gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that no object carries gives an empty array here, with no check that the tag is
		/// defined, unlike Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> result = new List<GameObject>();
			List<GameObject> objects = EngineLoop.sceneObjects;
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject gameObject = objects[i];
				if (!gameObject.destroyed && gameObject.tag == tag && gameObject.activeInHierarchy) result.Add(gameObject);
			}
			return result.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.ownTransform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		// Called on each component made by Instantiate, after its references were remapped.
		protected internal virtual void OnCloned() { }
		// Engine bookkeeping that a MemberwiseClone must not carry over.
		internal virtual void ResetBookkeeping() { }
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				EnabledChanged();
			}
		}

		internal virtual void EnabledChanged() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledCalled;
		private Messages messageMethods;

		internal Messages MessageMethods
		{
			get
			{
				if (messageMethods == null) messageMethods = Messages.For(GetType());
				return messageMethods;
			}
		}

		internal override void EnabledChanged()
		{
			Lifecycle.Refresh(this);
		}

		internal override void ResetBookkeeping()
		{
			awoken = started = enabledCalled = false;
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.AddInvoke(this, methodName, time);
		}
	}
}
