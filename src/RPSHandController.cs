/*
 * Animates one rock-paper-scissors hand. It tweens between the extended and withdrawn anchor
 * positions, shakes by rotating, and swaps its sprite to reveal a throw. Rock and None leave the
 * sprite as Reset set it, so callers reset before a revealing shake.
 */
using UnityEngine;
using System.Collections;

public class RPSHandController : MonoBehaviour {
	public Transform handTransform;
	public Transform extendedTransform;
	public Transform withdrawnTransform;
	public tk2dSprite sprite;
	public bool isExtended;
	float upShakeRot;
	public float rotScaler = 1.0f;
	public float shakeRotMin = -12.0f;
	public float shakeRotMax = -8.0f;
	
	void Start () {
	}
	
	void Update () {
	}
	
	public void Reset () {
		sprite.SetSprite("hand0000");
	}
	
	public void Extend (float time = 1.0f) {
		Go.to(handTransform, time, new GoTweenConfig().position(extendedTransform.position).setEaseType(GoEaseType.SineOut));
	}
	
	public void Withdraw (float time = 1.0f) {
		Go.to(handTransform, time, new GoTweenConfig().position(withdrawnTransform.position).setEaseType(GoEaseType.SineOut));
	}
	
	public void Shake (RPSThrow revealThrow, float duration) {
		// A fresh lift angle for each shake, drawn between shakeRotMin and shakeRotMax, so
		// successive throws look different.
		upShakeRot = Random.Range(shakeRotMin, shakeRotMax);
		StartCoroutine(ShakeSequence(revealThrow, duration));
	}
	
	/// <summary>
	/// Splits duration 60/40: the hand rotates up over 0.6 of it, then down to 5 degrees over 0.4.
	/// With a duration of 0.25 that is 0.15 s and 0.1 s. The sprite changes only after both steps.
	/// </summary>
	IEnumerator ShakeSequence(RPSThrow revealThrow, float duration) {
		Go.to(handTransform, 0.6f * duration, new GoTweenConfig().localRotation(new Vector3(0, 0, upShakeRot * rotScaler)).setEaseType(GoEaseType.SineIn));
		yield return new WaitForSeconds(0.6f * duration);
		Go.to(handTransform, 0.4f * duration, new GoTweenConfig().localRotation(new Vector3(0, 0, 5.0f * rotScaler)).setEaseType(GoEaseType.SineOut));
		yield return new WaitForSeconds(0.4f * duration);
		if (revealThrow != RPSThrow.None) {
			if (revealThrow == RPSThrow.Paper) {
				sprite.SetSprite("hand0001");
			} else if (revealThrow == RPSThrow.Scissors){
				sprite.SetSprite("hand0002");
			}
		}
	}
	
	/// <summary>
	/// Editor context-menu entries that reset the hand and run a one-second shake for each throw.
	/// </summary>
	[ContextMenu("Test Shake")]
	void TestShake () {
		Reset();
		Shake(RPSThrow.None, 1.0f);
	}
	
	[ContextMenu("Test Paper")]
	void TestPaper () {
		Reset();
		Shake(RPSThrow.Paper, 1.0f);
	}
	
	[ContextMenu("Test Rock")]
	void TestRock () {
		Reset();
		Shake(RPSThrow.Rock, 1.0f);
	}

	[ContextMenu("Test Scissors")]
	void TestScissors () {
		Reset();
		Shake(RPSThrow.Scissors, 1.0f);
	}
}
