// Stand-in for Unity's physics, plain: bodies move by their velocity (and gravity), colliders are
// axis-aligned boxes, and each frame both sides of a pair that has just begun to touch get
// OnCollisionEnter / OnCollisionEnter2D / OnTriggerEnter once, when at least one of them has a
// body that is not kinematic. A body parented to another object rides with it. Objects on the UI
// layer (5) take no part, as NGUI's own camera keeps them apart. A falling body stops on the top of
// a solid box it comes down on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Simulate moves each active root object's bodies first. It then tests every pair of 3D
	/// colliders, and separately every pair of 2D colliders, for box overlap. Pairs in one
	/// hierarchy, and pairs with no moving body, are skipped. Pairs that were not in the previous
	/// frame's touching set get their enter messages once all pairs are tested. Rest lifts a
	/// falling body onto the box below it.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force) => velocity += force * (Engine.Step / mass);
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0)
		{
			Vector3 from = position - Vector3.up * upwardsModifier;
			Vector3 d = transform.position - from;
			if (d.magnitude > radius) return;
			AddForce(d.normalized * (force * (1 - d.magnitude / radius)));
		}
	}

	// Beside a Rigidbody it moves that same body.
	public class Rigidbody2D : Component
	{
		Vector2 ownVelocity;
		public Vector2 velocity
		{
			get { Rigidbody rb = GetComponent<Rigidbody>(); return rb != null ? (Vector2)rb.velocity : ownVelocity; }
			set
			{
				Rigidbody rb = GetComponent<Rigidbody>();
				if (rb != null) rb.velocity = new Vector3(value.x, value.y, rb.velocity.z);
				else ownVelocity = value;
			}
		}
		public float gravityScale = 1;
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Vector3 Half => new Vector3(0.5f, 0.5f, 0.5f);
		internal virtual Vector3 Center => Vector3.zero;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Half => size * 0.5f;
		internal override Vector3 Center => center;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 Half => new Vector3(radius, radius, radius);
		internal override Vector3 Center => center;
	}

	/// <summary>
	/// There is no isTrigger here, so 2D contacts always report OnCollisionEnter2D. Unity's
	/// Collider2D has isTrigger and sends OnTriggerEnter2D for triggers.
	/// </summary>
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		internal virtual Vector2 Half => new Vector2(0.5f, 0.5f);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Half => size * 0.5f;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 Half => new Vector2(radius, radius);
	}

	/// <summary>
	/// This holds no points here and acts as the default 1 by 1 box around its offset. Unity's
	/// collides along its polygon.
	/// </summary>
	public class PolygonCollider2D : Collider2D { }

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public ContactPoint[] contacts;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public ContactPoint2D[] contacts;
	}

	public struct RaycastHit
	{
		public Collider collider;
		/// <summary>
		/// This always gives the collider's transform. Unity's RaycastHit.transform gives the
		/// attached Rigidbody's transform when there is one.
		/// </summary>
		public Transform transform => collider?.transform;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();

		// A box: centre and half size.
		struct Box
		{
			public Vector3 c, h;
			public Vector3 Min => c - h;
			public Vector3 Max => c + h;
		}

		static Box BoxOf(Component col)
		{
			Vector3 p = col.transform.position;
			if (col is Collider c) return new Box { c = p + c.Center, h = c.Half };
			var c2 = (Collider2D)col;
			return new Box { c = p + (Vector3)c2.offset, h = new Vector3(c2.Half.x, c2.Half.y, 1e6f) };
		}

		static bool Takes(Component col) =>
			col.gameObject.activeInHierarchy && col.gameObject.layer != 5 && (col is Collider c ? c.enabled : ((Collider2D)col).enabled);

		internal static IEnumerable<Collider> Colliders() => Engine.objects.SelectMany(o => o.components.OfType<Collider>()).Where(Takes);
		internal static IEnumerable<Collider2D> Colliders2D() => Engine.objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(Takes);

		static bool Moves(GameObject o) => o.components.Any(c => c is Rigidbody r && !r.isKinematic || c is Rigidbody2D r2 && !r2.isKinematic);

		static bool Related(Transform a, Transform b)
		{
			for (Transform t = a; t != null; t = t.parentT) if (t == b) return true;
			for (Transform t = b; t != null; t = t.parentT) if (t == a) return true;
			return false;
		}

		internal static void Simulate()
		{
			float dt = Engine.Step;
			foreach (GameObject o in Engine.objects.ToList())
			{
				if (!o.activeInHierarchy || o.transform.parent != null) continue;
				foreach (Rigidbody rb in o.components.OfType<Rigidbody>())
				{
					if (rb.isKinematic) continue;
					if (rb.useGravity) rb.velocity += gravity * dt;
					o.transform.position += rb.velocity * dt;
				}
				foreach (Rigidbody2D rb in o.components.OfType<Rigidbody2D>())
				{
					if (rb.isKinematic || o.GetComponent<Rigidbody>() != null) continue;
					rb.velocity += (Vector2)(gravity * (rb.gravityScale * dt));
					o.transform.position += (Vector3)(rb.velocity * dt);
				}
			}
			var now = new HashSet<(Component, Component)>();
			var begun = new List<(Component, Component, Vector3)>();
			foreach (List<Component> cols in new[] { Colliders().Cast<Component>().ToList(), Colliders2D().Cast<Component>().ToList() })
			{
				Box[] boxes = cols.Select(BoxOf).ToArray();
				for (int i = 0; i < cols.Count; i++)
					for (int j = i + 1; j < cols.Count; j++)
					{
						Component a = cols[i], b = cols[j];
						if (Related(a.transform, b.transform) || !(Moves(a.gameObject) || Moves(b.gameObject))) continue;
						Vector3 lo = Max(boxes[i].Min, boxes[j].Min), hi = Min(boxes[i].Max, boxes[j].Max);
						if (lo.x > hi.x || lo.y > hi.y || lo.z > hi.z) continue;
						now.Add((a, b));
						if (!touching.Contains((a, b))) begun.Add((a, b, (lo + hi) * 0.5f));
						if (!Rest(a, boxes[i], b, boxes[j])) Rest(b, boxes[j], a, boxes[i]);
					}
			}
			touching = now;
			foreach ((Component a, Component b, Vector3 point) in begun)
			{
				Touch(a, b, point);
				Touch(b, a, point);
			}
		}

		// A falling body that meets a solid box with its centre above the box's top is set on that top.
		static bool Rest(Component self, Box s, Component other, Box o)
		{
			Rigidbody rb = self.GetComponent<Rigidbody>();
			if (!(self is Collider c && other is Collider oc) || c.isTrigger || oc.isTrigger || rb == null || rb.isKinematic || rb.velocity.y >= 0 || s.c.y < o.Max.y) return false;
			self.transform.position += new Vector3(0, o.Max.y - s.Min.y, 0);
			rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
			return true;
		}

		static void Touch(Component self, Component other, Vector3 point)
		{
			foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList())
			{
				if (other is Collider2D o2)
					Engine.Call(m, "OnCollisionEnter2D", new Collision2D { collider = o2, contacts = new[] { new ContactPoint2D { point = point } } });
				else if (((Collider)other).isTrigger || self is Collider s && s.isTrigger)
					Engine.Call(m, "OnTriggerEnter", other);
				else
					Engine.Call(m, "OnCollisionEnter", new Collision { collider = (Collider)other, contacts = new[] { new ContactPoint { point = point } } });
			}
		}

		static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
		static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		static Vector3 Closest(Box box, Vector3 p) => Max(box.Min, Min(box.Max, p));

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
			Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Vector3.Distance(Closest(BoxOf(c), position), position) <= radius).ToArray();

		// The sphere's sweep meets a box where the ray meets the box grown by the radius; colliders
		// that already hold the start are passed over.
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.PositiveInfinity;
			foreach (Collider c in Colliders())
			{
				Box b = BoxOf(c);
				b.h += new Vector3(radius, radius, radius);
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				bool miss = false;
				for (int k = 0; k < 3; k++)
				{
					float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z, v = k == 0 ? d.x : k == 1 ? d.y : d.z;
					float lo = k == 0 ? b.Min.x : k == 1 ? b.Min.y : b.Min.z, hi = k == 0 ? b.Max.x : k == 1 ? b.Max.y : b.Max.z;
					if (Math.Abs(v) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (miss || enter > exit || enter < 0 || enter > maxDistance || enter >= best) continue;
				best = enter;
				b.h -= new Vector3(radius, radius, radius);
				hitInfo = new RaycastHit { collider = c, distance = enter, point = Closest(b, origin + d * enter) };
			}
			return hitInfo.collider != null;
		}
	}

	public static class Physics2D
	{
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
			Physics.Colliders2D().Where(c =>
			{
				Vector3 p = c.transform.position + (Vector3)c.offset;
				Vector2 h = c.Half;
				float dx = Math.Max(Math.Abs(point.x - p.x) - h.x, 0), dy = Math.Max(Math.Abs(point.y - p.y) - h.y, 0);
				return dx * dx + dy * dy <= radius * radius;
			}).ToArray();
	}
}
