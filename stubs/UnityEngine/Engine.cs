// Stands in for the engine's player loop: the host's handle on scenes, frames, assets and quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class PendingInvoke
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly List<GameObject> assets = new List<GameObject>();
		static readonly List<GameObject> deferred = new List<GameObject>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool building, quitSent;
		const double FixedStep = 0.02;

		public static bool QuitRequested { get; private set; }

		public static void Reset()
		{
			foreach (GameObject go in objects) Forget(go);
			foreach (GameObject go in assets) Forget(go);
			objects.Clear();
			assets.Clear();
			deferred.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			building = false;
			quitSent = false;
			QuitRequested = false;
			Time.Reset();
			Application.Reset();
			Input.Reset();
			Random.Reset();
			Physics2D.Reset();
			SceneManagement.SceneManager.Reset();
			PlayerPrefs.Reload();
			ModuleReset.Run();
		}

		static void Forget(GameObject go)
		{
			go.destroyed = true;
			go.registered = false;
			foreach (Component c in go.components) c.destroyed = true;
		}

		public static GameObject Asset(string name)
		{
			var go = new GameObject(name, typeof(Transform), false);
			go.isAsset = true;
			assets.Add(go);
			return go;
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n && !QuitRequested; i++) Frame();
		}

		public static void Frame()
		{
			// Each frame advances game time by exactly one over the target frame rate, or one
			// sixtieth when none is set, whatever real time has passed; Unity measures the real
			// frame time instead.
			double dt = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time.BeginFrame(dt);
			SceneManagement.SceneManager.ApplyPending();
			Input.BeginFrame();
			RunStarts();
			while (Time.fixedTimeD + FixedStep <= Time.timeD + 1e-9)
			{
				Time.fixedTimeD += FixedStep;
				Time.inFixed = true;
				try
				{
					Broadcast("FixedUpdate");
					Physics2D.Step((float)FixedStep);
				}
				finally { Time.inFixed = false; }
				RunStarts();
			}
			RunStarts();
			Broadcast("Update");
			RunInvokes();
			foreach (Coroutine co in coroutines.ToArray()) if (Alive(co) && co.Ready(false)) co.Advance();
			Broadcast("LateUpdate");
			foreach (Coroutine co in coroutines.ToArray()) if (Alive(co) && co.Ready(true)) co.Advance();
			coroutines.RemoveAll(c => c.done);
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.timeD + 1e-9)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			if (Application.quitPending) Quit();
		}

		public static void Quit()
		{
			if (quitSent) return;
			quitSent = true;
			SendMessageToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		public static void SendMessageToAll(string method, object arg)
		{
			foreach (GameObject go in ActiveObjects())
				foreach (Component c in go.components.ToArray())
					if (Object.IsAlive(c) && go.activeInHierarchy) Call(c, method, arg);
		}

		internal static bool IsLive(GameObject go) { return go.registered && !go.deferred && !go.destroyed; }

		static bool Runs(Component c) { return Object.IsAlive(c) && IsLive(c.go) && c.go.activeInHierarchy && c.IsEnabled; }

		static bool Alive(Coroutine co)
		{
			if (!co.done && !(Object.IsAlive(co.owner) && IsLive(co.owner.go) && co.owner.go.activeInHierarchy)) co.done = true;
			return !co.done;
		}

		static List<Component> Behaviours()
		{
			var list = new List<Component>();
			foreach (GameObject go in objects)
				if (IsLive(go) && go.activeInHierarchy)
					foreach (Component c in go.components) if (c.IsEnabled) list.Add(c);
			return list;
		}

		static void Broadcast(string message)
		{
			foreach (Component c in Behaviours()) if (c.started && Runs(c)) Call(c, message);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 16; pass++)
			{
				List<Component> list = Behaviours().FindAll(c => c.awoken && !c.started);
				if (list.Count == 0) return;
				foreach (Component c in list)
					if (!c.started && Runs(c))
					{
						c.started = true;
						Call(c, "Start");
					}
			}
		}

		static void RunInvokes()
		{
			foreach (PendingInvoke inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv)) continue;
				if (!Object.IsAlive(inv.owner)) { invokes.Remove(inv); continue; }
				if (!IsLive(inv.owner.go) || !inv.owner.go.activeInHierarchy || inv.due > Time.timeD + 1e-9) continue;
				if (inv.rate > 0f) inv.due += inv.rate; else invokes.Remove(inv);
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
				if (m != null) Invoke(inv.owner, m, null);
			}
		}

		// the object and its descendants, parents first; optionally skipping inactive branches
		internal static List<GameObject> Subtree(GameObject root, bool onlyActiveSelf)
		{
			var list = new List<GameObject>();
			AddTree(root.transform, onlyActiveSelf, list);
			return list;
		}

		static void AddTree(Transform t, bool onlyActiveSelf, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.children) if (!onlyActiveSelf || c.gameObject.activeSelfFlag) AddTree(c, onlyActiveSelf, list);
		}

		internal static List<GameObject> ActiveObjects()
		{
			return objects.FindAll(go => IsLive(go) && go.activeInHierarchy);
		}

		internal static IEnumerable<T> FindAll<T>() where T : Object
		{
			foreach (GameObject go in ActiveObjects())
				foreach (Component c in go.components.ToArray()) if (c is T t && !c.destroyed) yield return t;
		}

		internal static void Register(GameObject root)
		{
			List<GameObject> all = Subtree(root, false);
			foreach (GameObject go in all)
			{
				if (go.registered) continue;
				assets.Remove(go);
				go.isAsset = false;
				go.registered = true;
				go.deferred = building;
				objects.Add(go);
				if (building) deferred.Add(go);
			}
			if (!building)
				foreach (GameObject go in all) if (IsLive(go) && go.activeInHierarchy) ActivateComponents(go);
		}

		// called after a transform changed its parent
		internal static void Reparented(GameObject go, bool wasActive)
		{
			GameObject p = go.transform.parentValue?.gameObject;
			if (p != null && p.isAsset && !go.isAsset)
			{
				foreach (GameObject g in Subtree(go, false))
				{
					objects.Remove(g);
					deferred.Remove(g);
					g.registered = g.deferred = false;
					g.isAsset = true;
					assets.Add(g);
				}
				return;
			}
			if (p != null && !p.isAsset && go.isAsset) { Register(go); return; }
			if (!IsLive(go) || wasActive == go.activeInHierarchy) return;
			foreach (GameObject g in Subtree(go, true)) if (wasActive) Deactivate(g); else ActivateComponents(g);
		}

		internal static void BuildScene(Action build)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentValue == null && !go.dontDestroy) DestroyNow(go);
			destroys.RemoveAll(d => !Object.IsAlive(d.Key));
			building = true;
			try { build?.Invoke(); }
			catch (Exception e) { LogException(e); }
			building = false;
			GameObject[] list = deferred.ToArray();
			deferred.Clear();
			foreach (GameObject go in list) go.deferred = false;
			foreach (GameObject go in list) if (IsLive(go) && go.activeInHierarchy) ActivateComponents(go);
		}

		internal static void ActivateComponents(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (Object.IsAlive(c) && IsLive(go) && go.activeInHierarchy) Awaken(c);
		}

		internal static void Awaken(Component c)
		{
			bool first = !c.awoken;
			if (first)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (Object.IsAlive(c) && c.go.activeInHierarchy && c.IsEnabled && !c.enabledSent)
			{
				c.enabledSent = true;
				Call(c, "OnEnable");
			}
			// as the engine does, each script hears OnApplicationPause(false) once, after its Awake
			if (first && Object.IsAlive(c)) Call(c, "OnApplicationPause", false);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c.enabledSent)
				{
					c.enabledSent = false;
					Call(c, "OnDisable");
				}
			foreach (Coroutine co in coroutines) if ((object)co.owner.go == go) co.done = true;
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			destroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(0f, t)));
		}

		static void DestroyNow(Object o)
		{
			if (!Object.IsAlive(o)) return;
			if (o is GameObject go)
			{
				List<GameObject> all = Subtree(go, false);
				if (IsLive(go)) foreach (GameObject g in all) Deactivate(g);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) if (c.awoken && Object.IsAlive(c)) Call(c, "OnDestroy");
				go.transform.Attach(null);
				foreach (GameObject g in all)
				{
					Forget(g);
					objects.Remove(g);
					assets.Remove(g);
				}
				Dropped();
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c.enabledSent)
				{
					c.enabledSent = false;
					Call(c, "OnDisable");
				}
				if (c.awoken) Call(c, "OnDestroy");
				c.go.components.Remove(c);
				c.destroyed = true;
				Dropped();
			}
			else if (!(o is Component)) o.destroyed = true;
		}

		static void Dropped()
		{
			foreach (Coroutine co in coroutines) if (!Object.IsAlive(co.owner)) co.done = true;
			invokes.RemoveAll(i => !Object.IsAlive(i.owner));
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			var key = (type, name, parameters);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && !m.IsGenericMethodDefinition && (parameters < 0 ? n <= 1 : n == parameters))
					{
						found = m;
						break;
					}
				}
			return methods[key] = found;
		}

		// sends a message to one component, if it has a method of that name
		internal static void Call(Component c, string name, object arg = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name, -1);
			if (m == null) return;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				args = new[] { arg ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
			}
			object r = Invoke(c, m, args);
			if (r is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
		}

		static object Invoke(Component c, MethodInfo m, object[] args)
		{
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
		}

		// a script's exception is logged and the frame goes on, as in the engine
		internal static void LogException(Exception e)
		{
			var sb = new System.Text.StringBuilder(e.GetType().Name + ": " + e.Message);
			foreach (string line in (e.StackTrace ?? "").Split('\n'))
				if (!line.Contains("System.Reflection.") && !line.Contains("InvokeStub_")) sb.Append('\n').Append(line.TrimEnd());
			Console.Out.WriteLine(sb.ToString());
		}
	}
}
