// Stand-in for Unity's engine: the Object base (null-on-destroy, Instantiate with reference remapping,
// Destroy, FindObjectsOfType), ScriptableObject and the serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// FindObjectsOfType here searches only the scene's active GameObjects and their components.
	/// When a GameObject itself matches T, its components are skipped. So asking for Object returns
	/// the GameObjects alone, unlike Unity, which also returns their components.
	/// </summary>
	public class Object
	{
		private string nameValue = "";
		internal bool destroyed;

		public virtual string name { get { return nameValue; } set { nameValue = value; } }

		private static bool IsNull(Object target)
		{
			return ReferenceEquals(target, null) || target.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = IsNull(a), bIsNull = IsNull(b);
			if (aIsNull || bIsNull) return aIsNull && bIsNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original);
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> result = new List<T>();
			List<GameObject> objects = EngineLoop.sceneObjects;
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject gameObject = objects[i];
				if (gameObject.destroyed || !gameObject.activeInHierarchy) continue;
				if (gameObject is T) { result.Add((T)(Object)gameObject); continue; }
				List<Component> components = gameObject.components;
				for (int j = 0; j < components.Count; j++)
					if (components[j] is T) result.Add((T)(Object)components[j]);
			}
			return result.ToArray();
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	// Instantiate: copies a whole GameObject hierarchy and points references inside it at the copies.
	static class Cloner
	{
		private static readonly Dictionary<Type, FieldInfo[]> fieldsByType = new Dictionary<Type, FieldInfo[]>();

		public static Object Clone(Object original)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject) return CloneHierarchy((GameObject)original, null);
			if (original is Component)
			{
				Component component = (Component)original;
				Dictionary<Object, Object> map = NewMap();
				CloneHierarchy(component.gameObject, map);
				return map[component];
			}
			Object copy = (Object)CloneShallow(original);
			copy.destroyed = false;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		private static Dictionary<Object, Object> NewMap()
		{
			return new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
		}

		private static readonly Func<object, object> CloneShallow = (Func<object, object>)Delegate.CreateDelegate(typeof(Func<object, object>),
			typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic));

		private static GameObject CloneHierarchy(GameObject original, Dictionary<Object, Object> map)
		{
			if (map == null) map = NewMap();
			List<GameObject> created = new List<GameObject>();
			GameObject root = CopyNode(original, null, map, created);
			root.name = original.name + "(Clone)";
			root.ownTransform.localPositionValue = original.ownTransform.position;

			foreach (GameObject gameObject in created)
				foreach (Component component in gameObject.components)
					if (!(component is Transform)) Remap(component, map);
			foreach (GameObject gameObject in created)
				foreach (Component component in gameObject.components)
					if (!(component is Transform)) component.OnCloned();

			if (!root.isAsset)
				foreach (GameObject gameObject in created)
					foreach (Component component in gameObject.components)
						EngineLoop.RegisterComponent(component);
			Lifecycle.ActivateSubtree(root);
			return root;
		}

		private static GameObject CopyNode(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
		{
			GameObject gameObject = new GameObject(source.name);
			gameObject.tag = source.tag;
			gameObject.layer = source.layer;
			gameObject.activeSelfValue = source.activeSelfValue;
			created.Add(gameObject);
			map[source] = gameObject;
			Transform sourceTransform = source.ownTransform;
			Transform copyTransform = gameObject.ownTransform;
			map[sourceTransform] = copyTransform;
			copyTransform.localPositionValue = sourceTransform.localPositionValue;
			copyTransform.localScaleValue = sourceTransform.localScaleValue;
			copyTransform.localEulerAngles = sourceTransform.localEulerAngles;
			if (parent != null) { copyTransform.parentTransform = parent; parent.children.Add(copyTransform); }
			foreach (Component component in source.components)
			{
				if (component is Transform) continue;
				// Every field is copied as it stands, serialized or not, unlike Unity's
				// Instantiate, which copies only serialized data. Plain class instances in fields
				// stay shared between the original and the copy. Only Object references, arrays
				// and List<T> fields are then replaced by Remap.
				Component copy = (Component)CloneShallow(component);
				copy.owner = gameObject;
				copy.destroyed = false;
				copy.ResetBookkeeping();
				gameObject.components.Add(copy);
				map[component] = copy;
			}
			foreach (Transform child in sourceTransform.children)
				CopyNode(child.owner, copyTransform, map, created);
			return gameObject;
		}

		private static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] fields;
			if (fieldsByType.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type current = type; current != null && current != typeof(Behaviour) && current != typeof(Component) && current != typeof(Object); current = current.BaseType)
			{
				if (current == typeof(MonoBehaviour)) break;
				foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type fieldType = field.FieldType;
					if (fieldType.IsValueType || fieldType == typeof(string) || typeof(Delegate).IsAssignableFrom(fieldType)) continue;
					list.Add(field);
				}
			}
			fields = list.ToArray();
			fieldsByType[type] = fields;
			return fields;
		}

		private static void Remap(Component component, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo field in FieldsOf(component.GetType()))
			{
				object value = field.GetValue(component);
				if (value == null) continue;
				if (value is Object)
				{
					Object mapped;
					if (map.TryGetValue((Object)value, out mapped)) field.SetValue(component, mapped);
				}
				else if (value is Array)
				{
					Array array = (Array)value;
					Array copy = (Array)array.Clone();
					if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
						for (int i = 0; i < copy.Length; i++)
						{
							object element = copy.GetValue(i);
							Object mapped;
							if (element is Object && map.TryGetValue((Object)element, out mapped)) copy.SetValue(mapped, i);
						}
					field.SetValue(component, copy);
				}
				else if (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
				{
					IList list = (IList)value;
					IList copy = (IList)Activator.CreateInstance(value.GetType(), list);
					for (int i = 0; i < copy.Count; i++)
					{
						object element = copy[i];
						Object mapped;
						if (element is Object && map.TryGetValue((Object)element, out mapped)) copy[i] = mapped;
					}
					field.SetValue(component, copy);
				}
			}
		}
	}
}
