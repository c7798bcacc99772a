// Stand-in for UnityEngine's Transform (the engine can't be had here): a hierarchy with local and world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps part of Unity's Transform, working out world placement by walking up parentValue;
	/// lossyScale is internal here, where Unity's is public.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPositionValue;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = new Vector3(1f, 1f, 1f);
		[System.NonSerialized] internal Transform parentValue;
		[System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		protected Transform() { }

		/// <summary>
		/// localPosition can only be set here, while Unity's can also be read.
		/// </summary>
		public Vector3 localPosition { set { localPositionValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 position
		{
			get
			{
				// Only this getter checks for a destroyed object; in Unity, reading rotation or
				// parent of a destroyed Transform throws MissingReferenceException too.
				if (destroyed) throw new MissingReferenceException("The object of type 'Transform' has been destroyed but you are still trying to access it.");
				return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue);
			}
			set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			get { return parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue); }
		}

		public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }
		public Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }

		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentValue != null) t = t.parentValue;
				return t;
			}
		}

		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent == parentValue) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 p = position;
			Quaternion r = rotation;
			Vector3 s = lossyScale;
			Attach(parent);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				Vector3 ps = parentValue == null ? new Vector3(1f, 1f, 1f) : parentValue.lossyScale;
				localScaleValue = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
			Engine.Reparented(gameObject, wasActive);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotationValue = localRotationValue * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		// links into the hierarchy without moving anything
		internal void Attach(Transform parent)
		{
			parentValue?.children.Remove(this);
			parentValue = parent;
			parent?.children.Add(this);
		}

		// a replacing transform (RectTransform) takes the place of the old one
		internal void TakeOver(Transform old)
		{
			localPositionValue = old.localPositionValue;
			localRotationValue = old.localRotationValue;
			localScaleValue = old.localScaleValue;
			parentValue = old.parentValue;
			if (parentValue != null) parentValue.children[parentValue.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform c in children) c.parentValue = this;
			old.children.Clear();
			old.parentValue = null;
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			p = localRotationValue * Vector3.Scale(localScaleValue, p) + localPositionValue;
			return parentValue == null ? p : parentValue.TransformPoint(p);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentValue != null) p = parentValue.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotationValue) * (p - localPositionValue);
			return new Vector3(Div(p.x, localScaleValue.x), Div(p.y, localScaleValue.y), Div(p.z, localScaleValue.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
	}

	public class MissingReferenceException : System.Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
