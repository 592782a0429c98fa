// Part of the Unity engine stand-in: colliders, rigidbodies and Physics queries over the colliders in the scene. No collision simulation runs; shapes answer ray and sphere queries with the real geometry.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The shape in the object's own space: where a ray (origin o, direction d) enters it, as t along d, and the closest point to p.
		internal virtual bool HasShape { get { return false; } }
		internal virtual bool LocalRaycast(Vector3 o, Vector3 d, out float t) { t = 0f; return false; }
		internal virtual Vector3 LocalClosestPoint(Vector3 p) { return p; }

		internal bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
			float t;
			if (!HasShape || !LocalRaycast(o, d, out t)) return false;
			hit.point = transform.localToWorldMatrix.MultiplyPoint3x4(o + d * t);
			hit.distance = Vector3.Distance(ray.origin, hit.point);
			hit.collider = this;
			return hit.distance <= maxDistance;
		}
		internal Vector3 ClosestPoint(Vector3 position) { return transform.TransformPoint(LocalClosestPoint(transform.InverseTransformPoint(position))); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool HasShape { get { return true; } }
		internal override Vector3 LocalClosestPoint(Vector3 p)
		{
			Vector3 h = size * 0.5f, q = p - center;
			return center + new Vector3(Mathf.Clamp(q.x, -h.x, h.x), Mathf.Clamp(q.y, -h.y, h.y), Mathf.Clamp(q.z, -h.z, h.z));
		}
		// Slab test; a ray starting inside hits at once.
		internal override bool LocalRaycast(Vector3 o, Vector3 d, out float t)
		{
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float tmin = 0f, tmax = float.PositiveInfinity;
			t = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1E-8f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
				if (tmin > tmax) return false;
			}
			t = tmin;
			return true;
		}
	}

	// A capsule: the points within radius of the segment along axis dir (0 x, 1 y, 2 z) through center.
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override bool HasShape { get { return true; } }
		void Segment(out Vector3 a, out Vector3 b)
		{
			Vector3 axis = Vector3.zero;
			axis[direction] = Mathf.Max(0f, height * 0.5f - radius);
			a = center - axis; b = center + axis;
		}
		internal override Vector3 LocalClosestPoint(Vector3 p) { Vector3 a, b; Segment(out a, out b); return Physics.ClosestOnCapsule(a, b, radius, p); }
		internal override bool LocalRaycast(Vector3 o, Vector3 d, out float t) { Vector3 a, b; Segment(out a, out b); return Physics.RayCapsule(o, d, a, b, radius, out t); }
	}

	// Shaped as an upright capsule, as in Unity.
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;

		internal override bool HasShape { get { return true; } }
		Vector3 Half { get { return new Vector3(0f, Mathf.Max(0f, height * 0.5f - radius), 0f); } }
		internal override Vector3 LocalClosestPoint(Vector3 p) { return Physics.ClosestOnCapsule(center - Half, center + Half, radius, p); }
		internal override bool LocalRaycast(Vector3 o, Vector3 d, out float t) { return Physics.RayCapsule(o, d, center - Half, center + Half, radius, out t); }
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;

		public Quaternion rotation { get { return transform.rotation; } }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}
		// A force along the line from the explosion (lowered by upwardsModifier) to the body, falling off linearly to zero at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 pos = transform.position;
			float dist = Vector3.Distance(pos, explosionPosition);
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((pos - (explosionPosition - Vector3.up * upwardsModifier)).normalized * explosionForce * scale, ForceMode.Force);
		}

		// Each frame the velocity moves every active non-kinematic body, slowed by drag. No ground is simulated, so gravity is not applied.
		static Rigidbody() { EngineLoop.FrameCallbacks += Step; }
		static void Step()
		{
			float dt = Time.deltaTime;
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>())
			{
				if (r.isKinematic || r.velocity == Vector3.zero) continue;
				r.velocity *= Mathf.Clamp01(1f - r.drag * dt);
				r.transform.position += r.velocity * dt;
			}
		}
	}

	public static class Physics
	{
		// No collisions are simulated, so there is none to ignore; queries never honoured it in Unity either.
		public static void IgnoreCollision(Collider collider1, Collider collider2) { }

		// The nearest hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			RaycastHit[] all = RaycastAll(ray);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(new Ray(origin, direction)); }
		// Every enabled collider on an active object (except the Ignore Raycast layer) that the ray crosses, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				RaycastHit h;
				if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.layer != 2 && c.Raycast(ray, Mathf.Infinity, out h)) hits.Add(h);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		// Every enabled collider on an active object that touches or lies in the sphere.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && c.gameObject.activeInHierarchy && c.HasShape && (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) found.Add(c);
			return found.ToArray();
		}

		internal static Vector3 ClosestOnCapsule(Vector3 a, Vector3 b, float r, Vector3 p)
		{
			Vector3 ab = b - a, c = a, d;
			if (ab.sqrMagnitude > 1E-12f) c = a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude);
			d = p - c;
			return d.magnitude <= r ? p : c + d.normalized * r;
		}

		// Ray against the capsule of segment a-b and radius r: the cylinder side, then the two end spheres; an origin inside hits at once.
		internal static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t)
		{
			t = float.PositiveInfinity;
			if (ClosestOnCapsule(a, b, r, o) == o) { t = 0f; return true; }
			Vector3 ba = b - a, oa = o - a;
			float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa);
			float qa = baba * Vector3.Dot(d, d) - bard * bard, qb = baba * Vector3.Dot(d, oa) - baoa * bard, qc = baba * Vector3.Dot(oa, oa) - baoa * baoa - r * r * baba;
			if (qa > 1E-12f && qb * qb - qa * qc >= 0f)
			{
				float tc = (-qb - Mathf.Sqrt(qb * qb - qa * qc)) / qa, y = baoa + tc * bard;
				if (tc >= 0f && y > 0f && y < baba) t = tc;
			}
			foreach (Vector3 c in new Vector3[] { a, b })
			{
				Vector3 oc = o - c;
				float sa = Vector3.Dot(d, d), sb = Vector3.Dot(oc, d), sd = sb * sb - sa * (Vector3.Dot(oc, oc) - r * r);
				if (sd < 0f) continue;
				float ts = (-sb - Mathf.Sqrt(sd)) / sa;
				if (ts >= 0f && ts < t) t = ts;
			}
			return !float.IsPositiveInfinity(t);
		}
	}
}
