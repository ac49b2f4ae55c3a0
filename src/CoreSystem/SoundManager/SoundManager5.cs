using UnityEngine;

namespace CoreSystem.SoundManager
{
	/// <summary>
	/// Plays system sounds, effects, the looping ambience ("atoms") and music through the engine's
	/// audio sources. The first argument of the Play methods names a cue sheet; clips are loaded
	/// by path, so it is only shown.
	/// </summary>
	public class SoundManager5
	{
		static SoundManager5 instance;
		public static SoundManager5 Instance { get { return instance ?? (instance = new SoundManager5()); } }

		AudioSource system, sound, atoms, bgm;

		SoundManager5()
		{
			var go = new GameObject("SoundManager5");
			system = Source(go, "system");
			sound = Source(go, "sound");
			atoms = Source(go, "atoms");
			bgm = Source(go, "bgm");
		}

		static AudioSource Source(GameObject root, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(root.transform);
			return go.AddComponent<AudioSource>();
		}

		static void Play(AudioSource src, AudioClip clip, float delay, bool loop)
		{
			src.clip = clip;
			src.loop = loop;
			src.PlayDelayed(delay);
		}

		public void PlaySystem(string cue, string clip, float delay) { Play(system, Resources.Load<AudioClip>(clip), delay, false); }
		public void PlaySystem(string cue, AudioClip clip, float delay) { Play(system, clip, delay, false); }
		public void PlaySound(string cue, string clip) { PlaySound(cue, clip, 0f); }
		public void PlaySound(string cue, string clip, float delay) { Play(sound, Resources.Load<AudioClip>(clip), delay, false); }
		public void PlayAtoms(string clip) { Play(atoms, Resources.Load<AudioClip>(clip), 0f, true); }
		public void StopAtoms() { atoms.Stop(); }
		public void PlayBgm(AudioClip clip, bool fade) { Play(bgm, clip, 0f, true); }
	}
}
