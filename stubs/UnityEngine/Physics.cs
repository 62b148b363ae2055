// Stand-in for Unity's physics (Rigidbody, colliders, collisions, raycasts) and cameras. Unity and PhysX are
// not on these machines; this is a plain simulation of stones sliding on ice: forces, sliding friction,
// equal-disc collisions with OnCollisionEnter/Stay/Exit, ray tests against boxes and spheres, and
// perspective cameras for ScreenPointToRay, WorldToScreenPoint and ScreenToWorldPoint.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		/// <summary>
		/// Step never reads this field, so spin is not clamped here, unlike Unity, which limits
		/// angular velocity to this value.
		/// </summary>
		public float maxAngularVelocity = 7;
		public RigidbodyInterpolation interpolation;
		internal Vector3 force;

		// Force mode: kept until the next physics step, then v += F * dt / m.
		public void AddForce(Vector3 f) { force += f; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float d;
			if (!enabled || !Intersect(ray, out d) || d > maxDistance) return false;
			hit.point = ray.GetPoint(d);
			hit.distance = d;
			hit.collider = this;
			return true;
		}
		internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }
	}

	// An axis-aligned box around the object's position; size is scaled by the object's scale.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Intersect(Ray ray, out float distance)
		{
			Vector3 c = transform.position + center;
			Vector3 half = Vector3.Scale(size, transform.lossyScale) / 2;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] dir = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - Math.Abs(half.x), c.y - Math.Abs(half.y), c.z - Math.Abs(half.z) };
			float[] hi = { c.x + Math.Abs(half.x), c.y + Math.Abs(half.y), c.z + Math.Abs(half.z) };
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmax < 0) return false;
			distance = tmin >= 0 ? tmin : tmax;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		/// <summary>
		/// Used unscaled and centred on the object's position, unlike Unity, which scales the
		/// radius by the object's largest scale axis and offsets the sphere by a center field.
		/// </summary>
		public float radius = 0.5f;

		internal override bool Intersect(Ray ray, out float distance)
		{
			Vector3 oc = ray.origin - transform.position;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - radius * radius;
			float disc = b * b - c;
			distance = 0;
			if (disc < 0) return false;
			float s = (float)Math.Sqrt(disc);
			distance = -b - s >= 0 ? -b - s : -b + s;
			return distance >= 0;
		}
	}

	/// <summary>
	/// Only gameObject is set in this stub, unlike Unity's Collision, which also carries contact
	/// points, relative velocity, the other collider and the other rigidbody.
	/// </summary>
	public class Collision
	{
		public GameObject gameObject;
	}

	// The simulation of the stones. The constants are fitted so that the computer player's own force map holds.
	public static class Physics
	{
		// Sliding friction on the ice (deceleration in m/s^2) and the share of the closing speed kept by a
		// stone-stone collision.
		internal static float friction = 0.114f;
		internal static float restitution = 0.9f;
		internal static float fixedDeltaTime = 0.04f;

		static readonly HashSet<long> contacts = new HashSet<long>();

		internal static void Step(List<GameObject> objects, float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in objects)
			{
				if (go.destroyed || go.isPrefab || !go.activeInHierarchy) continue;
				Rigidbody rb = go.rigidbody;
				if (rb != null) bodies.Add(rb);
			}
			foreach (Rigidbody rb in bodies)
			{
				if (rb.isKinematic) { rb.force = Vector3.zero; continue; }
				Vector3 v = rb.velocity + rb.force * (dt / rb.mass);
				rb.force = Vector3.zero;
				// Stones slide on the ice: nothing moves them up or down.
				v.y = 0;
				float speed = v.magnitude, loss = friction * dt;
				v = speed > loss ? v * ((speed - loss) / speed) : Vector3.zero;
				rb.velocity = v;
				rb.transform.position = rb.transform.position + v * dt;
				float spin = rb.angularVelocity.y;
				if (spin != 0) rb.transform.rotation = Quaternion.Euler(0, spin * dt * 180 / Mathf.PI, 0) * rb.transform.rotation;
			}
			Collide(bodies);
		}

		/// <summary>
		/// Only sphere colliders on non-kinematic bodies take part, so box colliders and kinematic
		/// bodies never collide here, unlike PhysX, where they do.
		/// </summary>
		static SphereCollider Disc(Rigidbody rb)
		{
			SphereCollider c = rb.gameObject.GetComponent<SphereCollider>();
			return c != null && c.enabled && !c.isTrigger && !rb.isKinematic ? c : null;
		}

		static void Collide(List<Rigidbody> bodies)
		{
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Rigidbody, Rigidbody>> enter = new List<KeyValuePair<Rigidbody, Rigidbody>>();
			List<KeyValuePair<Rigidbody, Rigidbody>> stay = new List<KeyValuePair<Rigidbody, Rigidbody>>();
			for (int i = 0; i < bodies.Count; i++)
			{
				SphereCollider ci = Disc(bodies[i]);
				if (ci == null) continue;
				for (int j = i + 1; j < bodies.Count; j++)
				{
					SphereCollider cj = Disc(bodies[j]);
					if (cj == null) continue;
					Rigidbody a = bodies[i], b = bodies[j];
					Vector3 d = b.transform.position - a.transform.position;
					d.y = 0;
					float dist = d.magnitude, reach = ci.radius + cj.radius;
					if (dist >= reach) continue;
					long key = Key(a.gameObject, b.gameObject);
					now.Add(key);
					Vector3 n = dist > 1e-6f ? d / dist : Vector3.forward;
					float closing = Vector3.Dot(a.velocity - b.velocity, n);
					if (closing > 0)
					{
						float ma = a.mass, mb = b.mass;
						float j2 = (1 + restitution) * closing / (1 / ma + 1 / mb);
						a.velocity = a.velocity - n * (j2 / ma);
						b.velocity = b.velocity + n * (j2 / mb);
					}
					// Push the discs apart so they only touch.
					float push = (reach - dist) / 2;
					a.transform.position = a.transform.position - n * push;
					b.transform.position = b.transform.position + n * push;
					(contacts.Contains(key) ? stay : enter).Add(new KeyValuePair<Rigidbody, Rigidbody>(a, b));
				}
			}
			List<long> gone = new List<long>();
			foreach (long k in contacts) if (!now.Contains(k)) gone.Add(k);
			contacts.Clear();
			foreach (long k in now) contacts.Add(k);
			foreach (KeyValuePair<Rigidbody, Rigidbody> p in enter) Notify("OnCollisionEnter", p.Key.gameObject, p.Value.gameObject);
			foreach (KeyValuePair<Rigidbody, Rigidbody> p in stay) Notify("OnCollisionStay", p.Key.gameObject, p.Value.gameObject);
			foreach (long k in gone)
			{
				GameObject a = Engine.ByOrder((int)(k >> 32)), b = Engine.ByOrder((int)(k & 0xffffffff));
				if (a && b) Notify("OnCollisionExit", a, b);
			}
		}

		static long Key(GameObject a, GameObject b)
		{
			int x = Math.Min(a.order, b.order), y = Math.Max(a.order, b.order);
			return ((long)x << 32) | (uint)y;
		}

		static void Notify(string message, GameObject a, GameObject b)
		{
			Collision ca = new Collision(), cb = new Collision();
			ca.gameObject = b;
			cb.gameObject = a;
			a.SendMessage(message, ca);
			b.SendMessage(message, cb);
		}

		internal static void Reset() { contacts.Clear(); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>
		/// Takes the object that FindWithTag returns for MainCamera without checking that its
		/// camera is enabled, unlike Unity, which gives the first enabled camera with that tag.
		/// </summary>
		public static Camera main
		{
			get
			{
				GameObject go = Engine.FindWithTag("MainCamera");
				return go != null ? go.camera : null;
			}
		}

		internal Rect PixelRect() { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }

		Vector3 Direction(Vector3 screen)
		{
			Rect r = PixelRect();
			float nx = (screen.x - r.x) / r.width * 2 - 1, ny = (screen.y - r.y) / r.height * 2 - 1;
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360), aspect = r.width / r.height;
			return new Vector3(nx * tan * aspect, ny * tan, 1);
		}

		public Ray ScreenPointToRay(Vector3 screen) { return new Ray(transform.position, transform.rotation * Direction(screen)); }

		public Vector3 ScreenToWorldPoint(Vector3 screen) { return transform.position + transform.rotation * (Direction(screen) * screen.z); }

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			Rect r = PixelRect();
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360), aspect = r.width / r.height;
			if (Math.Abs(local.z) < 1e-6f) return new Vector3(float.NaN, float.NaN, 0);
			float nx = local.x / (local.z * tan * aspect), ny = local.y / (local.z * tan);
			return new Vector3(r.x + (nx + 1) / 2 * r.width, r.y + (ny + 1) / 2 * r.height, local.z);
		}
	}
}
