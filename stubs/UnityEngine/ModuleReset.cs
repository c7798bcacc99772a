// Puts the module and plug-in stand-ins' static state back as at start; Engine.Reset calls it.
using UnityEngine.Purchasing;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
	internal static class ModuleReset
	{
		internal static void Run()
		{
			CrossPlatformInputManager.Reset();
			FakeStore.Reset();
			AudioListener.volume = 1f;
			QualitySettings.Reset();
		}
	}
}
