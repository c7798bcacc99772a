// Stand-in for UnityEngine's 2D colliders (the engine can't be had here): circles and boxes, unrotated, scaled by the object.
using System;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		internal Vector2 Center
		{
			get
			{
				Vector3 s = transform.lossyScale;
				// The offset is scaled but not rotated with the object here, unlike Unity.
				return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			}
		}

		// circle: radius > 0; box: half extents
		internal virtual void Shape(out float radius, out Vector2 half) { radius = 0f; half = Vector2.zero; }

		internal Rigidbody2D Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentValue)
				{
					Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override void Shape(out float r, out Vector2 half)
		{
			Vector3 s = transform.lossyScale;
			r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			half = Vector2.zero;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override void Shape(out float r, out Vector2 half)
		{
			Vector3 s = transform.lossyScale;
			r = 0f;
			half = new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f);
		}
	}
}
