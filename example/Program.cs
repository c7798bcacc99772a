using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

class Program
{
	static void Main()
	{
		Host.Run(Console.In);
	}
}

// The engine's part at run time: loads the main menu, then runs frames and passes a player's input on,
// one command a line. What it prints goes to Console.Out, beside the game's log.
public static class Host
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	// the UI objects a finger is on, and where it is
	static readonly Dictionary<GameObject, Vector2> fingers = new Dictionary<GameObject, Vector2>();

	public static void Run(TextReader input)
	{
		fingers.Clear();
		Scenes.Register();
		SceneManager.LoadScene(0);
		Engine.Frame();
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			if (!Execute(line))
				break;
		Engine.Quit();
	}

	// Runs one command; false for quit.
	public static bool Execute(string line)
	{
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return true;
		try
		{
			switch (w[0])
			{
				case "quit":
					return false;
				case "frames":
					Engine.Frames(w.Length > 1 ? int.Parse(w[1], Inv) : 1);
					break;
				case "send":
					string[] parts = line.Trim().Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
					Send(parts[1], parts[2], parts.Length > 3 ? parts[3].Trim() : null);
					break;
				case "press":
					Press(w[1], w.Length > 2 ? int.Parse(w[2], Inv) : 1);
					break;
				case "axis":
					Input.SetJoystickNames("Gamepad");
					Input.SetAxis(w[1], float.Parse(w[2], Inv));
					break;
				case "drag":
					Drag(w[1], new Vector2(float.Parse(w[2], Inv), float.Parse(w[3], Inv)));
					break;
				case "up":
					Up(w[1]);
					break;
				case "show":
					Show();
					break;
				default:
					Console.Out.WriteLine("unknown command: " + w[0]);
					break;
			}
		}
		catch (IndexOutOfRangeException)
		{
			Console.Out.WriteLine("missing argument: " + line.Trim());
		}
		catch (FormatException)
		{
			Console.Out.WriteLine("bad number: " + line.Trim());
		}
		catch (Exception e)
		{
			Console.Out.WriteLine(e.GetType().Name + ": " + e.Message);
		}
		return true;
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
			Console.Out.WriteLine("no active object " + name);
		return go;
	}

	// What a tapped button or an animation event does: calls the method on each component that has it.
	static void Send(string name, string method, string arg)
	{
		GameObject go = Find(name);
		if (go == null)
			return;
		bool found = false;
		foreach (Component c in go.GetComponents<Component>())
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				MethodInfo m = Method(t, method, arg, out object[] args);
				if (m == null)
					continue;
				found = true;
				try
				{
					object r = m.Invoke(m.IsStatic ? null : c, args);
					if (r is System.Collections.IEnumerator routine && c is MonoBehaviour mb)
						mb.StartCoroutine(routine);
				}
				catch (TargetInvocationException e)
				{
					Console.Out.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
				}
				break;
			}
		if (!found)
			Console.Out.WriteLine(name + " has no " + method + (arg == null ? "()" : "(" + arg + ")"));
	}

	// The method of that name taking no argument, or one that the argument reads as.
	static MethodInfo Method(Type t, string name, string arg, out object[] args)
	{
		args = null;
		foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			if (m.Name != name)
				continue;
			ParameterInfo[] ps = m.GetParameters();
			if (arg == null && ps.Length == 0)
				return m;
			if (arg != null && ps.Length == 1 && TryRead(arg, ps[0].ParameterType, out object v))
			{
				args = new[] { v };
				return m;
			}
		}
		return null;
	}

	static bool TryRead(string s, Type type, out object v)
	{
		v = null;
		if (type == typeof(string))
			v = s;
		else if (type == typeof(int) && int.TryParse(s, NumberStyles.Integer, Inv, out int i))
			v = i;
		else if (type == typeof(float) && float.TryParse(s, NumberStyles.Float, Inv, out float f))
			v = f;
		else if (type == typeof(bool) && bool.TryParse(s, out bool b))
			v = b;
		else if (type.IsEnum && Enum.TryParse(type, s, true, out object e))
			v = e;
		return v != null;
	}

	// Holds the button, the key and the on-screen one, for n frames, then lets go.
	static void Press(string button, int n)
	{
		Input.SetButton(button, true);
		CrossPlatformInputManager.SetButton(button, true);
		Engine.Frames(n);
		Input.SetButton(button, false);
		CrossPlatformInputManager.SetButton(button, false);
	}

	static PointerEventData Pointer(Vector2 at)
	{
		return new PointerEventData(EventSystem.current) { position = at };
	}

	// A finger goes down on the object (at its place) the first time, then moves to the screen point.
	static void Drag(string name, Vector2 to)
	{
		GameObject go = Find(name);
		if (go == null)
			return;
		if (!fingers.TryGetValue(go, out Vector2 at))
		{
			at = go.transform.position;
			foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
				h.OnPointerDown(Pointer(at));
		}
		var drag = Pointer(to);
		foreach (IDragHandler h in go.GetComponents<IDragHandler>())
			h.OnDrag(drag);
		fingers[go] = to;
	}

	static void Up(string name)
	{
		GameObject go = Find(name);
		if (go == null)
			return;
		fingers.TryGetValue(go, out Vector2 at);
		if (!fingers.Remove(go))
			at = go.transform.position;
		foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
			h.OnPointerUp(Pointer(at));
	}

	// The screen: the scene, the time scale, then each active object that shows a text, plays an
	// animation state or a sound, has a body, a bool on or a fill below 1, is the camera, is selected
	// or was spawned during play.
	static void Show()
	{
		Scene scene = SceneManager.GetActiveScene();
		Console.Out.WriteLine("scene " + scene.name + " " + scene.buildIndex + " timeScale " + Time.timeScale.ToString(Inv));
		GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			GameObject go = t.gameObject;
			string text = null;
			Text ui = go.GetComponent<Text>();
			if (ui != null && ui.enabled && !string.IsNullOrEmpty(ui.text))
				text = ui.text;
			TextMesh mesh = go.GetComponent<TextMesh>();
			MeshRenderer renderer = go.GetComponent<MeshRenderer>();
			if (mesh != null && !string.IsNullOrEmpty(mesh.text) && (renderer == null || renderer.enabled))
				text = mesh.text;
			Animator anim = go.GetComponent<Animator>();
			string state = anim != null && anim.enabled ? anim.currentState : null;
			string bools = anim != null && anim.enabled ? string.Join(", ", anim.boolsOn) : "";
			Rigidbody2D body = go.GetComponent<Rigidbody2D>();
			Image image = go.GetComponent<Image>();
			bool fill = image != null && image.enabled && image.fillAmount < 1f;
			var clips = new List<string>();
			foreach (AudioSource source in go.GetComponents<AudioSource>())
				if (source.enabled && source.isPlaying && source.clip != null)
					clips.Add(source.clip.name);
			bool spawned = go.name.EndsWith("(Clone)");
			if (text == null && state == null && body == null && bools == "" && !fill && clips.Count == 0 && go.GetComponent<Camera>() == null && !spawned && go != selected)
				continue;
			Vector3 p = t.position;
			string s = "  " + go.name + " (" + p.x.ToString("0.##", Inv) + ", " + p.y.ToString("0.##", Inv) + ")";
			if (text != null)
				s += " \"" + text.Replace("\n", "\\n") + "\"";
			if (state != null)
				s += " [" + state + "]";
			if (body != null)
				s += " v(" + body.velocity.x.ToString("0.##", Inv) + ", " + body.velocity.y.ToString("0.##", Inv) + ")";
			if (bools != "")
				s += " on(" + bools + ")";
			if (fill)
				s += " fill " + image.fillAmount.ToString("0.##", Inv);
			if (clips.Count > 0)
				s += " playing " + string.Join(", ", clips);
			if (t.localScale.x < 0f)
				s += " mirrored";
			if (go == selected)
				s += " selected";
			Console.Out.WriteLine(s);
		}
	}
}
