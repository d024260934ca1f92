// Stand-in for Unity's engine: 2D-in-x/y physics (layers, BoxCollider, CharacterController.Move with blocking and
// isGrounded, Rigidbody integration, OnTriggerEnter by sort-and-sweep).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
	}

	public struct LayerMask
	{
		static readonly string[] s_names =
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"Player", "Enemy", "IgnorePlatform", "HUD", "Pickup",
		};

		public static int NameToLayer(string layerName) => Array.IndexOf(s_names, layerName);
	}

	public static class Physics
	{
		internal static readonly bool[] s_ignore = new bool[32 * 32];

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			s_ignore[layer1 * 32 + layer2] = ignore;
			s_ignore[layer2 * 32 + layer1] = ignore;
		}
	}

	public class Collider : Component
	{
		static int s_nextId;
		internal int m_cid = ++s_nextId;
		// world box of the last trigger pass
		internal float m_minX, m_maxX, m_minY, m_maxY;

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		internal virtual Vector3 LocalCenter => Vector3.zero;
		internal virtual Vector3 LocalSize => Vector3.zero;

		internal override void ResetBookkeeping() { m_cid = ++s_nextId; }

		public Bounds bounds
		{
			get
			{
				transform.GetWorld(out var p, out var s);
				Vector3 c = LocalCenter, z = LocalSize;
				return new Bounds(new Vector3(p.x + s.x * c.x, p.y + s.y * c.y, p.z + s.z * c.z),
					new Vector3(Math.Abs(s.x) * z.x, Math.Abs(s.y) * z.y, Math.Abs(s.z) * z.z));
			}
		}

		internal void GetBox(out float minX, out float maxX, out float minY, out float maxY)
		{
			transform.GetWorld(out var p, out var s);
			Vector3 c = LocalCenter, z = LocalSize;
			float cx = p.x + s.x * c.x, cy = p.y + s.y * c.y;
			float hx = Math.Abs(s.x) * z.x * 0.5f, hy = Math.Abs(s.y) * z.y * 0.5f;
			minX = cx - hx; maxX = cx + hx; minY = cy - hy; maxY = cy + hy;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => size;
	}

	// The controller is the box center +- (radius, height/2) in local units, scaled by the transform like any collider.
	public sealed class CharacterController : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public bool isGrounded { get; private set; }

		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => new Vector3(radius * 2f, height, radius * 2f);

		static float Tol(float v) => 1e-4f + Math.Abs(v) * 1e-6f;

		// y first, then x; stops flush against every blocker in the way. Boxes already overlapping don't block.
		public CollisionFlags Move(Vector3 motion)
		{
			var flags = CollisionFlags.None;
			if (!enabled || m_go.m_isAsset || !m_go.activeInHierarchy) return flags;
			GetBox(out float minX, out float maxX, out float minY, out float maxY);
			int n = PhysicsWorld.GatherBlockers(this);
			var bx = PhysicsWorld.s_boxes;
			float dy = motion.y, dx = motion.x;

			if (dy != 0f)
			{
				for (int i = 0; i < n; i++)
				{
					float bMinX = bx[i * 4], bMaxX = bx[i * 4 + 1], bMinY = bx[i * 4 + 2], bMaxY = bx[i * 4 + 3];
					float tx = Tol(bMinX);
					if (!(minX < bMaxX - tx && maxX > bMinX + tx)) continue;
					if (dy < 0f)
					{
						float t = Tol(bMaxY);
						if (bMaxY <= minY + t && bMaxY >= minY + dy - t) { dy = bMaxY - minY; flags |= CollisionFlags.Below; }
					}
					else
					{
						float t = Tol(bMinY);
						if (bMinY >= maxY - t && bMinY <= maxY + dy + t) { dy = bMinY - maxY; flags |= CollisionFlags.Above; }
					}
				}
				minY += dy; maxY += dy;
			}

			if (dx != 0f)
			{
				for (int i = 0; i < n; i++)
				{
					float bMinX = bx[i * 4], bMaxX = bx[i * 4 + 1], bMinY = bx[i * 4 + 2], bMaxY = bx[i * 4 + 3];
					float ty = Tol(bMinY);
					if (!(minY < bMaxY - ty && maxY > bMinY + ty)) continue;
					if (dx > 0f)
					{
						float t = Tol(bMinX);
						if (bMinX >= maxX - t && bMinX <= maxX + dx + t) { dx = bMinX - maxX; flags |= CollisionFlags.Sides; }
					}
					else
					{
						float t = Tol(bMaxX);
						if (bMaxX <= minX + t && bMaxX >= minX + dx - t) { dx = bMaxX - minX; flags |= CollisionFlags.Sides; }
					}
				}
			}

			var tr = transform;
			tr.position = tr.position + new Vector3(dx, dy, motion.z);
			isGrounded = (flags & CollisionFlags.Below) != 0;
			return flags;
		}
	}

	public sealed class Rigidbody : Component
	{
		public float mass = 1f;
		public bool useGravity;
		public RigidbodyConstraints constraints;
		Vector3 velocity, angularVelocity, m_accel, m_dv, m_angAccel, m_angDv;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: m_accel += force / mass; break;
				case ForceMode.Acceleration: m_accel += force; break;
				case ForceMode.Impulse: m_dv += force / mass; break;
				case ForceMode.VelocityChange: m_dv += force; break;
			}
		}

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: m_angAccel += torque / mass; break;
				case ForceMode.Acceleration: m_angAccel += torque; break;
				case ForceMode.Impulse: m_angDv += torque / mass; break;
				case ForceMode.VelocityChange: m_angDv += torque; break;
			}
		}

		internal void Integrate(float dt)
		{
			velocity += m_accel * dt + m_dv;
			if (useGravity) velocity += Physics.gravity * dt;
			angularVelocity += m_angAccel * dt + m_angDv;
			m_accel = m_dv = m_angAccel = m_angDv = Vector3.zero;
			if (angularVelocity.magnitude > 7f) angularVelocity = angularVelocity.normalized * 7f;   // Unity's maxAngularVelocity
			var c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0f;
			if (dt <= 0f) return;
			var t = transform;
			if (velocity != Vector3.zero) t.position = t.position + velocity * dt;
			if (angularVelocity != Vector3.zero) t.m_localEuler += angularVelocity * (180f / (float)Math.PI * dt);
		}
	}

	// The scene's colliders and bodies; one physics pass a frame.
	static class PhysicsWorld
	{
		internal static readonly List<Collider> s_colliders = new List<Collider>();
		static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();
		internal static float[] s_boxes = new float[64 * 4];
		static Collider[] s_items = new Collider[64];
		static float[] s_keys = new float[64];
		static HashSet<long> s_prevPairs = new HashSet<long>(), s_curPairs = new HashSet<long>();
		static readonly List<Collider> s_enters = new List<Collider>();

		internal static void Register(Component c)
		{
			if (c is Collider col) s_colliders.Add(col);
			else if (c is Rigidbody rb) s_bodies.Add(rb);
		}

		internal static void Compact()
		{
			s_colliders.RemoveAll(c => c.m_destroyed);
			s_bodies.RemoveAll(b => b.m_destroyed);
		}

		internal static void Clear()
		{
			s_colliders.Clear();
			s_bodies.Clear();
			s_prevPairs.Clear();
			s_curPairs.Clear();
			Array.Clear(Physics.s_ignore, 0, Physics.s_ignore.Length);
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
		}

		static bool Related(GameObject a, GameObject b)
		{
			for (var t = a.m_transform; t != null; t = t.m_parent) if (ReferenceEquals(t.m_go, b)) return true;
			for (var t = b.m_transform; t != null; t = t.m_parent) if (ReferenceEquals(t.m_go, a)) return true;
			return false;
		}

		// Boxes of everything that blocks this controller, into s_boxes (minX, maxX, minY, maxY each); returns the count.
		internal static int GatherBlockers(CharacterController mover)
		{
			int n = 0;
			int layer = mover.m_go.layer;
			var ignore = Physics.s_ignore;
			for (int i = 0; i < s_colliders.Count; i++)
			{
				var c = s_colliders[i];
				if (ReferenceEquals(c, mover) || c.m_destroyed || !c.enabled || c.isTrigger) continue;
				var go = c.m_go;
				if (ignore[layer * 32 + go.layer] || !go.activeInHierarchy || Related(go, mover.m_go)) continue;
				if (s_boxes.Length < (n + 1) * 4) Array.Resize(ref s_boxes, s_boxes.Length * 2);
				c.GetBox(out s_boxes[n * 4], out s_boxes[n * 4 + 1], out s_boxes[n * 4 + 2], out s_boxes[n * 4 + 3]);
				n++;
			}
			return n;
		}

		internal static void Simulate(float dt)
		{
			for (int i = 0; i < s_bodies.Count; i++)
			{
				var rb = s_bodies[i];
				if (!rb.m_destroyed && rb.m_go.activeInHierarchy) rb.Integrate(dt);
			}
			Triggers();
		}

		static void Triggers()
		{
			int n = 0;
			for (int i = 0; i < s_colliders.Count; i++)
			{
				var c = s_colliders[i];
				if (c.m_destroyed || !c.enabled || !c.m_go.activeInHierarchy) continue;
				c.GetBox(out c.m_minX, out c.m_maxX, out c.m_minY, out c.m_maxY);
				if (n == s_items.Length) { Array.Resize(ref s_items, n * 2); Array.Resize(ref s_keys, n * 2); }
				s_items[n] = c;
				s_keys[n] = c.m_minX;
				n++;
			}
			Array.Sort(s_keys, s_items, 0, n);

			var ignore = Physics.s_ignore;
			s_curPairs.Clear();
			for (int i = 0; i < n; i++)
			{
				var a = s_items[i];
				for (int j = i + 1; j < n; j++)
				{
					var b = s_items[j];
					if (b.m_minX >= a.m_maxX) break;
					if (!a.isTrigger && !b.isTrigger) continue;
					if (!(a.m_minX < b.m_maxX && a.m_minY < b.m_maxY && a.m_maxY > b.m_minY)) continue;
					GameObject ga = a.m_go, gb = b.m_go;
					if (ignore[ga.layer * 32 + gb.layer] || Related(ga, gb)) continue;
					long key = a.m_cid < b.m_cid ? ((long)a.m_cid << 32) | (uint)b.m_cid : ((long)b.m_cid << 32) | (uint)a.m_cid;
					s_curPairs.Add(key);
					if (!s_prevPairs.Contains(key)) { s_enters.Add(a); s_enters.Add(b); }
				}
			}
			Array.Clear(s_items, 0, n);
			(s_prevPairs, s_curPairs) = (s_curPairs, s_prevPairs);

			if (s_enters.Count == 0) return;
			var enters = s_enters.ToArray();
			s_enters.Clear();
			for (int i = 0; i < enters.Length; i += 2)
			{
				Collider a = enters[i], b = enters[i + 1];
				SendTrigger(a, b);
				SendTrigger(b, a);
			}
		}

		static void SendTrigger(Collider self, Collider other)
		{
			if (self.m_destroyed || other.m_destroyed || !self.enabled || !other.enabled) return;
			var go = self.m_go;
			if (!go.activeInHierarchy || !other.m_go.activeInHierarchy) return;
			var comps = go.m_components;
			for (int i = 0; i < comps.Count; i++)
			{
				if (!(comps[i] is MonoBehaviour mb) || mb.m_destroyed) continue;
				var h = mb.Msgs.OnTriggerEnter;
				if (h == null) continue;
				try { h(mb, other); } catch (Exception e) { EngineLoop.Report(e); }
			}
		}
	}
}
