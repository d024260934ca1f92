// Stand-in for Unity's engine: the player loop (EngineLoop, host-facing), script lifecycle
// (Awake/OnEnable/Start/Update/OnDisable/OnDestroy), message dispatch by name, Invoke and Destroy queues.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static Action<string> SceneBuilder;
		public static event Action Tick;
		public static string CurrentScene { get; private set; } = "";
		public static bool CreatingAssets { get; set; }
		public static int ExceptionCount;

		internal static bool s_building;
		internal static double s_time;

		internal static readonly List<GameObject> s_sceneObjects = new List<GameObject>();
		internal static readonly List<GameObject> s_assets = new List<GameObject>();
		internal static readonly List<Camera> s_cameras = new List<Camera>();
		static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_updaters = new List<MonoBehaviour>();
		static MonoBehaviour[] s_buffer = new MonoBehaviour[256];
		static bool s_dirty;

		sealed class PendingInvoke { public MonoBehaviour b; public string name; public double due; }
		static readonly List<PendingInvoke> s_invokes = new List<PendingInvoke>();
		static readonly List<PendingInvoke> s_firing = new List<PendingInvoke>();

		struct PendingDestroy { public Object obj; public double due; }
		static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();
		static readonly List<Object> s_dueDestroys = new List<Object>();

		internal static AsyncOperation s_pendingLoad;

		public static void Step(float dt)
		{
			Time.deltaTime = Time.smoothDeltaTime = dt * Time.timeScale;
			s_time += Time.deltaTime;
			Input.AdvanceFrame();

			RunStarts();
			RunUpdates();
			RunInvokes();
			RaiseTick();
			PhysicsWorld.Simulate(Time.deltaTime);
			RunDestroys();
			Compact();

			var op = s_pendingLoad;
			if (op != null)
			{
				op.Advance();
				if (op.isDone)
				{
					s_pendingLoad = null;
					LoadScene(op.m_scene);
				}
			}
		}

		public static void LoadScene(string name)
		{
			TearDownScene();
			CurrentScene = name;
			BeginBuild();
			try { SceneBuilder?.Invoke(name); }
			finally { EndBuild(); }
			RunStarts();
		}

		public static void BeginBuild() { s_building = true; }

		public static void EndBuild()
		{
			s_building = false;
			var objs = s_sceneObjects.ToArray();
			foreach (var go in objs)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				var comps = go.m_components.ToArray();
				foreach (var c in comps)
					if (c is MonoBehaviour b) Lifecycle.Refresh(b);
			}
		}

		public static void ResetAll()
		{
			s_building = false;
			CreatingAssets = false;
			TearDownScene();
			foreach (var go in s_assets)
			{
				go.m_destroyed = true;
				foreach (var c in go.m_components) c.m_destroyed = true;
			}
			s_assets.Clear();
			Compact();
			s_startQueue.Clear();
			s_updaters.Clear();
			s_invokes.Clear();
			s_firing.Clear();
			s_destroys.Clear();
			s_pendingLoad = null;
			CurrentScene = "";
			Resources.Clear();
			Input.Clear();
			PhysicsWorld.Clear();
			s_time = 0;
			Time.timeScale = 1f;
			Time.deltaTime = Time.smoothDeltaTime = 0f;
			Application.platform = RuntimePlatform.Android;
			Random.InitState(1);
			ExceptionCount = 0;
		}

		static void TearDownScene()
		{
			var roots = new List<GameObject>();
			foreach (var go in s_sceneObjects)
				if (!go.m_destroyed && go.m_transform.m_parent == null) roots.Add(go);
			foreach (var go in roots) DestroyNow(go);
			Compact();
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
			ExceptionCount++;
			Debug.LogException(e);
		}

		// ---- registration ----

		internal static void RegisterObject(GameObject go)
		{
			if (go.m_isAsset) s_assets.Add(go);
			else s_sceneObjects.Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			if (c is MonoBehaviour b)
			{
				var m = b.Msgs;
				if (m.Start != null || m.Update != null) s_startQueue.Add(b);
				if (m.Update != null) s_updaters.Add(b);
			}
			else if (c is Camera cam) s_cameras.Add(cam);
			else PhysicsWorld.Register(c);
		}

		static void Compact()
		{
			if (!s_dirty) return;
			s_dirty = false;
			s_sceneObjects.RemoveAll(g => g.m_destroyed);
			s_startQueue.RemoveAll(b => b.m_destroyed);
			s_updaters.RemoveAll(b => b.m_destroyed);
			s_cameras.RemoveAll(c => c.m_destroyed);
			PhysicsWorld.Compact();
		}

		// ---- frame phases ----

		static int Snapshot(List<MonoBehaviour> list)
		{
			int n = list.Count;
			if (s_buffer.Length < n) s_buffer = new MonoBehaviour[n * 2];
			list.CopyTo(s_buffer);
			return n;
		}

		static void RunStarts()
		{
			int n = Snapshot(s_startQueue);
			bool any = false;
			for (int i = 0; i < n; i++)
			{
				var b = s_buffer[i];
				if (b.m_started || b.m_destroyed || !b.m_enabledCalled) continue;
				b.m_started = true;
				any = true;
				var start = b.Msgs.Start;
				if (start != null)
				{
					try { start(b); } catch (Exception e) { Report(e); }
				}
			}
			Array.Clear(s_buffer, 0, n);
			if (any) s_startQueue.RemoveAll(b => b.m_started || b.m_destroyed);
		}

		static void RunUpdates()
		{
			int n = Snapshot(s_updaters);
			for (int i = 0; i < n; i++)
			{
				var b = s_buffer[i];
				if (!b.m_started || b.m_destroyed || !b.m_enabledCalled) continue;
				try { b.Msgs.Update(b); } catch (Exception e) { Report(e); }
			}
			Array.Clear(s_buffer, 0, n);
		}

		static void RunInvokes()
		{
			if (s_invokes.Count == 0) return;
			double now = s_time + 1e-6;
			int keep = 0;
			for (int i = 0; i < s_invokes.Count; i++)
			{
				var p = s_invokes[i];
				if (p.due <= now) s_firing.Add(p);
				else s_invokes[keep++] = p;
			}
			s_invokes.RemoveRange(keep, s_invokes.Count - keep);
			if (s_firing.Count == 0) return;
			// stable by due time; ties keep the order they were asked in
			for (int i = 1; i < s_firing.Count; i++)
			{
				var p = s_firing[i];
				int j = i - 1;
				while (j >= 0 && s_firing[j].due > p.due) { s_firing[j + 1] = s_firing[j]; j--; }
				s_firing[j + 1] = p;
			}
			for (int i = 0; i < s_firing.Count; i++)
			{
				var p = s_firing[i];
				if (p.b.m_destroyed) continue;
				var target = p.b.Msgs.Find(p.name);
				if (target == null || target.Zero == null)
				{
					Debug.LogError("Trying to Invoke method: " + p.b.GetType().Name + "." + p.name + " couldn't be called.");
					continue;
				}
				try { target.Zero(p.b); } catch (Exception e) { Report(e); }
			}
			s_firing.Clear();
		}

		static void RaiseTick()
		{
			var tick = Tick;
			if (tick == null) return;
			foreach (Action a in tick.GetInvocationList())
			{
				try { a(); } catch (Exception e) { Report(e); }
			}
		}

		static void RunDestroys()
		{
			for (int guard = 0; guard < 100 && s_destroys.Count > 0; guard++)
			{
				int keep = 0;
				for (int i = 0; i < s_destroys.Count; i++)
				{
					var d = s_destroys[i];
					if (d.due <= s_time + 1e-6) s_dueDestroys.Add(d.obj);
					else s_destroys[keep++] = d;
				}
				s_destroys.RemoveRange(keep, s_destroys.Count - keep);
				if (s_dueDestroys.Count == 0) break;
				var due = s_dueDestroys.ToArray();
				s_dueDestroys.Clear();
				foreach (var o in due) DestroyNow(o);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour b, string name, float delay)
		{
			s_invokes.Add(new PendingInvoke { b = b, name = name, due = s_time + delay });
		}

		// ---- Destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			s_destroys.Add(new PendingDestroy { obj = obj, due = t > 0f ? s_time + t : double.NegativeInfinity });
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			s_dirty = true;
			switch (obj)
			{
				case GameObject go:
					DestroyGameObject(go);
					break;
				case Transform t:
					Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject " + t.name + " instead.");
					break;
				case Component c:
					if (c is MonoBehaviour b)
					{
						if (b.m_enabledCalled) { b.m_enabledCalled = false; Lifecycle.Call(b.Msgs.OnDisable, b); }
						if (b.m_awoken) Lifecycle.Call(b.Msgs.OnDestroy, b);
					}
					c.m_go.m_components.Remove(c);
					c.m_destroyed = true;
					break;
				default:
					obj.m_destroyed = true;
					break;
			}
		}

		static void DestroyGameObject(GameObject root)
		{
			var all = new List<GameObject>();
			Gather(root, all);
			foreach (var go in all)
				foreach (var c in go.m_components.ToArray())
					if (c is MonoBehaviour b && !b.m_destroyed && b.m_enabledCalled)
					{
						b.m_enabledCalled = false;
						Lifecycle.Call(b.Msgs.OnDisable, b);
					}
			foreach (var go in all)
				foreach (var c in go.m_components.ToArray())
					if (c is MonoBehaviour b && !b.m_destroyed && b.m_awoken)
						Lifecycle.Call(b.Msgs.OnDestroy, b);
			foreach (var go in all)
			{
				go.m_destroyed = true;
				foreach (var c in go.m_components) c.m_destroyed = true;
			}
			root.m_transform.m_parent?.m_children.Remove(root.m_transform);
			root.m_transform.m_parent = null;
			s_dirty = true;
		}

		static void Gather(GameObject go, List<GameObject> all)
		{
			if (go.m_destroyed) return;
			all.Add(go);
			foreach (var child in go.m_transform.m_children) Gather(child.m_go, all);
		}
	}

	// Awake / OnEnable / OnDisable transitions of one behaviour, run whenever its state may have changed.
	static class Lifecycle
	{
		internal static void Call(Action<MonoBehaviour> a, MonoBehaviour b)
		{
			if (a == null) return;
			try { a(b); } catch (Exception e) { EngineLoop.Report(e); }
		}

		internal static void Refresh(MonoBehaviour b)
		{
			var go = b.m_go;
			if (b.m_destroyed || go.m_isAsset) return;
			bool active = go.activeInHierarchy;
			if (active && !b.m_awoken)
			{
				if (EngineLoop.s_building) return;
				b.m_awoken = true;
				Call(b.Msgs.Awake, b);
				if (b.m_destroyed) return;
				active = go.activeInHierarchy;
			}
			bool live = active && b.enabled && b.m_awoken;
			if (live && !b.m_enabledCalled)
			{
				if (EngineLoop.s_building) return;
				b.m_enabledCalled = true;
				Call(b.Msgs.OnEnable, b);
			}
			else if (!live && b.m_enabledCalled)
			{
				b.m_enabledCalled = false;
				Call(b.Msgs.OnDisable, b);
			}
		}

		// After activeInHierarchy of go may have changed: refresh go and every descendant that is active itself.
		internal static void RefreshSubtree(GameObject go)
		{
			if (go.m_isAsset || go.m_destroyed) return;
			var comps = go.m_components;
			for (int i = 0; i < comps.Count; i++)
				if (comps[i] is MonoBehaviour b) Refresh(b);
			var children = go.m_transform.m_children;
			if (children.Count == 0) return;
			foreach (var child in children.ToArray())
				if (child.m_go.m_activeSelf && ReferenceEquals(child.m_parent, go.m_transform)) RefreshSubtree(child.m_go);
		}

		internal static void ActivateSubtree(GameObject root)
		{
			if (root.activeInHierarchy) RefreshSubtree(root);
		}
	}

	// Message methods of one script type, found by name (any access, inherited ones count) and compiled once.
	sealed class Messages
	{
		internal sealed class Target
		{
			public Action<MonoBehaviour> Zero;
			public Action<MonoBehaviour, object> One;
			public Type ParamType;
		}

		static readonly Dictionary<Type, Messages> s_cache = new Dictionary<Type, Messages>();

		readonly Type m_type;
		readonly Dictionary<string, Target> m_byName = new Dictionary<string, Target>();
		public Action<MonoBehaviour> Awake, Start, Update, OnEnable, OnDisable, OnDestroy;
		public Action<MonoBehaviour, object> OnTriggerEnter;

		Messages(Type type)
		{
			m_type = type;
			Awake = Find("Awake")?.Zero;
			Start = Find("Start")?.Zero;
			Update = Find("Update")?.Zero;
			OnEnable = Find("OnEnable")?.Zero;
			OnDisable = Find("OnDisable")?.Zero;
			OnDestroy = Find("OnDestroy")?.Zero;
			var t = Find("OnTriggerEnter");
			if (t != null && t.One != null && t.ParamType.IsAssignableFrom(typeof(Collider))) OnTriggerEnter = t.One;
		}

		internal static Messages For(Type type)
		{
			lock (s_cache)
			{
				if (!s_cache.TryGetValue(type, out var m)) { m = new Messages(type); s_cache[type] = m; }
				return m;
			}
		}

		internal Target Find(string name)
		{
			if (m_byName.TryGetValue(name, out var target)) return target;
			MethodInfo zero = null, one = null;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = m_type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (var mi in t.GetMethods(flags))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					var ps = mi.GetParameters();
					if (ps.Length == 0 && zero == null) zero = mi;
					else if (ps.Length == 1 && one == null && !ps[0].ParameterType.IsByRef) one = mi;
				}
			}
			if (zero != null || one != null)
			{
				target = new Target();
				var self = Expression.Parameter(typeof(MonoBehaviour), "self");
				if (zero != null)
					target.Zero = Expression.Lambda<Action<MonoBehaviour>>(
						Expression.Call(Expression.Convert(self, zero.DeclaringType), zero), self).Compile();
				if (one != null)
				{
					var arg = Expression.Parameter(typeof(object), "arg");
					target.ParamType = one.GetParameters()[0].ParameterType;
					target.One = Expression.Lambda<Action<MonoBehaviour, object>>(
						Expression.Call(Expression.Convert(self, one.DeclaringType), one, Expression.Convert(arg, target.ParamType)), self, arg).Compile();
				}
			}
			m_byName[name] = target;
			return target;
		}

		// SendMessage to one behaviour: the one-parameter method when the value fits, else the parameterless one.
		internal static bool Send(MonoBehaviour b, string name, object value)
		{
			var t = b.Msgs.Find(name);
			if (t == null) return false;
			try
			{
				if (t.One != null && (value != null ? t.ParamType.IsInstanceOfType(value) : (t.Zero == null && !t.ParamType.IsValueType)))
					t.One(b, value);
				else if (t.Zero != null)
					t.Zero(b);
				else
					return false;
			}
			catch (Exception e) { EngineLoop.Report(e); }
			return true;
		}
	}
}
