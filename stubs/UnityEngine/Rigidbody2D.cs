// Stand-in for UnityEngine's Rigidbody2D (the engine can't be had here): velocity integrated in fixed steps, no gravity.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4 }

	public class Rigidbody2D : Component
	{
		Vector2 velocityValue;
		float massValue = 1f;
		[NonSerialized] Vector2 force;
		[NonSerialized] Vector2? target;

		public Vector2 velocity { get { return velocityValue; } set { velocityValue = value; } }
		/// <summary>
		/// Write-only here, while Unity's mass also has a getter.
		/// </summary>
		public float mass { set { massValue = value > 0f ? value : 1e-4f; } }
		public float drag { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }

		public void AddForce(Vector2 force) { this.force += force; }

		public void MovePosition(Vector2 position) { target = position; }

		internal void Step(float dt)
		{
			Vector2 v = velocityValue + force * (dt / massValue);
			force = Vector2.zero;
			if (drag > 0f) v *= 1f / (1f + dt * drag);
			bool fx = (constraints & RigidbodyConstraints2D.FreezePositionX) != 0, fy = (constraints & RigidbodyConstraints2D.FreezePositionY) != 0;
			if (fx) v.x = 0f;
			if (fy) v.y = 0f;
			velocityValue = v;
			Vector3 p = transform.position;
			Vector2 to = target ?? new Vector2(p.x + v.x * dt, p.y + v.y * dt);
			target = null;
			if (!fx) p.x = to.x;
			if (!fy) p.y = to.y;
			if (p != transform.position) transform.position = p;
		}
	}
}
