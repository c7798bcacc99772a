// Stand-in for UnityEngine's Input (the engine can't be had here): buttons, axes and pad names set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		class Button { public bool held, down, was; }

		static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joysticks = new string[0];

		public static void SetButton(string name, bool held)
		{
			if (!buttons.TryGetValue(name, out Button b)) buttons[name] = b = new Button();
			b.held = held;
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static void SetJoystickNames(params string[] names) { joysticks = names ?? new string[0]; }

		public static bool GetButton(string name) { return buttons.TryGetValue(name, out Button b) && b.was; }
		public static bool GetButtonDown(string name) { return buttons.TryGetValue(name, out Button b) && b.down; }

		public static float GetAxisRaw(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }

		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

		// edges are taken once, at the start of each frame
		internal static void BeginFrame()
		{
			foreach (Button b in buttons.Values)
			{
				b.down = b.held && !b.was;
				b.was = b.held;
			}
		}

		internal static void Reset()
		{
			buttons.Clear();
			axes.Clear();
			joysticks = new string[0];
		}
	}
}
