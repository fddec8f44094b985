// Stand-in for Prime31's SoundKit. There is no sound device: a sound is an AudioSource that keeps
// its clip, volume and loop, and a fade lowers its volume over time.
using System;
using System.Collections;
using UnityEngine;

public class SoundKit : MonoBehaviour {
	static SoundKit _instance;
	public SKSound backgroundSound;

	public static SoundKit instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject("SoundKit");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<SoundKit>();
			}
			return _instance;
		}
	}

	public void playBackgroundMusic (AudioClip clip, bool loop) {
		backgroundSound = Play(clip, loop);
	}

	public SKSound playSound (AudioClip clip) {
		return Play(clip, false);
	}

	public SKSound playSoundLooped (AudioClip clip) {
		return Play(clip, true);
	}

	SKSound Play (AudioClip clip, bool loop) {
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = loop;
		return new SKSound { audioSource = source };
	}

	public class SKSound {
		public AudioSource audioSource;

		// Takes the volume to 0 over the duration; the sound keeps playing.
		public void fadeOutAndDontStop (float duration, Action onComplete) {
			instance.StartCoroutine(FadeOut(duration, onComplete));
		}

		IEnumerator FadeOut (float duration, Action onComplete) {
			float startVolume = audioSource.volume;
			for (float t = 0; t < duration; t += Time.deltaTime) {
				audioSource.volume = startVolume * (1 - t / duration);
				yield return 0;
			}
			audioSource.volume = 0;
			if (onComplete != null)
				onComplete();
		}
	}
}
