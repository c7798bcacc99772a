// Stand-in for the engine's Resources: text assets read from Resources/<path>.txt beside the running program.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// Null when there is no such file or the type isn't a TextAsset.
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) != typeof(TextAsset))
				return null;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file))
				return null;
			var asset = new TextAsset(File.ReadAllText(file));
			asset.name = Path.GetFileName(path);
			return asset as T;
		}
	}
}
