// Stand-in for Unity's audio (UnityEngine.AudioClip, AudioSource): nothing is heard; a source
// logs the clip it is asked to play and keeps its playing state.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void PlayDelayed(float delay)
		{
			isPlaying = clip;
			Debug.Log("[audio] " + gameObject.name + " plays " + (clip ? clip.name : "nothing") + (delay > 0 ? " after " + delay + "s" : "") + (loop ? " (loop)" : ""));
		}
		public void Stop()
		{
			if (isPlaying) Debug.Log("[audio] " + gameObject.name + " stops " + clip.name);
			isPlaying = false;
		}
	}
}
