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

		internal static bool building;
		internal static double elapsedTime;

		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<GameObject> assets = new List<GameObject>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		private static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
		private static MonoBehaviour[] buffer = new MonoBehaviour[256];
		private static bool dirty;

		private sealed class PendingInvoke
		{
			public MonoBehaviour behaviour;
			public string name;
			public double due;
		}

		private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		private static readonly List<PendingInvoke> firing = new List<PendingInvoke>();

		private struct PendingDestroy
		{
			public Object target;
			public double due;
		}

		private static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		private static readonly List<Object> dueDestroys = new List<Object>();

		internal static AsyncOperation pendingLoad;

		public static void Step(float frameTime)
		{
			// smoothDeltaTime is simply deltaTime here, while Unity smooths it over recent frames;
			// both equal the frame time times timeScale.
			Time.deltaTime = Time.smoothDeltaTime = frameTime * Time.timeScale;
			elapsedTime += Time.deltaTime;
			Input.AdvanceFrame();

			RunStarts();
			RunUpdates();
			RunInvokes();
			RaiseTick();
			// Physics runs once per frame, after Update, with the frame's own delta; Unity steps
			// physics at a fixed interval before Update, zero or more times a frame.
			PhysicsWorld.Simulate(Time.deltaTime);
			RunDestroys();
			Compact();

			AsyncOperation operation = pendingLoad;
			if (operation != null)
			{
				operation.Advance();
				if (operation.isDone)
				{
					pendingLoad = null;
					LoadScene(operation.scene);
				}
			}
		}

		public static void LoadScene(string name)
		{
			TearDownScene();
			CurrentScene = name;
			BeginBuild();
			try
			{
				if (SceneBuilder != null) SceneBuilder(name);
			}
			finally
			{
				EndBuild();
			}
			RunStarts();
		}

		public static void BeginBuild()
		{
			building = true;
		}

		public static void EndBuild()
		{
			building = false;
			GameObject[] objects = sceneObjects.ToArray();
			foreach (GameObject gameObject in objects)
			{
				if (gameObject.destroyed || !gameObject.activeInHierarchy) continue;
				Component[] components = gameObject.components.ToArray();
				foreach (Component component in components)
					if (component is MonoBehaviour) Lifecycle.Refresh((MonoBehaviour)component);
			}
		}

		public static void ResetAll()
		{
			building = false;
			CreatingAssets = false;
			TearDownScene();
			foreach (GameObject asset in assets)
			{
				asset.destroyed = true;
				foreach (Component component in asset.components) component.destroyed = true;
			}
			assets.Clear();
			Compact();
			startQueue.Clear();
			updaters.Clear();
			invokes.Clear();
			firing.Clear();
			destroys.Clear();
			pendingLoad = null;
			CurrentScene = "";
			Resources.Clear();
			Input.Clear();
			PhysicsWorld.Clear();
			elapsedTime = 0;
			Time.timeScale = 1f;
			Time.deltaTime = Time.smoothDeltaTime = 0f;
			Application.platform = RuntimePlatform.Android;
			Random.InitState(1);
			ExceptionCount = 0;
		}

		private static void TearDownScene()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject gameObject in sceneObjects)
				if (!gameObject.destroyed && gameObject.ownTransform.parentTransform == null) roots.Add(gameObject);
			foreach (GameObject root in roots) DestroyNow(root);
			Compact();
		}

		internal static void Report(Exception exception)
		{
			if (exception is TargetInvocationException && exception.InnerException != null) exception = exception.InnerException;
			ExceptionCount++;
			Debug.LogException(exception);
		}

		// ---- registration ----

		internal static void RegisterObject(GameObject gameObject)
		{
			if (gameObject.isAsset) assets.Add(gameObject);
			else sceneObjects.Add(gameObject);
		}

		internal static void RegisterComponent(Component component)
		{
			if (component is MonoBehaviour)
			{
				MonoBehaviour behaviour = (MonoBehaviour)component;
				Messages messages = behaviour.MessageMethods;
				if (messages.Start != null || messages.Update != null) startQueue.Add(behaviour);
				if (messages.Update != null) updaters.Add(behaviour);
			}
			else if (component is Camera) cameras.Add((Camera)component);
			else PhysicsWorld.Register(component);
		}

		private static void Compact()
		{
			if (!dirty) return;
			dirty = false;
			sceneObjects.RemoveAll(gameObject => gameObject.destroyed);
			startQueue.RemoveAll(behaviour => behaviour.destroyed);
			updaters.RemoveAll(behaviour => behaviour.destroyed);
			cameras.RemoveAll(camera => camera.destroyed);
			PhysicsWorld.Compact();
		}

		// ---- frame phases ----

		private static int Snapshot(List<MonoBehaviour> list)
		{
			int count = list.Count;
			if (buffer.Length < count) buffer = new MonoBehaviour[count * 2];
			list.CopyTo(buffer);
			return count;
		}

		private static void RunStarts()
		{
			int count = Snapshot(startQueue);
			bool any = false;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour behaviour = buffer[i];
				if (behaviour.started || behaviour.destroyed || !behaviour.enabledCalled) continue;
				behaviour.started = true;
				any = true;
				Action<MonoBehaviour> start = behaviour.MessageMethods.Start;
				if (start != null)
				{
					try { start(behaviour); } catch (Exception exception) { Report(exception); }
				}
			}
			Array.Clear(buffer, 0, count);
			if (any) startQueue.RemoveAll(behaviour => behaviour.started || behaviour.destroyed);
		}

		private static void RunUpdates()
		{
			int count = Snapshot(updaters);
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour behaviour = buffer[i];
				if (!behaviour.started || behaviour.destroyed || !behaviour.enabledCalled) continue;
				// Only Update runs in this pass; Unity follows every Update pass with LateUpdate
				// on each script, which this pass does not do.
				try { behaviour.MessageMethods.Update(behaviour); } catch (Exception exception) { Report(exception); }
			}
			Array.Clear(buffer, 0, count);
		}

		private static void RunInvokes()
		{
			if (invokes.Count == 0) return;
			double now = elapsedTime + 1e-6;
			int keep = 0;
			for (int i = 0; i < invokes.Count; i++)
			{
				PendingInvoke pending = invokes[i];
				if (pending.due <= now) firing.Add(pending);
				else invokes[keep++] = pending;
			}
			invokes.RemoveRange(keep, invokes.Count - keep);
			if (firing.Count == 0) return;
			// stable by due time; ties keep the order they were asked in
			for (int i = 1; i < firing.Count; i++)
			{
				PendingInvoke pending = firing[i];
				int j = i - 1;
				while (j >= 0 && firing[j].due > pending.due) { firing[j + 1] = firing[j]; j--; }
				firing[j + 1] = pending;
			}
			for (int i = 0; i < firing.Count; i++)
			{
				PendingInvoke pending = firing[i];
				if (pending.behaviour.destroyed) continue;
				Messages.Target target = pending.behaviour.MessageMethods.Find(pending.name);
				if (target == null || target.Zero == null)
				{
					Debug.LogError("Trying to Invoke method: " + pending.behaviour.GetType().Name + "." + pending.name + " couldn't be called.");
					continue;
				}
				try { target.Zero(pending.behaviour); } catch (Exception exception) { Report(exception); }
			}
			firing.Clear();
		}

		private static void RaiseTick()
		{
			Action tick = Tick;
			if (tick == null) return;
			foreach (Action handler in tick.GetInvocationList())
			{
				try { handler(); } catch (Exception exception) { Report(exception); }
			}
		}

		private static void RunDestroys()
		{
			for (int guard = 0; guard < 100 && destroys.Count > 0; guard++)
			{
				int keep = 0;
				for (int i = 0; i < destroys.Count; i++)
				{
					PendingDestroy pending = destroys[i];
					if (pending.due <= elapsedTime + 1e-6) dueDestroys.Add(pending.target);
					else destroys[keep++] = pending;
				}
				destroys.RemoveRange(keep, destroys.Count - keep);
				if (dueDestroys.Count == 0) break;
				Object[] due = dueDestroys.ToArray();
				dueDestroys.Clear();
				foreach (Object target in due) DestroyNow(target);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour behaviour, string name, float delay)
		{
			invokes.Add(new PendingInvoke { behaviour = behaviour, name = name, due = elapsedTime + delay });
		}

		// ---- Destroy ----

		internal static void ScheduleDestroy(Object target, float delay)
		{
			if (ReferenceEquals(target, null) || target.destroyed) return;
			destroys.Add(new PendingDestroy { target = target, due = delay > 0f ? elapsedTime + delay : double.NegativeInfinity });
		}

		internal static void DestroyNow(Object target)
		{
			if (ReferenceEquals(target, null) || target.destroyed) return;
			dirty = true;
			if (target is GameObject)
			{
				DestroyGameObject((GameObject)target);
			}
			else if (target is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject " + target.name + " instead.");
			}
			else if (target is Component)
			{
				Component component = (Component)target;
				if (component is MonoBehaviour)
				{
					MonoBehaviour behaviour = (MonoBehaviour)component;
					if (behaviour.enabledCalled) { behaviour.enabledCalled = false; Lifecycle.Call(behaviour.MessageMethods.OnDisable, behaviour); }
					if (behaviour.awoken) Lifecycle.Call(behaviour.MessageMethods.OnDestroy, behaviour);
				}
				component.owner.components.Remove(component);
				component.destroyed = true;
			}
			else
			{
				target.destroyed = true;
			}
		}

		private static void DestroyGameObject(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Gather(root, all);
			foreach (GameObject gameObject in all)
				foreach (Component component in gameObject.components.ToArray())
				{
					if (!(component is MonoBehaviour)) continue;
					MonoBehaviour behaviour = (MonoBehaviour)component;
					if (!behaviour.destroyed && behaviour.enabledCalled)
					{
						behaviour.enabledCalled = false;
						Lifecycle.Call(behaviour.MessageMethods.OnDisable, behaviour);
					}
				}
			foreach (GameObject gameObject in all)
				foreach (Component component in gameObject.components.ToArray())
				{
					if (!(component is MonoBehaviour)) continue;
					MonoBehaviour behaviour = (MonoBehaviour)component;
					if (!behaviour.destroyed && behaviour.awoken)
						Lifecycle.Call(behaviour.MessageMethods.OnDestroy, behaviour);
				}
			foreach (GameObject gameObject in all)
			{
				gameObject.destroyed = true;
				foreach (Component component in gameObject.components) component.destroyed = true;
			}
			Transform rootParent = root.ownTransform.parentTransform;
			if (!ReferenceEquals(rootParent, null)) rootParent.children.Remove(root.ownTransform);
			root.ownTransform.parentTransform = null;
			dirty = true;
		}

		private static void Gather(GameObject gameObject, List<GameObject> all)
		{
			if (gameObject.destroyed) return;
			all.Add(gameObject);
			foreach (Transform child in gameObject.ownTransform.children) Gather(child.owner, all);
		}
	}

	// Awake / OnEnable / OnDisable transitions of one behaviour, run whenever its state may have changed.
	static class Lifecycle
	{
		internal static void Call(Action<MonoBehaviour> message, MonoBehaviour behaviour)
		{
			if (message == null) return;
			try { message(behaviour); } catch (Exception exception) { EngineLoop.Report(exception); }
		}

		internal static void Refresh(MonoBehaviour behaviour)
		{
			GameObject gameObject = behaviour.owner;
			if (behaviour.destroyed || gameObject.isAsset) return;
			bool active = gameObject.activeInHierarchy;
			if (active && !behaviour.awoken)
			{
				// Awake and OnEnable wait for EndBuild while a scene is being built; Unity calls
				// them as soon as a component is added to an active object.
				if (EngineLoop.building) return;
				behaviour.awoken = true;
				Call(behaviour.MessageMethods.Awake, behaviour);
				if (behaviour.destroyed) return;
				active = gameObject.activeInHierarchy;
			}
			bool live = active && behaviour.enabled && behaviour.awoken;
			if (live && !behaviour.enabledCalled)
			{
				if (EngineLoop.building) return;
				behaviour.enabledCalled = true;
				Call(behaviour.MessageMethods.OnEnable, behaviour);
			}
			else if (!live && behaviour.enabledCalled)
			{
				behaviour.enabledCalled = false;
				Call(behaviour.MessageMethods.OnDisable, behaviour);
			}
		}

		// After activeInHierarchy of gameObject may have changed: refresh it and every descendant that is active itself.
		internal static void RefreshSubtree(GameObject gameObject)
		{
			if (gameObject.isAsset || gameObject.destroyed) return;
			List<Component> components = gameObject.components;
			for (int i = 0; i < components.Count; i++)
				if (components[i] is MonoBehaviour) Refresh((MonoBehaviour)components[i]);
			List<Transform> children = gameObject.ownTransform.children;
			if (children.Count == 0) return;
			foreach (Transform child in children.ToArray())
				if (child.owner.activeSelfValue && ReferenceEquals(child.parentTransform, gameObject.ownTransform)) RefreshSubtree(child.owner);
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
			public Type ParameterType;
		}

		private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

		private readonly Type type;
		private readonly Dictionary<string, Target> targetsByName = new Dictionary<string, Target>();
		public Action<MonoBehaviour> Awake, Start, Update, OnEnable, OnDisable, OnDestroy;
		public Action<MonoBehaviour, object> OnTriggerEnter;

		private Messages(Type type)
		{
			this.type = type;
			Awake = FindWithoutArgument("Awake");
			Start = FindWithoutArgument("Start");
			Update = FindWithoutArgument("Update");
			OnEnable = FindWithoutArgument("OnEnable");
			OnDisable = FindWithoutArgument("OnDisable");
			OnDestroy = FindWithoutArgument("OnDestroy");
			Target target = Find("OnTriggerEnter");
			if (target != null && target.One != null && target.ParameterType.IsAssignableFrom(typeof(Collider))) OnTriggerEnter = target.One;
		}

		private Action<MonoBehaviour> FindWithoutArgument(string name)
		{
			Target target = Find(name);
			if (target == null) return null;
			return target.Zero;
		}

		internal static Messages For(Type type)
		{
			lock (cache)
			{
				Messages messages;
				if (!cache.TryGetValue(type, out messages))
				{
					messages = new Messages(type);
					cache[type] = messages;
				}
				return messages;
			}
		}

		internal Target Find(string name)
		{
			Target target;
			if (targetsByName.TryGetValue(name, out target)) return target;
			MethodInfo zero = null, one = null;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type current = type; current != null && current != typeof(MonoBehaviour); current = current.BaseType)
			{
				foreach (MethodInfo method in current.GetMethods(flags))
				{
					if (method.Name != name || method.IsGenericMethodDefinition) continue;
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 0 && zero == null) zero = method;
					else if (parameters.Length == 1 && one == null && !parameters[0].ParameterType.IsByRef) one = method;
				}
			}
			if (zero != null || one != null)
			{
				target = new Target();
				ParameterExpression self = Expression.Parameter(typeof(MonoBehaviour), "self");
				if (zero != null)
					target.Zero = Expression.Lambda<Action<MonoBehaviour>>(
						Expression.Call(Expression.Convert(self, zero.DeclaringType), zero), self).Compile();
				if (one != null)
				{
					ParameterExpression argument = Expression.Parameter(typeof(object), "arg");
					target.ParameterType = one.GetParameters()[0].ParameterType;
					target.One = Expression.Lambda<Action<MonoBehaviour, object>>(
						Expression.Call(Expression.Convert(self, one.DeclaringType), one, Expression.Convert(argument, target.ParameterType)), self, argument).Compile();
				}
			}
			targetsByName[name] = target;
			return target;
		}

		// SendMessage to one behaviour: the one-parameter method when the value fits, else the parameterless one.
		internal static bool Send(MonoBehaviour behaviour, string name, object value)
		{
			Target target = behaviour.MessageMethods.Find(name);
			if (target == null) return false;
			try
			{
				if (target.One != null && (value != null ? target.ParameterType.IsInstanceOfType(value) : (target.Zero == null && !target.ParameterType.IsValueType)))
					target.One(behaviour, value);
				else if (target.Zero != null)
					target.Zero(behaviour);
				else
					return false;
			}
			catch (Exception exception) { EngineLoop.Report(exception); }
			return true;
		}
	}
}
