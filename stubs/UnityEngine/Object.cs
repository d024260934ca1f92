// Stand-in for Unity's engine: the Object base (null-on-destroy, Instantiate with reference remapping,
// Destroy, FindObjectsOfType), ScriptableObject and the serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get => m_name; set => m_name = value; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

		public static void Destroy(Object obj, float t = 0f) => EngineLoop.ScheduleDestroy(obj, t);

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var result = new List<T>();
			var objs = EngineLoop.s_sceneObjects;
			for (int i = 0; i < objs.Count; i++)
			{
				var go = objs[i];
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (go is T g) { result.Add(g); continue; }
				var comps = go.m_components;
				for (int j = 0; j < comps.Count; j++)
					if (comps[j] is T t) result.Add(t);
			}
			return result.ToArray();
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	// Instantiate: copies a whole GameObject hierarchy and points references inside it at the copies.
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		public static Object Clone(Object original)
		{
			if (ReferenceEquals(original, null) || original.m_destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return CloneHierarchy(go, null);
			if (original is Component c)
			{
				var map = NewMap();
				CloneHierarchy(c.gameObject, map);
				return map[c];
			}
			var copy = (Object)CloneShallow(original);
			copy.m_destroyed = false;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static Dictionary<Object, Object> NewMap() => new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);

		static readonly Func<object, object> CloneShallow = (Func<object, object>)Delegate.CreateDelegate(typeof(Func<object, object>),
			typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic));

		static GameObject CloneHierarchy(GameObject original, Dictionary<Object, Object> map)
		{
			map ??= NewMap();
			var created = new List<GameObject>();
			var root = CopyNode(original, null, map, created);
			root.name = original.name + "(Clone)";
			root.m_transform.m_localPosition = original.m_transform.position;

			foreach (var go in created)
				foreach (var comp in go.m_components)
					if (!(comp is Transform)) Remap(comp, map);
			foreach (var go in created)
				foreach (var comp in go.m_components)
					if (!(comp is Transform)) comp.OnCloned();

			if (!root.m_isAsset)
				foreach (var go in created)
					foreach (var comp in go.m_components)
						EngineLoop.RegisterComponent(comp);
			Lifecycle.ActivateSubtree(root);
			return root;
		}

		static GameObject CopyNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
		{
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_activeSelf = src.m_activeSelf;
			created.Add(go);
			map[src] = go;
			var st = src.m_transform;
			var t = go.m_transform;
			map[st] = t;
			t.m_localPosition = st.m_localPosition;
			t.m_localScale = st.m_localScale;
			t.m_localEuler = st.m_localEuler;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			foreach (var comp in src.m_components)
			{
				if (comp is Transform) continue;
				var copy = (Component)CloneShallow(comp);
				copy.m_go = go;
				copy.m_destroyed = false;
				copy.ResetBookkeeping();
				go.m_components.Add(copy);
				map[comp] = copy;
			}
			foreach (var child in st.m_children)
				CopyNode(child.m_go, t, map, created);
			return go;
		}

		static FieldInfo[] FieldsOf(Type type)
		{
			if (s_fields.TryGetValue(type, out var fields)) return fields;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) break;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ft = f.FieldType;
					if (ft.IsValueType || ft == typeof(string) || typeof(Delegate).IsAssignableFrom(ft)) continue;
					list.Add(f);
				}
			}
			fields = list.ToArray();
			s_fields[type] = fields;
			return fields;
		}

		static void Remap(Component comp, Dictionary<Object, Object> map)
		{
			foreach (var f in FieldsOf(comp.GetType()))
			{
				object v = f.GetValue(comp);
				if (v == null) continue;
				if (v is Object o)
				{
					if (map.TryGetValue(o, out var m)) f.SetValue(comp, m);
				}
				else if (v is Array arr)
				{
					var copy = (Array)arr.Clone();
					if (arr.Rank == 1 && !arr.GetType().GetElementType().IsValueType)
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var me)) copy.SetValue(me, i);
					f.SetValue(comp, copy);
				}
				else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
				{
					var copy = (IList)Activator.CreateInstance(v.GetType(), list);
					for (int i = 0; i < copy.Count; i++)
						if (copy[i] is Object e && map.TryGetValue(e, out var me)) copy[i] = me;
					f.SetValue(comp, copy);
				}
			}
		}
	}
}
