// Stand-in for UnityEngine's Physics2D (the engine can't be had here): queries, body steps and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// RaycastHit2D here exposes only collider and point. Unity's also exposes distance, normal and
	/// fraction publicly.
	/// </summary>
	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		internal float distance { get; set; }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		struct Shape
		{
			public Collider2D collider;
			public Rigidbody2D body;
			public bool circle;
			public Vector2 center, half;
			public float radius;
		}

		static Dictionary<(int, int), (Collider2D a, Collider2D b)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D)>();

		// the layer collision matrix: pairs of layers whose colliders never touch
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		internal static void Reset() { contacts.Clear(); ignoredLayers.Clear(); }

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			ignoredLayers.Add(key);
		}

		static List<Shape> Shapes(int layerMask)
		{
			var list = new List<Shape>();
			foreach (Collider2D c in Engine.FindAll<Collider2D>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				c.Shape(out float r, out Vector2 half);
				list.Add(new Shape { collider = c, body = c.Body, circle = c is CircleCollider2D, center = c.Center, half = half, radius = r });
			}
			return list;
		}

		static bool Overlap(Shape a, Shape b)
		{
			if (a.circle && b.circle) return (a.center - b.center).sqrMagnitude < (a.radius + b.radius) * (a.radius + b.radius);
			if (!a.circle && !b.circle)
				return Math.Abs(a.center.x - b.center.x) < a.half.x + b.half.x && Math.Abs(a.center.y - b.center.y) < a.half.y + b.half.y;
			Shape c = a.circle ? a : b, box = a.circle ? b : a;
			float dx = Math.Max(Math.Abs(c.center.x - box.center.x) - box.half.x, 0f);
			float dy = Math.Max(Math.Abs(c.center.y - box.center.y) - box.half.y, 0f);
			return dx * dx + dy * dy < c.radius * c.radius;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			var query = new Shape { circle = true, center = point, radius = radius };
			var list = new List<Collider2D>();
			foreach (Shape s in Shapes(layerMask)) if (Overlap(query, s)) list.Add(s.collider);
			return list.ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hit = new RaycastHit2D();
			Vector2 d = direction.normalized;
			if (d == Vector2.zero) return hit;
			float best = distance;
			foreach (Shape s in Shapes(layerMask))
			{
				float t = s.circle ? RayCircle(origin, d, s) : RayBox(origin, d, s);
				if (t >= 0f && t <= best && (hit.collider == null || t < hit.distance))
				{
					best = t;
					hit = new RaycastHit2D { collider = s.collider, point = origin + d * t, distance = t };
				}
			}
			return hit;
		}

		// distance along the ray to the shape, 0 from inside, -1 when missed
		static float RayCircle(Vector2 o, Vector2 d, Shape s)
		{
			Vector2 m = o - s.center;
			float c = m.sqrMagnitude - s.radius * s.radius;
			if (c <= 0f) return 0f;
			float b = Vector2.Dot(m, d), disc = b * b - c;
			if (b > 0f || disc < 0f) return -1f;
			return -b - (float)Math.Sqrt(disc);
		}

		static float RayBox(Vector2 o, Vector2 d, Shape s)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
			float[] oc = { o.x - s.center.x, o.y - s.center.y }, dc = { d.x, d.y }, hc = { s.half.x, s.half.y };
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs(dc[i]) < 1e-9f)
				{
					if (Math.Abs(oc[i]) > hc[i]) return -1f;
					continue;
				}
				float t1 = (-hc[i] - oc[i]) / dc[i], t2 = (hc[i] - oc[i]) / dc[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return -1f;
			}
			return tmin;
		}

		// one fixed step: bodies move, then trigger pairs get Enter, Stay or Exit
		internal static void Step(float dt)
		{
			foreach (Rigidbody2D rb in Engine.FindAll<Rigidbody2D>()) rb.Step(dt);
			List<Shape> shapes = Shapes(-1);
			var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
			for (int i = 0; i < shapes.Count; i++)
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape a = shapes[i], b = shapes[j];
					// Pairs without a trigger are skipped. Solid colliders here neither push each
					// other apart nor get OnCollision messages, unlike Unity's physics.
					if (!(a.collider.isTrigger || b.collider.isTrigger) || (a.body == null && b.body == null) || (object)a.body == b.body) continue;
					int la = a.collider.gameObject.layer, lb = b.collider.gameObject.layer;
					if (ignoredLayers.Contains((Math.Min(la, lb), Math.Max(la, lb))) || !Overlap(a, b)) continue;
					if (a.collider.id > b.collider.id) { Shape x = a; a = b; b = x; }
					now[(a.collider.id, b.collider.id)] = (a.collider, b.collider);
				}
			var before = contacts;
			contacts = now;
			foreach (var p in now) Pair(p.Value.Item1, p.Value.Item2, before.ContainsKey(p.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var p in before) if (!now.ContainsKey(p.Key)) Pair(p.Value.a, p.Value.b, "OnTriggerExit2D");
		}

		static void Pair(Collider2D a, Collider2D b, string message)
		{
			Send(a, b, message);
			Send(b, a, message);
		}

		// to the collider's object and to its body's object, when that is another one
		static void Send(Collider2D self, Collider2D other, string message)
		{
			if (!Object.IsAlive(self)) return;
			Rigidbody2D body = self.Body;
			Send(self.gameObject, other, message);
			if (body != null && (object)body.gameObject != self.gameObject) Send(body.gameObject, other, message);
		}

		static void Send(GameObject go, Collider2D other, string message)
		{
			if (!Object.IsAlive(go) || !Engine.IsLive(go) || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) if (Object.IsAlive(c) && go.activeInHierarchy) Engine.Call(c, message, other);
		}
	}
}
