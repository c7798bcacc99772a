// Stand-in for UnityEngine's Component and Behaviour (the engine can't be had here).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken, enabledSent, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transformValue; } }
		/// <summary>
		/// Read-only here, while in Unity a component's tag can also be set, which sets its
		/// object's tag.
		/// </summary>
		public string tag { get { return go.tag; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

		internal virtual bool IsEnabled { get { return true; } }

		public bool CompareTag(string tag) { return go.CompareTag(tag); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		internal override bool IsEnabled { get { return enabledFlag; } }

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (go == null || !Engine.IsLive(go) || !go.activeInHierarchy) return;
				if (value) Engine.Awaken(this);
				else if (enabledSent)
				{
					enabledSent = false;
					Engine.Call(this, "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled { get { return enabledFlag && go != null && go.activeInHierarchy; } }
	}
}
