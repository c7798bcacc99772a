// Stand-in for the engine's AudioSource: silent; it counts as playing from Play until its clip's length has passed in real time, or Stop.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;

		// What is playing and since when; a copy made by Instantiate starts silent.
		[System.NonSerialized] AudioClip playing;
		[System.NonSerialized] double startTime;

		public bool isPlaying
		{
			get { return playing != null && Time.realTimeD < startTime + playing.length; }
		}

		public void Play()
		{
			playing = clip;
			startTime = Time.realTimeD;
		}

		public void Stop()
		{
			playing = null;
		}
	}
}
