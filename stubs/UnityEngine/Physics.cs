// Stand-in for the engine's physics, kept plain: colliders are axis-aligned boxes, rigidbodies move
// by their velocity and fall with gravity unless resting on a collider's top, and boxes that start to
// overlap get trigger or collision messages and an inelastic push-out.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, drag;
		public void AddForce(Vector3 force) => velocity += force * Time.fixedDeltaTime / mass;
		/// <summary>Linear fall-off to the radius; the centre is lowered by the upwards modifier to lift the body.</summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
		{
			Vector3 away = transform.position - position;
			if (away.magnitude > radius) return;
			away.y += upwardsModifier;
			AddForce(away.normalized * force * (1 - Vector3.Distance(transform.position, position) / radius));
		}
	}

	public class Collider : Component
	{
		public Vector3 size = Vector3.one, center;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
				return null;
			}
		}
		internal Vector3 Min => transform.position + Vector3.Scale(center, transform.lossyScale) - Half;
		internal Vector3 Max => transform.position + Vector3.Scale(center, transform.lossyScale) + Half;
		Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
	}

	public struct WheelHit
	{
		public Collider collider;
	}

	public class WheelCollider : Component
	{
		public float radius = 0.4f;
		/// <summary>Reports the collider under the wheel, within its radius and a little suspension.</summary>
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			if (!Physics.Raycast(transform.position, -Vector3.up, out RaycastHit ray, radius + 0.5f)) return false;
			hit.collider = ray.collider;
			return true;
		}
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public GameObject gameObject;
		public Collider collider;
		public Transform transform => gameObject.transform;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() => Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider> colliders = Colliders();
			foreach (Rigidbody rb in Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null).ToList())
			{
				Collider own = rb.GetComponent<Collider>();
				Collider floor = own == null ? null : colliders.FirstOrDefault(c => !c.isTrigger && c.attachedRigidbody != rb && Above(own, c));
				if (floor != null && rb.velocity.y <= 0)
				{
					rb.velocity.y = 0;
					rb.transform.position += new Vector3(0, floor.Max.y - own.Min.y, 0);
				}
				else rb.velocity += gravity * dt;
				rb.velocity = rb.velocity * Math.Max(0, 1 - rb.drag * dt);
				rb.transform.position += rb.velocity * dt;
			}

			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || !Overlap(a, b, out Vector3 depth)) continue;
					if (a.isTrigger || b.isTrigger)
					{
						now.Add((a, b));
						// Only entry is reported; no OnTriggerStay or OnTriggerExit is ever sent,
						// though Unity sends both.
						if (!overlaps.Contains((a, b))) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); }
						continue;
					}
					// Velocities are read before PushApart changes them, so relativeVelocity is
					// the approach speed.
					Vector3 va = ra == null ? Vector3.zero : ra.velocity, vb = rb == null ? Vector3.zero : rb.velocity;
					PushApart(a, b, ra, rb, depth);
					// Collision pairs are not remembered, so OnCollisionEnter repeats on every
					// step the boxes still overlap, where Unity sends it once and then
					// OnCollisionStay.
					Tell(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, collider = b, relativeVelocity = va - vb });
					Tell(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, collider = a, relativeVelocity = vb - va });
				}
			overlaps = now;
		}

		// the body's bottom lies on (or just into) the other's top, and they overlap in x and z
		static bool Above(Collider body, Collider other) =>
			body.Min.y <= other.Max.y + 0.01f && body.Min.y >= other.Max.y - 0.1f &&
			body.Min.x < other.Max.x && body.Max.x > other.Min.x && body.Min.z < other.Max.z && body.Max.z > other.Min.z;

		static bool Overlap(Collider a, Collider b, out Vector3 depth)
		{
			depth = new Vector3();
			for (int k = 0; k < 3; k++)
			{
				depth[k] = Math.Min(a.Max[k], b.Max[k]) - Math.Max(a.Min[k], b.Min[k]);
				if (depth[k] <= 0.02f) return false;
			}
			return true;
		}

		// along the axis of least overlap: moved apart by mass, and their velocities on it made common
		static void PushApart(Collider a, Collider b, Rigidbody ra, Rigidbody rb, Vector3 depth)
		{
			int k = depth.x < depth.y ? (depth.x < depth.z ? 0 : 2) : (depth.y < depth.z ? 1 : 2);
			float sign = a.Min[k] + a.Max[k] < b.Min[k] + b.Max[k] ? -1 : 1;
			float ma = ra == null ? float.PositiveInfinity : ra.mass, mb = rb == null ? float.PositiveInfinity : rb.mass;
			float shareA = float.IsInfinity(ma) ? 0 : float.IsInfinity(mb) ? 1 : mb / (ma + mb);
			float common = float.IsInfinity(ma) ? 0 : float.IsInfinity(mb) ? 0 : (ma * ra.velocity[k] + mb * rb.velocity[k]) / (ma + mb);
			if (ra != null)
			{
				Vector3 p = ra.transform.position; p[k] += sign * depth[k] * shareA; ra.transform.position = p;
				Vector3 v = ra.velocity; if (v[k] * sign < 0) v[k] = common; ra.velocity = v;
			}
			if (rb != null)
			{
				Vector3 p = rb.transform.position; p[k] -= sign * depth[k] * (1 - shareA); rb.transform.position = p;
				Vector3 v = rb.velocity; if (v[k] * sign > 0) v[k] = common; rb.velocity = v;
			}
		}

		// to the collider's object, and to its rigidbody's object when that is a parent
		static void Tell(Collider c, string message, object arg)
		{
			// Disabled behaviours are skipped here, while Unity also sends trigger and collision
			// messages to disabled scripts.
			foreach (GameObject g in new[] { c.gameObject, c.attachedRigidbody?.gameObject }.Where(g => g != null).Distinct())
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
					if (m.enabled) Host.Call(m, message, arg);
		}

		/// <summary>The nearest non-trigger box that the ray enters from outside within the distance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			direction = direction.normalized;
			// Triggers are never hit here; Unity's Raycast hits them by default.
			foreach (Collider c in Colliders().Where(c => !c.isTrigger))
			{
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int axis = 0;
				for (int k = 0; k < 3; k++)
				{
					if (Math.Abs(direction[k]) < 1e-6f)
					{
						if (origin[k] < c.Min[k] || origin[k] > c.Max[k]) { enter = float.PositiveInfinity; break; }
						continue;
					}
					float t1 = (c.Min[k] - origin[k]) / direction[k], t2 = (c.Max[k] - origin[k]) / direction[k];
					if (Math.Min(t1, t2) > enter) { enter = Math.Min(t1, t2); axis = k; }
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter < 0 || enter > exit || enter > maxDistance || enter >= hitInfo.distance) continue;
				Vector3 normal = Vector3.zero;
				normal[axis] = direction[axis] > 0 ? -1 : 1;
				hitInfo = new RaycastHit { distance = enter, point = origin + direction * enter, normal = normal, collider = c };
			}
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) => Colliders().Where(c =>
		{
			Vector3 nearest = new Vector3(Mathf.Clamp(position.x, c.Min.x, c.Max.x), Mathf.Clamp(position.y, c.Min.y, c.Max.y), Mathf.Clamp(position.z, c.Min.z, c.Max.z));
			return Vector3.Distance(nearest, position) <= radius;
		}).ToArray();
	}
}
