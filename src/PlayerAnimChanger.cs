/*
 * Swaps the animator to the wrench or hat variant of the clip with the same name, chosen from
 * GameModel's items, and keeps the frame. A wrench takes priority over a hat.
 */
using UnityEngine;

public class PlayerAnimChanger : MonoBehaviour {
	public tk2dSpriteAnimation wrenchAnim;
	public tk2dSpriteAnimation hatAnim;
	public tk2dSpriteAnimator animator;
	public int forceFrame = -1;
	public bool autoPause = true;
	
	void Start () {
		string playClipName = null;
		int useFrame = 0;
		// Prefers the clip that is already playing and its current frame. If there is none, it
		// falls back to the default clip's name at frame 0.
		if (string.IsNullOrEmpty(playClipName) && animator.CurrentClip != null) {
			playClipName = animator.CurrentClip.name;
			useFrame = animator.CurrentFrame;
		}
		if (string.IsNullOrEmpty(playClipName) && animator.DefaultClip != null) {
			playClipName = animator.DefaultClip.name;
		}
		// A non-negative forceFrame overrides whichever frame was picked.
		if (forceFrame >= 0) {
			useFrame = forceFrame;
		}
		if (playClipName != null) {
			if (GameModel.GetInstance().hasWrench) {
				animator.Play (wrenchAnim.GetClipByName(playClipName));
				if (autoPause)
					animator.Pause();
			}
			else if (GameModel.GetInstance().hasHat) {
				animator.Play (hatAnim.GetClipByName(playClipName));
				if (autoPause)
					animator.Pause();
			}
		}
		// Set last, so the chosen frame applies both to a swapped clip and when no swap happened.
		animator.SetFrame(useFrame);
	}
}
