// Stand-in for the Unity engine (UnityEngine): colliders (box, sphere, capsule) and their world bounds.

namespace UnityEngine
{
	public class Collider : Component
	{
		private bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		/// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		/// <summary>The world AABB of the shape, rotated and scaled by the transform.</summary>
		public Bounds bounds
		{
			// Computed the same way while enabled is false or the object is inactive, whereas
			// Unity returns empty bounds for a disabled collider or an inactive object.
			get
			{
				Transform t = transform;
				Vector3 s = t.lossyScale;
				Vector3 h = HalfSize(new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
				Quaternion q = t.rotation;
				Vector3 a = q * new Vector3(h.x, 0f, 0f), b = q * new Vector3(0f, h.y, 0f), c = q * new Vector3(0f, 0f, h.z);
				Vector3 e = new Vector3(Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(c.x), Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(c.y), Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(c.z));
				return new Bounds(t.TransformPoint(LocalCenter), e * 2f);
			}
		}

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 HalfSize(Vector3 scale) { return Vector3.zero; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 HalfSize(Vector3 scale) { return Vector3.Scale(size, scale) * 0.5f; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 HalfSize(Vector3 scale)
		{
			float r = Mathf.Abs(radius) * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
			return new Vector3(r, r, r);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>The axis of the height: 0 = x, 1 = y, 2 = z.</summary>
		public int direction = 1;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 HalfSize(Vector3 scale)
		{
			int d = Mathf.Clamp(direction, 0, 2);
			float across = 0f;
			for (int i = 0; i < 3; i++) if (i != d) across = Mathf.Max(across, scale[i]);
			float r = Mathf.Abs(radius) * across;
			Vector3 h = new Vector3(r, r, r);
			h[d] = Mathf.Max(Mathf.Abs(height) * scale[d] * 0.5f, r);
			return h;
		}
	}
}
