/*
 * Title screen. It starts looping music if a clip is set, then polls for any key. A key press
 * fades the music out and switches to the Game scene for the current day.
 */
using UnityEngine;
using System.Collections;


public class TitleSceneController : MonoBehaviour {
	public AudioClip backgroundMusic;
	void Start () {
		if (backgroundMusic != null) {
			SoundKit.instance.playBackgroundMusic(backgroundMusic, true);
			SoundKit.instance.backgroundSound.audioSource.volume = 1.0f;
		}
		
		StartCoroutine(WaitForKeyAndStart ());
	}
	
	IEnumerator WaitForKeyAndStart () {
		// Three empty frames pass before input is read.
		yield return 0;
		yield return 0;
		yield return 0;
		while (true) {
			if (Input.anyKeyDown) {
				SoundKit.instance.backgroundSound.fadeOutAndDontStop (1.0f, null);
				Fader.GetInstance().FadeAndSwitch (GameModel.GetInstance().GetDayStartString(), "Game", "camp0001");
				break;
			}
			yield return 0;
		}
	}
	
	void Update () {
	
	}
	
	void OnClickPlay () {
		
	}
}
