// Stand-in for UnityEngine's GameObject (the engine can't be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformValue;
		internal bool activeSelfFlag = true, dontDestroy, isAsset, registered, deferred;
		string tagValue = "Untagged";

		public GameObject(string name) : this(name, typeof(Transform), true) { }

		internal GameObject(string name, Type transformType, bool register)
		{
			this.name = name;
			Attach((Component)Activator.CreateInstance(transformType, true));
			if (register) Engine.Register(this);
		}

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any tag is accepted here, and a null one becomes Untagged, while Unity rejects a tag
		/// that is not defined in the project.
		/// </summary>
		public string tag { get { return tagValue; } set { tagValue = value ?? "Untagged"; } }
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get { return activeSelfFlag && (transformValue.parentValue == null || transformValue.parentValue.gameObject.activeInHierarchy); }
		}

		public bool CompareTag(string tag) { return tagValue == tag; }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (!Engine.IsLive(this) || was == activeInHierarchy) return;
			foreach (GameObject go in Engine.Subtree(this, true))
				if (value) Engine.ActivateComponents(go); else Engine.Deactivate(go);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			if (c is Transform t) transformValue = t;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			if (c is Transform t)
			{
				// a RectTransform takes the place of the plain Transform
				Transform old = transformValue;
				components.Remove(old);
				components.Insert(0, c);
				c.go = this;
				t.TakeOver(old);
				transformValue = t;
				old.destroyed = true;
				return c;
			}
			Attach(c);
			if (Engine.IsLive(this) && activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T r && !c.destroyed) return r;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components) if (c is T r && !c.destroyed) list.Add(r);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (GameObject go in Engine.Subtree(this, !includeInactive))
				if (includeInactive || go.activeInHierarchy)
				{
					T r = go.GetComponent<T>();
					if (r != null) return r;
				}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (GameObject go in Engine.Subtree(this, !includeInactive))
				if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			// as the engine does, an inactive object finds nothing, even in an active parent
			if (!activeInHierarchy) return default(T);
			for (Transform t = transformValue; t != null; t = t.parentValue)
			{
				T r = t.gameObject.GetComponent<T>();
				if (r != null) return r;
			}
			return default(T);
		}

		/// <summary>
		/// A name containing slashes is not read as a path here, unlike Unity's Find.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.ActiveObjects()) if (go.name == name) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.ActiveObjects()) if (go.CompareTag(tag)) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.ActiveObjects()) if (go.CompareTag(tag)) list.Add(go);
			return list.ToArray();
		}
	}
}
