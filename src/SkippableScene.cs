/*
 * After two frames, waits waitTime seconds (skippable through Fader.SkippableWait), then fades to
 * the configured next scene with its message and background.
 */
using UnityEngine;
using System.Collections;

public class SkippableScene : MonoBehaviour {
	public string nextSceneName;
	public string nextSceneMessage;
	public string nextSceneBackground;
	public float waitTime = 3.0f;
	
	IEnumerator Start () {
		yield return 0;
		yield return 0;
		
		yield return StartCoroutine(Fader.SkippableWait (waitTime));
		Fader.GetInstance().FadeAndSwitch (nextSceneMessage, nextSceneName, nextSceneBackground);
	}
	
	void Update () {
	
	}
}
