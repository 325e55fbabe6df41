// Stand-in for the game engine's physics (UnityEngine: Physics, colliders, Rigidbody, Collision, RaycastHit), for running the game's scripts without the engine.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public enum RigidbodyInterpolation { None = 0 }

	public enum CollisionDetectionMode { Discrete = 0 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public struct RaycastHit
	{
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The rigidbody on this object or its nearest parent with one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		// World axis-aligned bounds of a box given in the transform's local space.
		internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? -e.x : e.x, (i & 2) != 0 ? -e.y : e.y, (i & 4) != 0 ? -e.z : e.z)));
			return b;
		}

		// The shape as a box in local space (sphere colliders override the tests).
		internal virtual void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.one;
		}

		public virtual Bounds bounds
		{
			get
			{
				Vector3 c, s;
				LocalBox(out c, out s);
				return WorldBounds(transform, c, s);
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			return Vector3.Max(b.min, Vector3.Min(b.max, position));
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			// hitInfo stays empty even on a hit, unlike Unity, which fills in the point, normal,
			// distance and collider.
			hitInfo = new RaycastHit();
			float distance;
			if (!enabled || !gameObject.activeInHierarchy || !RaycastShape(ray, out distance) || distance > maxDistance)
				return false;
			return true;
		}

		// Ray against the box in local space; a ray starting inside hits nothing, as in the engine.
		internal virtual bool RaycastShape(Ray ray, out float distance)
		{
			distance = 0f;
			Vector3 c, s;
			LocalBox(out c, out s);
			Transform t = transform;
			Matrix4x4 w2l = t.worldToLocalMatrix;
			Vector3 o = w2l.MultiplyPoint3x4(ray.origin);
			Bounds box = new Bounds(c, s);
			if (box.Contains(o))
				return false;
			Ray local = new Ray(o, w2l.MultiplyVector(ray.direction));
			float d;
			if (!box.IntersectRay(local, out d))
				return false;
			Vector3 lp = local.GetPoint(d);
			Vector3 wp = t.TransformPoint(lp);
			distance = (wp - ray.origin).magnitude;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = size;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get
			{
				float r = WorldRadius;
				return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f);
			}
		}

		internal override bool RaycastShape(Ray ray, out float distance)
		{
			distance = 0f;
			Vector3 c = WorldCenter;
			float r = WorldRadius;
			Vector3 m = ray.origin - c;
			float cc = Vector3.Dot(m, m) - r * r;
			if (cc <= 0f)
				return false;
			float b = Vector3.Dot(m, ray.direction);
			float disc = b * b - cc;
			if (b > 0f || disc < 0f)
				return false;
			distance = -b - Mathf.Sqrt(disc);
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = new Vector3(radius * 2f, radius * 2f, radius * 2f);
			// The capsule is treated as this box for rays and contacts, so its corners hit where
			// Unity's rounded capsule would not.
			s[direction] = Mathf.Max(height, radius * 2f);
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		// Its mesh's bounds (or the MeshFilter's), else a unit box.
		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			// Only this box is ever tested, never the triangles, unlike Unity, whose mesh collider
			// hits the mesh surface itself.
			Mesh m = sharedMesh;
			if (m == null)
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				if (mf != null)
					m = mf.sharedMesh;
			}
			c = m != null ? m.bounds.center : Vector3.zero;
			s = m != null ? m.bounds.size : Vector3.one;
		}
	}

	public class Rigidbody : Component
	{
		Vector3 m_Velocity;
		Vector3 m_Accel;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyConstraints constraints;

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
				return;
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: m_Accel += force / m; break;
				case ForceMode.Acceleration: m_Accel += force; break;
				case ForceMode.Impulse: m_Velocity += force / m; break;
				case ForceMode.VelocityChange: m_Velocity += force; break;
			}
		}

		// Bodies here never sleep.
		public void WakeUp() { }

		// One fixed step: gravity, forces, drag, the frozen axes, then the move.
		internal void Integrate(float dt)
		{
			Vector3 accel = m_Accel;
			m_Accel = Vector3.zero;
			if (isKinematic)
				return;
			Vector3 v = m_Velocity;
			if (useGravity)
				v += Physics.gravity * dt;
			v += accel * dt;
			v *= Mathf.Clamp01(1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			m_Velocity = v;
			transform.position += v * dt;
			Vector3 w = angularVelocity * Mathf.Clamp01(1f - angularDrag * dt);
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			angularVelocity = w;
			float speed = w.magnitude;
			if (speed > 0f)
				transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * transform.rotation;
		}
	}

	public static class Physics
	{
		static readonly Vector3 s_DefaultGravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity = s_DefaultGravity;

		// A touching pair of colliders, unordered, as a trigger or a collision contact.
		sealed class Contact
		{
			public Collider A, B;
			public GameObject GoA, GoB, BodyA, BodyB;
			public bool Trigger;

			public override bool Equals(object obj)
			{
				Contact o = obj as Contact;
				return o != null && o.Trigger == Trigger &&
					((ReferenceEquals(o.A, A) && ReferenceEquals(o.B, B)) || (ReferenceEquals(o.A, B) && ReferenceEquals(o.B, A)));
			}

			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B); }
		}

		// The touching pairs of the last step, in the order found (so that messages go out the same on every run).
		static List<Contact> s_Contacts = new List<Contact>();

		internal static void ResetState()
		{
			s_Contacts = new List<Contact>();
			gravity = s_DefaultGravity;
		}

		static bool Overlap(Collider a, Bounds ba, Collider b, Bounds bb)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null)
			{
				float r = sa.WorldRadius + sb.WorldRadius;
				return (sa.WorldCenter - sb.WorldCenter).sqrMagnitude <= r * r;
			}
			if (sa != null)
				return bb.SqrDistance(sa.WorldCenter) <= sa.WorldRadius * sa.WorldRadius;
			if (sb != null)
				return ba.SqrDistance(sb.WorldCenter) <= sb.WorldRadius * sb.WorldRadius;
			// Boxes, capsules and meshes meet by their world axis-aligned bounds, so rotated ones
			// touch earlier than in Unity, which tests the real shapes.
			return ba.Intersects(bb);
		}

		// One fixed step: moves the rigidbodies, then sends Enter/Stay/Exit for the touching pairs where one
		// side has a rigidbody (a collision needs a non-kinematic one), to both sides and their rigidbodies' objects.
		internal static void Step(float step)
		{
			// Bodies just move by their velocity: overlapping colliders are never pushed apart and
			// nothing bounces, unlike Unity, which resolves each contact.
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
				((Rigidbody)o).Integrate(step);

			// Colliders with a rigidbody first: every pair to test starts with one of them.
			List<Collider> cols = new List<Collider>(), still = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (!c.enabled)
					continue;
				Rigidbody body = c.attachedRigidbody;
				if (body != null)
				{
					cols.Add(c);
					bodies.Add(body);
				}
				else
					still.Add(c);
			}
			int moving = cols.Count;
			cols.AddRange(still);
			Bounds[] bounds = new Bounds[cols.Count];
			for (int i = 0; i < cols.Count; i++)
				bounds[i] = cols[i].bounds;

			List<Contact> touching = new List<Contact>();
			for (int i = 0; i < moving; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Rigidbody ra = bodies[i], rb = j < moving ? bodies[j] : null;
					if (ReferenceEquals(ra, rb))
						continue;
					bool trigger = cols[i].isTrigger || cols[j].isTrigger;
					if (!trigger && !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic)))
						continue;
					if (!Overlap(cols[i], bounds[i], cols[j], bounds[j]))
						continue;
					touching.Add(new Contact
					{
						A = cols[i], B = cols[j], GoA = cols[i].gameObject, GoB = cols[j].gameObject,
						BodyA = ra != null ? ra.gameObject : null, BodyB = rb != null ? rb.gameObject : null, Trigger = trigger
					});
				}

			List<Contact> previous = s_Contacts;
			HashSet<Contact> was = new HashSet<Contact>(previous), now = new HashSet<Contact>(touching);
			s_Contacts = touching;
			foreach (Contact c in touching)
				Send(c, was.Contains(c) ? "Stay" : "Enter");
			foreach (Contact c in previous)
				if (!now.Contains(c))
					Send(c, "Exit");
		}

		static void Send(Contact c, string when)
		{
			string message = (c.Trigger ? "OnTrigger" : "OnCollision") + when;
			SendTo(c.A, c.GoA, c.BodyA, c.B, c.GoB, c.BodyB, message, c.Trigger);
			SendTo(c.B, c.GoB, c.BodyB, c.A, c.GoA, c.BodyA, message, c.Trigger);
		}

		static void SendTo(Collider self, GameObject go, GameObject body, Collider other, GameObject otherGo, GameObject otherBody, string message, bool trigger)
		{
			if (self == null)
				return;
			object arg = other;
			if (!trigger)
				arg = new Collision { gameObject = otherBody ?? otherGo };
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && !ReferenceEquals(body, go) && self != null)
				body.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
