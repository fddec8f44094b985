/*
 * Plays a looping range of sprite frames while moving the object along launchVector, which
 * gravityVector changes each second.
 */
using UnityEngine;

public class BoardLaunchAnimation : MonoBehaviour {
	
	public Vector3 launchVector;
	public Vector3 gravityVector;
	
	public tk2dSpriteAnimator animator;
	public float animDelta;
	public float anim;
	public int startFrame;
	public int endFrame;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		anim += animDelta * Time.deltaTime;
		
		int numFrames = endFrame - startFrame;
		int frame = Mathf.FloorToInt(anim);
		// The modulo can be negative when anim runs backwards; e.g. frame -1 with 4 frames becomes
		// 3, so endFrame itself is never shown.
		frame = frame % numFrames;
		if(frame < 0)
			frame += numFrames;
		
		
		frame += startFrame;
		
		animator.SetFrame(frame);
		
		transform.position += launchVector * Time.deltaTime;
		
		launchVector += gravityVector*Time.deltaTime;
		
	}
}
