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
		static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		public static void Register(string path, Object asset) { s_registered[path] = asset; }

		internal static void Clear()
		{
			s_registered.Clear();
			s_cache.Clear();
		}

		public static Object Load(string path)
		{
			if (s_registered.TryGetValue(path, out var asset)) return asset;
			if (s_cache.TryGetValue(path, out var cached)) return cached;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;

			JObject json;
			try { json = JObject.Parse(File.ReadAllText(file)); }
			catch (Exception e) { Debug.LogError("Resources.Load(" + path + "): " + e.Message); return null; }
			string typeName = (string)json["type"];
			var type = typeName == null ? null : FindType(typeName);
			if (type == null) { Debug.LogError("Resources.Load(" + path + "): no ScriptableObject type '" + typeName + "'"); return null; }

			var so = ScriptableObject.CreateInstance(type);
			int slash = path.LastIndexOf('/');
			so.name = slash < 0 ? path : path.Substring(slash + 1);
			s_cache[path] = so;
			foreach (var prop in json.Properties())
			{
				if (prop.Name == "type") continue;
				try
				{
					if (!SetMember(so, prop.Name, prop.Value))
						Debug.LogWarning("Resources.Load(" + path + "): " + type.Name + " has no field '" + prop.Name + "'");
				}
				catch (Exception e) { Debug.LogError("Resources.Load(" + path + "): field '" + prop.Name + "': " + e.Message); }
			}
			return so;
		}

		static Type FindType(string name)
		{
			if (s_types.TryGetValue(name, out var found)) return found;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				catch { continue; }
				foreach (var t in types)
					if (t != null && (t.Name == name || t.FullName == name) && !t.IsAbstract && typeof(ScriptableObject).IsAssignableFrom(t))
					{
						found = t;
						break;
					}
				if (found != null) break;
			}
			if (found != null) s_types[name] = found;
			return found;
		}

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool SetMember(object target, string name, JToken value)
		{
			for (var t = target.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
			{
				var f = t.GetField(name, Members);
				if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return true; }
				var p = t.GetProperty(name, Members);
				if (p != null && p.GetSetMethod(true) != null) { p.SetValue(target, Convert(value, p.PropertyType)); return true; }
			}
			return false;
		}

		static float F(JToken o, string key, float def = 0f) => o[key] != null ? o[key].Value<float>() : def;

		static object Convert(JToken v, Type type)
		{
			if (v == null || v.Type == JTokenType.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(Object).IsAssignableFrom(type))
			{
				var obj = Load((string)v);
				if (obj == null) Debug.LogWarning("Resources.Load: no resource at '" + (string)v + "'");
				return type.IsInstanceOfType(obj) ? obj : null;
			}
			if (type.IsArray)
			{
				var elem = type.GetElementType();
				var items = (JArray)v;
				var arr = Array.CreateInstance(elem, items.Count);
				for (int i = 0; i < items.Count; i++) arr.SetValue(Convert(items[i], elem), i);
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var elem = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (JArray)v) list.Add(Convert(item, elem));
				return list;
			}
			if (type.IsEnum)
				return v.Type == JTokenType.String ? Enum.Parse(type, (string)v) : Enum.ToObject(type, v.Value<long>());
			if (type == typeof(Vector2)) return new Vector2(F(v, "x"), F(v, "y"));
			if (type == typeof(Vector3)) return new Vector3(F(v, "x"), F(v, "y"), F(v, "z"));
			if (type == typeof(Color)) return new Color(F(v, "r"), F(v, "g"), F(v, "b"), F(v, "a", 1f));
			return v.ToObject(type);
		}
	}
}
