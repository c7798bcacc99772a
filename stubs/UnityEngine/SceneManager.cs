// Stand-in for UnityEngine.SceneManagement (the engine can't be had here): scenes are methods the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name, int buildIndex)
		{
			this.name = name;
			this.buildIndex = buildIndex;
		}

		public string name { get; }
		public int buildIndex { get; }
	}

	public static class SceneManager
	{
		static readonly SortedDictionary<int, KeyValuePair<string, Action>> scenes = new SortedDictionary<int, KeyValuePair<string, Action>>();
		static Scene active = new Scene("", -1);
		static int pending = -1;

		// the host's side: a scene is a build index, a name and a method that builds it
		public static void Register(int buildIndex, string name, Action build)
		{
			scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
		}

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(int sceneBuildIndex)
		{
			if (scenes.ContainsKey(sceneBuildIndex)) pending = sceneBuildIndex;
			else Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded: it is not in the build.");
		}

		public static void LoadScene(string sceneName)
		{
			foreach (var s in scenes)
				if (s.Value.Key == sceneName)
				{
					pending = s.Key;
					return;
				}
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build.");
		}

		internal static void ApplyPending()
		{
			if (pending < 0) return;
			int index = pending;
			pending = -1;
			active = new Scene(scenes[index].Key, index);
			Engine.BuildScene(scenes[index].Value);
		}

		internal static void Reset()
		{
			active = new Scene("", -1);
			pending = -1;
		}
	}
}
