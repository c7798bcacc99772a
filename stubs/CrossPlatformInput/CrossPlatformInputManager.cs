// Stand-in for the standard assets' CrossPlatformInputManager: on-screen buttons that the host holds and releases.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		class VirtualButton
		{
			public bool held;
			// Time.frameCount when it was last pressed or released.
			public int changedAt = -1;
		}

		static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

		// For the host: holds or releases the button from the next frame on.
		public static void SetButton(string name, bool held)
		{
			VirtualButton button;
			if (!buttons.TryGetValue(name, out button))
				buttons[name] = button = new VirtualButton();
			if (button.held == held)
				return;
			button.held = held;
			button.changedAt = Time.frameCount;
		}

		public static bool GetButton(string name)
		{
			VirtualButton button;
			return buttons.TryGetValue(name, out button) && button.held;
		}

		// True only in the first frame the button is held.
		public static bool GetButtonDown(string name)
		{
			VirtualButton button;
			return buttons.TryGetValue(name, out button) && button.held && Time.frameCount == button.changedAt + 1;
		}

		internal static void Reset()
		{
			buttons.Clear();
		}
	}
}
