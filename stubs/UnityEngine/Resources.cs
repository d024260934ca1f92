// Stand-in for Unity's engine: Resources.Load of host-registered assets, else of a ScriptableObject described
// by Resources/<path>.json next to the program (fields set by name; object fields name other resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static void Register(string path, Object asset)
		{
			registered[path] = asset;
		}

		internal static void Clear()
		{
			registered.Clear();
			cache.Clear();
		}

		public static Object Load(string path)
		{
			Object asset;
			if (registered.TryGetValue(path, out asset)) return asset;
			if (cache.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;

			JObject json;
			try { json = JObject.Parse(File.ReadAllText(file)); }
			catch (Exception exception) { Debug.LogError("Resources.Load(" + path + "): " + exception.Message); return null; }
			string typeName = (string)json["type"];
			Type type = typeName == null ? null : FindType(typeName);
			if (type == null) { Debug.LogError("Resources.Load(" + path + "): no ScriptableObject type '" + typeName + "'"); return null; }

			ScriptableObject scriptableObject = ScriptableObject.CreateInstance(type);
			int slash = path.LastIndexOf('/');
			scriptableObject.name = slash < 0 ? path : path.Substring(slash + 1);
			cache[path] = scriptableObject;
			foreach (JProperty property in json.Properties())
			{
				if (property.Name == "type") continue;
				try
				{
					if (!SetMember(scriptableObject, property.Name, property.Value))
						Debug.LogWarning("Resources.Load(" + path + "): " + type.Name + " has no field '" + property.Name + "'");
				}
				catch (Exception exception) { Debug.LogError("Resources.Load(" + path + "): field '" + property.Name + "': " + exception.Message); }
			}
			return scriptableObject;
		}

		private static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] assemblyTypes;
				try { assemblyTypes = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException exception) { assemblyTypes = exception.Types; }
				catch { continue; }
				foreach (Type candidate in assemblyTypes)
					if (candidate != null && (candidate.Name == name || candidate.FullName == name) && !candidate.IsAbstract && typeof(ScriptableObject).IsAssignableFrom(candidate))
					{
						found = candidate;
						break;
					}
				if (found != null) break;
			}
			if (found != null) types[name] = found;
			return found;
		}

		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static bool SetMember(object target, string name, JToken value)
		{
			for (Type type = target.GetType(); type != null && type != typeof(ScriptableObject); type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, Members);
				if (field != null) { field.SetValue(target, Convert(value, field.FieldType)); return true; }
				PropertyInfo property = type.GetProperty(name, Members);
				// Fields of any visibility, and properties with a setter, are filled from the
				// JSON. Unity's serializer never fills properties.
				if (property != null && property.GetSetMethod(true) != null) { property.SetValue(target, Convert(value, property.PropertyType)); return true; }
			}
			return false;
		}

		private static float ReadFloat(JToken token, string key, float fallback = 0f)
		{
			return token[key] != null ? token[key].Value<float>() : fallback;
		}

		private static object Convert(JToken value, Type type)
		{
			if (value == null || value.Type == JTokenType.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object loaded = Load((string)value);
				if (loaded == null) Debug.LogWarning("Resources.Load: no resource at '" + (string)value + "'");
				return type.IsInstanceOfType(loaded) ? loaded : null;
			}
			if (type.IsArray)
			{
				Type elementType = type.GetElementType();
				JArray items = (JArray)value;
				Array array = Array.CreateInstance(elementType, items.Count);
				for (int i = 0; i < items.Count; i++) array.SetValue(Convert(items[i], elementType), i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type elementType = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JToken item in (JArray)value) list.Add(Convert(item, elementType));
				return list;
			}
			if (type.IsEnum)
				return value.Type == JTokenType.String ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value.Value<long>());
			if (type == typeof(Vector2)) return new Vector2(ReadFloat(value, "x"), ReadFloat(value, "y"));
			if (type == typeof(Vector3)) return new Vector3(ReadFloat(value, "x"), ReadFloat(value, "y"), ReadFloat(value, "z"));
			if (type == typeof(Color)) return new Color(ReadFloat(value, "r"), ReadFloat(value, "g"), ReadFloat(value, "b"), ReadFloat(value, "a", 1f));
			return value.ToObject(type);
		}
	}
}
