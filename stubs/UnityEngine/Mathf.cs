// Stand-in for UnityEngine's Mathf (the engine can't be had here).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Clamp01 is internal here, whereas Unity's Mathf.Clamp01 is public.
	/// </summary>
	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		internal static float Clamp01(float t) { return t < 0f ? 0f : t > 1f ? 1f : t; }
	}
}
