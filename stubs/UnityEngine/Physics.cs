// Stand-in for the Unity engine (UnityEngine): plain physics (Rigidbody, joints, Physics step, contacts, raycasts on bounds).
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		[System.NonSerialized] internal Vector3 m_Velocity;
		[System.NonSerialized] internal Vector3 m_AngularVelocity;
		[System.NonSerialized] internal bool m_Sleeping;
		private bool m_Kinematic;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints;

		/// <summary>Setting it wakes the body, as PhysX does.</summary>
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; m_Sleeping = false; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; m_Sleeping = false; } }
		public bool isKinematic { get { return m_Kinematic; } set { m_Kinematic = value; m_Sleeping = false; } }
		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>
		/// The position is set at once, unlike Unity, where MovePosition carries a kinematic body
		/// to the position during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			float dt = Time.fixedDeltaTime, m = mass > 0f ? mass : 1f;
			// The velocity changes at once and even on a kinematic body, unlike Unity, which holds
			// the force until the next simulation step and ignores AddForce on kinematic bodies.
			velocity += mode == ForceMode.Force ? force * (dt / m) : mode == ForceMode.Acceleration ? force * dt : mode == ForceMode.Impulse ? force / m : force;
		}
		/// <summary>Stops the body (velocities zeroed, as PhysX does) until it is woken, touched by an awake body or given a velocity.</summary>
		public void Sleep() { m_Sleeping = true; m_Velocity = Vector3.zero; m_AngularVelocity = Vector3.zero; }
		public void WakeUp() { m_Sleeping = false; }
		public bool IsSleeping() { return m_Sleeping; }

		internal bool Dynamic { get { return !m_Kinematic; } }
		internal Vector3 Free(Vector3 v)
		{
			for (int i = 0; i < 3; i++) if (((int)constraints & (2 << i)) != 0) v[i] = 0f;
			return v;
		}

		/// <summary>
		/// Moves this body's solid colliders' bounds along the direction (backwards for a negative distance) and returns the
		/// nearest other solid collider they would enter within the distance; colliders already overlapped are not hit.
		/// </summary>
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo) { return SweepTest(direction, out hitInfo, Mathf.Infinity); }
		/// <summary>
		/// The sweep uses the colliders' axis-aligned bounds, unlike Unity, which sweeps the
		/// colliders' real shapes.
		/// </summary>
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized * (distance < 0f ? -1f : 1f);
			if (d.sqrMagnitude == 0f) return false;
			float best = Mathf.Infinity;
			List<Collider> all = Physics.Colliders();
			foreach (Collider own in all)
			{
				if (own.isTrigger || own.attachedRigidbody != this) continue;
				Bounds ob = own.bounds;
				foreach (Collider other in all)
				{
					if (other.isTrigger || other.attachedRigidbody == this || !Physics.Collides(own.gameObject.layer, other.gameObject.layer) || Physics.Ignored(own, other)) continue;
					Bounds e = other.bounds;
					e.extents += ob.extents;
					float t;
					Vector3 n;
					if (!Physics.Slab(e, ob.center, d, Mathf.Abs(distance), false, out t, out n) || t >= best) continue;
					best = t;
					hitInfo = Physics.Hit(other, other.bounds.ClosestPoint(ob.center + d * t), n, t);
				}
			}
			return best < Mathf.Infinity;
		}
	}

	/// <summary>
	/// Joints here only exempt the two bodies from colliding with each other: they hold nothing
	/// together and never break, unlike Unity, where a joint constrains the bodies and breaks past
	/// breakForce.
	/// </summary>
	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = Mathf.Infinity;
	}
	public class FixedJoint : Joint { }
	public class HingeJoint : Joint { }

	public struct RaycastHit
	{
		internal Vector3 m_Point, m_Normal;
		internal float m_Distance;
		internal Collider m_Collider;

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Transform transform
		{
			get
			{
				Rigidbody r = rigidbody;
				return r != null ? r.transform : m_Collider != null ? m_Collider.transform : null;
			}
		}
	}

	public struct ContactPoint
	{
		internal Vector3 m_Point, m_Normal;
		internal Collider m_This, m_Other;

		public Vector3 point { get { return m_Point; } }
		/// <summary>Points out of the other collider, towards this one.</summary>
		public Vector3 normal { get { return m_Normal; } }
		public Collider thisCollider { get { return m_This; } }
		public Collider otherCollider { get { return m_Other; } }
	}

	public class Collision
	{
		internal Collider m_Collider;
		internal Rigidbody m_Rigidbody;
		internal Vector3 m_RelativeVelocity;
		internal ContactPoint[] m_Contacts;

		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Rigidbody; } }
		public Transform transform { get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; } }
		/// <summary>As in Unity: the other body's object if it has one, else the other collider's.</summary>
		public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; } }
		public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = -1;
		const float Skin = 1e-4f;

		static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
		static readonly int[] s_Ignore = new int[32];
		static readonly HashSet<long> s_IgnoredPairs = new HashSet<long>();
		static readonly Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();
		static int s_Step;

		class Contact { public Collider A, B; public Rigidbody RA, RB; public bool Trigger; public int Step; }
		struct Message { public Collider To; public Rigidbody Body; public string Name; public object Arg; }

		public static Vector3 gravity { get { return s_Gravity; } set { s_Gravity = value; } }

		/// <summary>The layer collision matrix (project settings): kept across Engine.Reset.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore) { s_Ignore[layer1] |= 1 << layer2; s_Ignore[layer2] |= 1 << layer1; }
			else { s_Ignore[layer1] &= ~(1 << layer2); s_Ignore[layer2] &= ~(1 << layer1); }
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (s_Ignore[layer1] & (1 << layer2)) != 0; }
		internal static bool Collides(int layer1, int layer2) { return (s_Ignore[layer1] & (1 << layer2)) == 0; }

		/// <summary>A pair of colliders that no longer touch each other (until asked to again).</summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (ignore) s_IgnoredPairs.Add(Pair(collider1, collider2)); else s_IgnoredPairs.Remove(Pair(collider1, collider2));
		}
		static long Pair(Collider a, Collider b)
		{
			int x = Mathf.Min(a.GetInstanceID(), b.GetInstanceID()), y = Mathf.Max(a.GetInstanceID(), b.GetInstanceID());
			return ((long)x << 32) | (uint)y;
		}
		internal static bool Ignored(Collider a, Collider b) { return s_IgnoredPairs.Contains(Pair(a, b)); }

		internal static void Reset() { s_Contacts.Clear(); s_IgnoredPairs.Clear(); }

		internal static List<Collider> Colliders()
		{
			List<Collider> found = Engine.Live<Collider>();
			found.RemoveAll(c => !c.enabled);
			return found;
		}

		internal static void Simulate(float dt)
		{
			s_Step++;
			foreach (Rigidbody r in Engine.Live<Rigidbody>())
			{
				// A body falls asleep here only through Sleep(), unlike Unity, which also puts a
				// body to sleep once it comes to rest below a threshold.
				if (r.isKinematic || r.m_Sleeping) continue;
				Vector3 v = r.m_Velocity;
				if (r.useGravity) v += s_Gravity * dt;
				if (r.drag > 0f) v *= Mathf.Max(0f, 1f - r.drag * dt);
				r.m_Velocity = v = r.Free(v);
				r.transform.position += v * dt;
				// turned by the angular velocity (radians a second) on the axes its rotation constraints leave free
				Vector3 w = r.m_AngularVelocity;
				// No angular drag slows the spin here, unlike Unity, where a body's angular drag
				// defaults to 0.05.
				for (int i = 0; i < 3; i++) if (((int)r.constraints & (16 << i)) != 0) w[i] = 0f;
				if (w.sqrMagnitude > 0f) r.transform.rotation = Quaternion.AngleAxis(w.magnitude * Mathf.Rad2Deg * dt, w.normalized) * r.transform.rotation;
			}

			List<Collider> cs = Colliders();
			int n = cs.Count;
			Bounds[] bs = new Bounds[n];
			Rigidbody[] rbs = new Rigidbody[n];
			for (int i = 0; i < n; i++) { bs[i] = cs[i].bounds; rbs[i] = cs[i].attachedRigidbody; }
			List<Message> messages = new List<Message>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Collider a = cs[i], b = cs[j];
					Rigidbody ra = rbs[i], rb = rbs[j];
					if (object.ReferenceEquals(ra, rb)) continue;
					bool trigger = a.isTrigger || b.isTrigger, dynA = ra != null && ra.Dynamic, dynB = rb != null && rb.Dynamic;
					if (!trigger && !dynA && !dynB) continue;
					if ((ra != null && !ra.detectCollisions) || (rb != null && !rb.detectCollisions)) continue;
					// Overlap is judged on axis-aligned bounds with a small skin, unlike Unity,
					// which tests the colliders' real shapes.
					if (!Collides(a.gameObject.layer, b.gameObject.layer) || Ignored(a, b) || Jointed(ra, rb) || !Touch(bs[i], bs[j])) continue;
					long key = a.GetInstanceID() < b.GetInstanceID() ? Key(a, b) : Key(b, a);
					Contact c;
					s_Contacts.TryGetValue(key, out c);
					if (!(ra != null && !ra.m_Sleeping) && !(rb != null && !rb.m_Sleeping))
					{
						if (c != null) c.Step = s_Step; // resting bodies keep their contact, silently
						continue;
					}
					string stage = c == null ? "Enter" : "Stay";
					if (c == null) s_Contacts[key] = c = new Contact { A = a, B = b, Trigger = trigger };
					c.RA = ra; c.RB = rb; c.Step = s_Step;
					if (trigger)
					{
						Add(messages, a, ra, "OnTrigger" + stage, b);
						Add(messages, b, rb, "OnTrigger" + stage, a);
						continue;
					}
					if (dynA) ra.m_Sleeping = false;
					if (dynB) rb.m_Sleeping = false;
					// the contact: the middle of the overlap, normal along the axis of least penetration, out of b
					Vector3 lo = Vector3.Max(bs[i].min, bs[j].min), hi = Vector3.Min(bs[i].max, bs[j].max);
					int axis = 0;
					for (int k = 1; k < 3; k++) if (hi[k] - lo[k] < hi[axis] - lo[axis]) axis = k;
					Vector3 normal = Vector3.zero;
					normal[axis] = bs[i].center[axis] >= bs[j].center[axis] ? 1f : -1f;
					Vector3 point = (lo + hi) * 0.5f;
					Add(messages, a, ra, "OnCollision" + stage, Make(b, rb, Velocity(ra) - Velocity(rb), point, normal, a));
					Add(messages, b, rb, "OnCollision" + stage, Make(a, ra, Velocity(rb) - Velocity(ra), point, -normal, b));
					float depth = hi[axis] - lo[axis];
					if (depth <= 0f) continue;
					// Only a dynamic body touching a collider that is not dynamic is pushed out,
					// and only along one axis. Two overlapping dynamic bodies get messages but
					// stay inside each other, unlike Unity, which separates them and changes their
					// velocities.
					if (dynA && (rb == null || !rb.Dynamic)) PushOut(ra, normal, axis, depth, cs, rbs, bs);
					else if (dynB && (ra == null || !ra.Dynamic)) PushOut(rb, -normal, axis, depth, cs, rbs, bs);
				}
			foreach (Contact c in new List<Contact>(s_Contacts.Values))
			{
				if (c.Step == s_Step) continue;
				s_Contacts.Remove(c.A.GetInstanceID() < c.B.GetInstanceID() ? Key(c.A, c.B) : Key(c.B, c.A));
				if (c.Trigger)
				{
					Add(messages, c.A, c.RA, "OnTriggerExit", c.B);
					Add(messages, c.B, c.RB, "OnTriggerExit", c.A);
				}
				else
				{
					Add(messages, c.A, c.RA, "OnCollisionExit", Make(c.B, c.RB, Velocity(c.RA) - Velocity(c.RB), Vector3.zero, Vector3.zero, null));
					Add(messages, c.B, c.RB, "OnCollisionExit", Make(c.A, c.RA, Velocity(c.RB) - Velocity(c.RA), Vector3.zero, Vector3.zero, null));
				}
			}
			foreach (Message m in messages)
			{
				GameObject go = m.To.gameObject;
				if (Live(go)) Engine.Send(go, m.Name, m.Arg);
				if (m.Body != null && m.Body.gameObject != go && Live(m.Body.gameObject)) Engine.Send(m.Body.gameObject, m.Name, m.Arg);
			}
		}

		static long Key(Collider a, Collider b) { return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID(); }
		static bool Live(GameObject go) { return go != null && go.m_Active; }
		static Vector3 Velocity(Rigidbody r) { return r != null ? r.m_Velocity : Vector3.zero; }
		static void Add(List<Message> list, Collider to, Rigidbody body, string name, object arg)
		{
			Message m = new Message();
			m.To = to; m.Body = body; m.Name = name; m.Arg = arg;
			list.Add(m);
		}

		static Collision Make(Collider other, Rigidbody otherBody, Vector3 relative, Vector3 point, Vector3 normal, Collider self)
		{
			Collision c = new Collision();
			c.m_Collider = other;
			c.m_Rigidbody = otherBody;
			c.m_RelativeVelocity = relative;
			c.m_Contacts = self == null ? new ContactPoint[0] : new ContactPoint[1];
			if (self != null) { c.m_Contacts[0].m_Point = point; c.m_Contacts[0].m_Normal = normal; c.m_Contacts[0].m_This = self; c.m_Contacts[0].m_Other = other; }
			return c;
		}

		static bool Touch(Bounds a, Bounds b)
		{
			Vector3 alo = a.min, ahi = a.max, blo = b.min, bhi = b.max;
			for (int k = 0; k < 3; k++) if (alo[k] > bhi[k] + Skin || blo[k] > ahi[k] + Skin) return false;
			return true;
		}

		static bool Jointed(Rigidbody a, Rigidbody b)
		{
			if (a == null || b == null) return false;
			foreach (Joint j in a.GetComponents<Joint>()) if (j.connectedBody == b) return true;
			foreach (Joint j in b.GetComponents<Joint>()) if (j.connectedBody == a) return true;
			return false;
		}

		/// <summary>Moves a dynamic body out along the normal (unless that axis is frozen) and stops its motion into the other collider.</summary>
		static void PushOut(Rigidbody body, Vector3 normal, int axis, float depth, List<Collider> cs, Rigidbody[] rbs, Bounds[] bs)
		{
			if (((int)body.constraints & (2 << axis)) != 0) return;
			body.transform.position += normal * depth;
			if (body.m_Velocity[axis] * normal[axis] < 0f) { Vector3 v = body.m_Velocity; v[axis] = 0f; body.m_Velocity = v; }
			for (int k = 0; k < cs.Count; k++) if (object.ReferenceEquals(rbs[k], body)) bs[k] = cs[k].bounds;
		}

		// ---- queries ----

		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }
		/// <summary>The nearest collider bounds the ray enters (triggers too, as in Unity 3; not those the origin is inside).</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			RaycastHit[] all = Cast(origin, 0f, direction, distance, layerMask);
			if (all.Length == 0) return false;
			hitInfo = all[0];
			foreach (RaycastHit h in all) if (h.m_Distance < hitInfo.m_Distance) hitInfo = h;
			return true;
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction) { return SphereCastAll(origin, radius, direction, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance) { return SphereCastAll(origin, radius, direction, distance, DefaultRaycastLayers); }
		/// <summary>Every collider whose bounds, grown by the radius, the ray meets; one the sphere starts in is hit at distance 0.</summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
		{
			return Cast(origin, radius, direction, distance, layerMask);
		}

		static RaycastHit[] Cast(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0f) return hits.ToArray();
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (radius > 0f) b.Expand(radius * 2f);
				float t;
				Vector3 n;
				if (Slab(b, origin, d, distance, radius > 0f, out t, out n)) hits.Add(Hit(c, origin + d * t - n * radius, n, t));
			}
			return hits.ToArray();
		}

		internal static RaycastHit Hit(Collider c, Vector3 point, Vector3 normal, float distance)
		{
			RaycastHit h = new RaycastHit();
			h.m_Collider = c; h.m_Point = point; h.m_Normal = normal; h.m_Distance = distance;
			return h;
		}

		/// <summary>Ray–AABB slab test: the entry distance (0 when starting inside, if allowed) and the entered face's normal.</summary>
		internal static bool Slab(Bounds b, Vector3 o, Vector3 d, float maxDistance, bool fromInside, out float t, out Vector3 normal)
		{
			Vector3 lo = b.min, hi = b.max;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			normal = -d;
			t = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] - Skin || o[i] > hi[i] + Skin) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > enter) { enter = t1; normal = Vector3.zero; normal[i] = d[i] > 0f ? -1f : 1f; }
				if (t2 < exit) exit = t2;
			}
			if (enter > exit || exit < 0f || enter > maxDistance) return false;
			if (enter < -Skin)
			{
				if (!fromInside) return false;
				normal = -d;
			}
			t = Mathf.Max(enter, 0f);
			return true;
		}
	}
}
