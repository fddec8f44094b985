/*
 * Keeps one Fader, surviving level loads, that switches scenes behind a black overlay. GetInstance
 * builds it on first use with a hidden background, hidden message text and a transparent overlay.
 * FadeAndSwitch fades the overlay's Alpha to 1, optionally shows the message until messageTime
 * passes or a key goes down, requests the level, then hides the message and fades back out.
 */
using UnityEngine;
using System.Collections;

public class Fader : MonoBehaviour {
	static Fader _instance;

	public float fadeTime = 0.5f;
	public float messageTime = 3.0f;
	tk2dSprite overlay;
	tk2dSprite background;
	tk2dTextMesh messageText;

	public static Fader GetInstance () {
		if (_instance == null) {
			GameObject go = new GameObject("Fader");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<Fader>();
			_instance.background = MakeChild(go, "Background").AddComponent<tk2dSprite>();
			_instance.messageText = MakeChild(go, "Message").AddComponent<tk2dTextMesh>();
			_instance.overlay = MakeChild(go, "Overlay").AddComponent<tk2dSprite>();
			_instance.overlay.color = Color.black * 0.0f;
			_instance.background.gameObject.SetActive(false);
			_instance.messageText.gameObject.SetActive(false);
		}
		return _instance;
	}
	
	static GameObject MakeChild (GameObject parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	public void FadeAndSwitch (string message, string sceneName, string backgroundName) {
		StartCoroutine(FadeAndSwitchSequence(message, sceneName, backgroundName));
	}
	
	IEnumerator FadeAndSwitchSequence (string message, string sceneName, string backgroundName) {
		Go.to(overlay, fadeTime, new GoTweenConfig().floatProp("Alpha", 1.0f).setEaseType(GoEaseType.SineIn));
		yield return new WaitForSeconds(fadeTime);
		
		if (!string.IsNullOrEmpty(message)) {
			background.SetSprite(backgroundName);
			background.gameObject.SetActive(true);
			messageText.text = message;
			messageText.gameObject.SetActive(true);
			yield return StartCoroutine(SkippableWait(messageTime));
		}
		
		Application.LoadLevel(sceneName);
		// The level loads at the end of a frame, so waiting one frame lets the new scene be built
		// before the message is hidden and the fade-out begins.
		yield return 0;
		background.gameObject.SetActive(false);
		messageText.gameObject.SetActive(false);
		Go.to(overlay, fadeTime, new GoTweenConfig().floatProp("Alpha", 0.0f).setEaseType(GoEaseType.SineOut));
	}

	public static IEnumerator SkippableWait (float time) {
		float startTime = Time.time;
		// The first yield skips the current frame, so a key that went down in the frame the wait
		// began doesn't end it at once.
		yield return 0;
		while (Time.time - startTime < time && !Input.anyKeyDown) {
			yield return 0;
		}
	}
}
