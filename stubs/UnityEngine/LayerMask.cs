// Stand-in for UnityEngine's LayerMask (the engine can't be had here): a fixed table of layer names.
namespace UnityEngine
{
	/// <summary>
	/// Layer names come from a fixed table here, not from the project's layer settings as in Unity.
	/// </summary>
	public struct LayerMask
	{
		static readonly string[] names = new string[32];

		static LayerMask()
		{
			names[0] = "Default";
			names[8] = "Player";
			names[9] = "Enemy";
			names[10] = "Boss";
			names[11] = "Bullet";
			names[12] = "Companion";
			names[13] = "Walls";
			names[14] = "Shield";
			names[15] = "Interactable";
		}

		int mask;

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int v) { return new LayerMask { mask = v }; }

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < names.Length; i++) if (names[i] != null && names[i] == layerName) return i;
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames)
			{
				int i = NameToLayer(n);
				if (i >= 0) m |= 1 << i;
			}
			return m;
		}
	}
}
