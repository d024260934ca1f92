// Stand-in for Unity's engine: 2D-in-x/y physics (layers, BoxCollider, CharacterController.Move with blocking and
// isGrounded, Rigidbody integration, OnTriggerEnter by sort-and-sweep).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	public enum ForceMode { Force = 0, Impulse = 1 }

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionZ = 8,
	}

	public struct LayerMask
	{
		private static readonly string[] layerNames =
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"Player", "Enemy", "IgnorePlatform", "HUD", "Pickup",
		};

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(layerNames, layerName);
		}
	}

	public static class Physics
	{
		internal static readonly bool[] ignoredLayerPairs = new bool[32 * 32];

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>
		/// Layers are not range-checked. A layer outside 0–31 throws or lands in another pair's
		/// slot, whereas Unity rejects it with an error.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignoredLayerPairs[layer1 * 32 + layer2] = ignore;
			ignoredLayerPairs[layer2 * 32 + layer1] = ignore;
		}
	}

	public class Collider : Component
	{
		private static int nextId;
		internal int colliderId = ++nextId;
		// world box of the last trigger pass
		internal float boxMinX, boxMaxX, boxMinY, boxMaxY;

		public bool isTrigger { get; set; }

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.zero; } }

		internal override void ResetBookkeeping()
		{
			colliderId = ++nextId;
		}

		/// <summary>
		/// Rotation is ignored, so this is the box scaled by the lossy scale only. Unity's bounds
		/// enclose the rotated collider.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 position, scale;
				transform.GetWorld(out position, out scale);
				Vector3 center = LocalCenter, size = LocalSize;
				return new Bounds(new Vector3(position.x + scale.x * center.x, position.y + scale.y * center.y, position.z + scale.z * center.z),
					new Vector3(Math.Abs(scale.x) * size.x, Math.Abs(scale.y) * size.y, Math.Abs(scale.z) * size.z));
			}
		}

		internal void GetBox(out float minX, out float maxX, out float minY, out float maxY)
		{
			Vector3 position, scale;
			transform.GetWorld(out position, out scale);
			Vector3 center = LocalCenter, size = LocalSize;
			float centerX = position.x + scale.x * center.x, centerY = position.y + scale.y * center.y;
			float halfWidth = Math.Abs(scale.x) * size.x * 0.5f, halfHeight = Math.Abs(scale.y) * size.y * 0.5f;
			minX = centerX - halfWidth; maxX = centerX + halfWidth; minY = centerY - halfHeight; maxY = centerY + halfHeight;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	// The controller is the box center +- (radius, height/2) in local units, scaled by the transform like any collider.
	public sealed class CharacterController : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public bool isGrounded { get; private set; }

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, height, radius * 2f); } }

		private static float Tolerance(float value)
		{
			return 1e-4f + Math.Abs(value) * 1e-6f;
		}

		// y first, then x; stops flush against every blocker in the way. Boxes already overlapping don't block.
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			if (owner.isAsset || !owner.activeInHierarchy) return flags;
			float minX, maxX, minY, maxY;
			GetBox(out minX, out maxX, out minY, out maxY);
			int count = PhysicsWorld.GatherBlockers(this);
			float[] boxes = PhysicsWorld.boxes;
			float moveY = motion.y, moveX = motion.x;

			if (moveY != 0f)
			{
				for (int i = 0; i < count; i++)
				{
					float blockerMinX = boxes[i * 4], blockerMaxX = boxes[i * 4 + 1], blockerMinY = boxes[i * 4 + 2], blockerMaxY = boxes[i * 4 + 3];
					float toleranceX = Tolerance(blockerMinX);
					if (!(minX < blockerMaxX - toleranceX && maxX > blockerMinX + toleranceX)) continue;
					if (moveY < 0f)
					{
						float tolerance = Tolerance(blockerMaxY);
						if (blockerMaxY <= minY + tolerance && blockerMaxY >= minY + moveY - tolerance) { moveY = blockerMaxY - minY; flags |= CollisionFlags.Below; }
					}
					else
					{
						float tolerance = Tolerance(blockerMinY);
						if (blockerMinY >= maxY - tolerance && blockerMinY <= maxY + moveY + tolerance) { moveY = blockerMinY - maxY; flags |= CollisionFlags.Above; }
					}
				}
				minY += moveY; maxY += moveY;
			}

			if (moveX != 0f)
			{
				for (int i = 0; i < count; i++)
				{
					float blockerMinX = boxes[i * 4], blockerMaxX = boxes[i * 4 + 1], blockerMinY = boxes[i * 4 + 2], blockerMaxY = boxes[i * 4 + 3];
					float toleranceY = Tolerance(blockerMinY);
					if (!(minY < blockerMaxY - toleranceY && maxY > blockerMinY + toleranceY)) continue;
					if (moveX > 0f)
					{
						float tolerance = Tolerance(blockerMinX);
						if (blockerMinX >= maxX - tolerance && blockerMinX <= maxX + moveX + tolerance) { moveX = blockerMinX - maxX; flags |= CollisionFlags.Sides; }
					}
					else
					{
						float tolerance = Tolerance(blockerMaxX);
						if (blockerMaxX <= minX + tolerance && blockerMaxX >= minX + moveX - tolerance) { moveX = blockerMaxX - minX; flags |= CollisionFlags.Sides; }
					}
				}
			}

			Transform moverTransform = transform;
			moverTransform.position = moverTransform.position + new Vector3(moveX, moveY, motion.z);
			isGrounded = (flags & CollisionFlags.Below) != 0;
			return flags;
		}
	}

	/// <summary>
	/// useGravity starts false here, while Unity's default is true. Bodies get no drag or angular
	/// drag, and they never collide with colliders. They are only integrated and moved.
	/// </summary>
	public sealed class Rigidbody : Component
	{
		public float mass = 1f;
		public bool useGravity;
		public RigidbodyConstraints constraints;
		private Vector3 velocity, angularVelocity, acceleration, velocityChange, angularAcceleration, angularVelocityChange;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: acceleration += force / mass; break;
				case ForceMode.Impulse: velocityChange += force / mass; break;
			}
		}

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			AddForce(new Vector3(x, y, z), mode);
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: angularAcceleration += torque / mass; break;
				case ForceMode.Impulse: angularVelocityChange += torque / mass; break;
			}
		}

		internal void Integrate(float deltaTime)
		{
			velocity += acceleration * deltaTime + velocityChange;
			if (useGravity) velocity += Physics.gravity * deltaTime;
			angularVelocity += angularAcceleration * deltaTime + angularVelocityChange;
			acceleration = velocityChange = angularAcceleration = angularVelocityChange = Vector3.zero;
			if (angularVelocity.magnitude > 7f) angularVelocity = angularVelocity.normalized * 7f;   // Unity's maxAngularVelocity
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
			if (deltaTime <= 0f) return;
			Transform bodyTransform = transform;
			if (velocity != Vector3.zero) bodyTransform.position = bodyTransform.position + velocity * deltaTime;
			if (angularVelocity != Vector3.zero) bodyTransform.localEulerAngles += angularVelocity * (180f / (float)Math.PI * deltaTime);
		}
	}

	// The scene's colliders and bodies; one physics pass a frame.
	static class PhysicsWorld
	{
		internal static readonly List<Collider> colliders = new List<Collider>();
		private static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static float[] boxes = new float[64 * 4];
		private static Collider[] items = new Collider[64];
		private static float[] keys = new float[64];
		private static HashSet<long> previousPairs = new HashSet<long>(), currentPairs = new HashSet<long>();
		private static readonly List<Collider> enters = new List<Collider>();

		internal static void Register(Component component)
		{
			if (component is Collider) colliders.Add((Collider)component);
			else if (component is Rigidbody) bodies.Add((Rigidbody)component);
		}

		internal static void Compact()
		{
			colliders.RemoveAll(collider => collider.destroyed);
			bodies.RemoveAll(body => body.destroyed);
		}

		internal static void Clear()
		{
			colliders.Clear();
			bodies.Clear();
			previousPairs.Clear();
			currentPairs.Clear();
			Array.Clear(Physics.ignoredLayerPairs, 0, Physics.ignoredLayerPairs.Length);
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
		}

		private static bool Related(GameObject first, GameObject second)
		{
			for (Transform current = first.ownTransform; current != null; current = current.parentTransform)
				if (ReferenceEquals(current.owner, second)) return true;
			for (Transform current = second.ownTransform; current != null; current = current.parentTransform)
				if (ReferenceEquals(current.owner, first)) return true;
			return false;
		}

		// Boxes of everything that blocks this controller, into boxes (minX, maxX, minY, maxY each); returns the count.
		internal static int GatherBlockers(CharacterController mover)
		{
			int count = 0;
			int layer = mover.owner.layer;
			bool[] ignored = Physics.ignoredLayerPairs;
			for (int i = 0; i < colliders.Count; i++)
			{
				Collider collider = colliders[i];
				if (ReferenceEquals(collider, mover) || collider.destroyed || collider.isTrigger) continue;
				GameObject gameObject = collider.owner;
				if (ignored[layer * 32 + gameObject.layer] || !gameObject.activeInHierarchy || Related(gameObject, mover.owner)) continue;
				if (boxes.Length < (count + 1) * 4) Array.Resize(ref boxes, boxes.Length * 2);
				collider.GetBox(out boxes[count * 4], out boxes[count * 4 + 1], out boxes[count * 4 + 2], out boxes[count * 4 + 3]);
				count++;
			}
			return count;
		}

		internal static void Simulate(float deltaTime)
		{
			for (int i = 0; i < bodies.Count; i++)
			{
				Rigidbody body = bodies[i];
				if (!body.destroyed && body.owner.activeInHierarchy) body.Integrate(deltaTime);
			}
			Triggers();
		}

		/// <summary>
		/// Only OnTriggerEnter is raised, with no Stay, Exit or collision messages. It fires
		/// without either side having a Rigidbody, whereas Unity needs a Rigidbody on one of the
		/// pair. Overlap is tested in x and y only.
		/// </summary>
		private static void Triggers()
		{
			int count = 0;
			for (int i = 0; i < colliders.Count; i++)
			{
				Collider collider = colliders[i];
				if (collider.destroyed || !collider.owner.activeInHierarchy) continue;
				collider.GetBox(out collider.boxMinX, out collider.boxMaxX, out collider.boxMinY, out collider.boxMaxY);
				if (count == items.Length) { Array.Resize(ref items, count * 2); Array.Resize(ref keys, count * 2); }
				items[count] = collider;
				keys[count] = collider.boxMinX;
				count++;
			}
			Array.Sort(keys, items, 0, count);

			bool[] ignored = Physics.ignoredLayerPairs;
			currentPairs.Clear();
			for (int i = 0; i < count; i++)
			{
				Collider first = items[i];
				for (int j = i + 1; j < count; j++)
				{
					Collider second = items[j];
					if (second.boxMinX >= first.boxMaxX) break;
					if (!first.isTrigger && !second.isTrigger) continue;
					if (!(first.boxMinX < second.boxMaxX && first.boxMinY < second.boxMaxY && first.boxMaxY > second.boxMinY)) continue;
					GameObject firstObject = first.owner, secondObject = second.owner;
					if (ignored[firstObject.layer * 32 + secondObject.layer] || Related(firstObject, secondObject)) continue;
					long key = first.colliderId < second.colliderId ? ((long)first.colliderId << 32) | (uint)second.colliderId : ((long)second.colliderId << 32) | (uint)first.colliderId;
					currentPairs.Add(key);
					if (!previousPairs.Contains(key)) { enters.Add(first); enters.Add(second); }
				}
			}
			Array.Clear(items, 0, count);
			HashSet<long> lastPairs = previousPairs;
			previousPairs = currentPairs;
			currentPairs = lastPairs;

			if (enters.Count == 0) return;
			Collider[] entered = enters.ToArray();
			enters.Clear();
			for (int i = 0; i < entered.Length; i += 2)
			{
				Collider first = entered[i], second = entered[i + 1];
				SendTrigger(first, second);
				SendTrigger(second, first);
			}
		}

		private static void SendTrigger(Collider self, Collider other)
		{
			if (self.destroyed || other.destroyed) return;
			GameObject gameObject = self.owner;
			if (!gameObject.activeInHierarchy || !other.owner.activeInHierarchy) return;
			List<Component> components = gameObject.components;
			for (int i = 0; i < components.Count; i++)
			{
				if (!(components[i] is MonoBehaviour)) continue;
				MonoBehaviour behaviour = (MonoBehaviour)components[i];
				if (behaviour.destroyed) continue;
				Action<MonoBehaviour, object> handler = behaviour.MessageMethods.OnTriggerEnter;
				if (handler == null) continue;
				try { handler(behaviour, other); } catch (Exception exception) { EngineLoop.Report(exception); }
			}
		}
	}
}
