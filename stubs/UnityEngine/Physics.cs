// Stand-in for Unity 4's physics: rigidbodies with gravity down to a floor at y=0, axis-aligned
// box contact (a sphere counts as its box), static colliders pushing bodies out, the contact
// messages, and raycasts with a layer mask. Not a physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Each Simulate step first moves every non-kinematic rigidbody, then tests each pair of
	/// enabled colliders; the contacts set carried from step to step is what tells enter from stay
	/// and finds the exits.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag;
		public bool isKinematic, useGravity = true;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			// Mass is ignored here, so Force acts like Acceleration and Impulse like
			// VelocityChange; Unity divides Force and Impulse by the rigidbody's mass.
			velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 center;

		internal virtual Vector3 Extents { get { return Vector3.zero; } }

		internal Vector3 Min { get { return Center - Extents; } }
		internal Vector3 Max { get { return Center + Extents; } }
		Vector3 Center
		{
			get { Vector3 s = transform.localScale; return transform.position + transform.rotation * new Vector3(center.x * s.x, center.y * s.y, center.z * s.z); }
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents { get { Vector3 s = transform.localScale; return new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) / 2; } }
	}

	public sealed class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 Extents { get { Vector3 s = transform.localScale; return Vector3.one * radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }
	}

	public sealed class Collision
	{
		public readonly Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		internal Collision(Collider other) { collider = other; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class LayerMask
	{
		static readonly List<string> names = new List<string> { "Default" };

		/// <summary>A name gets the next free layer on first use.</summary>
		public static int NameToLayer(string name)
		{
			// An unknown name gets a new layer in this stub, while Unity returns -1 for a name
			// that is not set up in the project.
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name);
		}
	}

	public static class Physics
	{
		public const float GRAVITY = 9.81f;
		internal static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
		static readonly HashSet<int> ignored = new HashSet<int>();

		/// <summary>The layer collision matrix of the project's settings.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignored.Add(layer1 * 32 + layer2); ignored.Add(layer2 * 32 + layer1); }
			else { ignored.Remove(layer1 * 32 + layer2); ignored.Remove(layer2 * 32 + layer1); }
		}

		static List<Collider> Colliders()
		{
			return Engine.Objects.SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody body in Engine.Objects.Select(go => go.rigidbody).Where(b => b && !b.isKinematic).ToList())
			{
				if (body.useGravity) body.velocity.y -= GRAVITY * dt;
				body.velocity *= Math.Max(0, 1 - body.drag * dt);
				Vector3 p = body.transform.position + body.velocity * dt;
				if (p.y < 0) { p.y = 0; body.velocity.y = Math.Max(0, body.velocity.y); }
				body.transform.position = p;
			}
			List<Collider> all = Colliders();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || (!a.rigidbody && !b.rigidbody) || ignored.Contains(a.gameObject.layer * 32 + b.gameObject.layer) || !Overlap(a, b)) continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					bool trigger = a.isTrigger || b.isTrigger, was = contacts.Contains(pair);
					if (trigger)
					{
						a.gameObject.SendMessage(was ? "OnTriggerStay" : "OnTriggerEnter", b);
						b.gameObject.SendMessage(was ? "OnTriggerStay" : "OnTriggerEnter", a);
						continue;
					}
					if (!a.rigidbody) PushOut(b, a); else if (!b.rigidbody) PushOut(a, b);
					if (was) continue;
					// Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and
					// OnCollisionExit, which this stub never does.
					a.gameObject.SendMessage("OnCollisionEnter", new Collision(b));
					b.gameObject.SendMessage("OnCollisionEnter", new Collision(a));
				}
			// A collider that is switched off or put away leaves without OnTriggerExit, as in the engine.
			foreach (var pair in contacts)
				if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger) && all.Contains(pair.Item1) && all.Contains(pair.Item2))
				{
					pair.Item1.gameObject.SendMessage("OnTriggerExit", pair.Item2);
					pair.Item2.gameObject.SendMessage("OnTriggerExit", pair.Item1);
				}
			contacts = now;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		/// <summary>Moves a body out of a static collider along the axis of least overlap.</summary>
		static void PushOut(Collider body, Collider wall)
		{
			if (body.rigidbody.isKinematic) return;
			float[] push = {
				wall.Max.x - body.Min.x, wall.Min.x - body.Max.x,
				wall.Max.y - body.Min.y, wall.Min.y - body.Max.y,
				wall.Max.z - body.Min.z, wall.Min.z - body.Max.z };
			int k = Enumerable.Range(0, 6).OrderBy(i => Math.Abs(push[i])).First();
			Vector3 move = new Vector3(k / 2 == 0 ? push[k] : 0, k / 2 == 1 ? push[k] : 0, k / 2 == 2 ? push[k] : 0);
			body.transform.position += move;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit { distance = maxDistance };
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float near = 0, far = maxDistance;
				Vector3 min = c.Min, max = c.Max;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (d[i] == 0) { if (o[i] < lo[i] || o[i] > hi[i]) near = far + 1; continue; }
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < hit.distance)
					hit = new RaycastHit { distance = near, point = ray.origin + ray.direction * near, collider = c };
			}
			return hit.collider != null;
		}
	}
}
