// Stand-in for the engine's Animator: records the state asked for and its parameters; plays no clips, sends no animation events.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// The state last asked for by Play; null until then, also in a copy made by Instantiate. The host shows it.
		[System.NonSerialized] public string currentState;
		public float speed = 1f;

		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void Play(string stateName)
		{
			currentState = stateName;
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		// The bools now on, for the host to show.
		public IEnumerable<string> boolsOn
		{
			get
			{
				foreach (var p in bools)
					if (p.Value)
						yield return p.Key;
			}
		}

		public bool GetBool(string name)
		{
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		// No transition consumes it, so a set trigger stays set and GetBool reads it.
		public void SetTrigger(string name)
		{
			bools[name] = true;
		}
	}
}
