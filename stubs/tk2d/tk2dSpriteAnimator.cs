// Stand-in for 2D Toolkit's sprite animator: it advances the clip by its fps, shows the frame's
// sprite, and at the end of a Once clip stops and raises AnimationCompleted.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {
	public tk2dSpriteAnimation Library;
	public event Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	float clipTime;
	bool playing;
	bool paused;

	// The library's first clip.
	public tk2dSpriteAnimationClip DefaultClip { get { return Library.clips[0]; } }
	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public int CurrentFrame { get; private set; }
	public tk2dSprite Sprite { get { return GetComponent<tk2dSprite>(); } }

	public void Play () { Play(CurrentClip ?? DefaultClip); }
	public void Play (string name) { Play(Library.GetClipByName(name)); }
	public void Play (tk2dSpriteAnimationClip clip) {
		CurrentClip = clip;
		PlayFrom(0);
	}

	// Plays the current clip, or the default one, from the given time in seconds.
	public void PlayFrom (float time) {
		CurrentClip = CurrentClip ?? DefaultClip;
		playing = true;
		paused = false;
		SetFrame(Mathf.FloorToInt(time * CurrentClip.fps));
	}

	public void Pause () { paused = true; }

	public void SetFrame (int frame) {
		clipTime = frame / (CurrentClip ?? DefaultClip).fps;
		ShowFrame(frame);
	}

	void ShowFrame (int frame) {
		string[] frames = (CurrentClip ?? DefaultClip).frames;
		CurrentFrame = frame;
		if (Sprite != null && frame >= 0 && frame < frames.Length)
			Sprite.SetSprite(frames[frame]);
	}

	public void UpdateAnimation (float deltaTime) {
		if (!playing || paused || CurrentClip == null)
			return;
		clipTime += deltaTime;
		int frame = Mathf.FloorToInt(clipTime * CurrentClip.fps);
		int count = CurrentClip.frames.Length;
		if (CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && frame >= count) {
			playing = false;
			ShowFrame(count - 1);
			if (AnimationCompleted != null)
				AnimationCompleted(this, CurrentClip);
		} else {
			ShowFrame(frame % count);
		}
	}

	public virtual void LateUpdate () {
		UpdateAnimation(Time.deltaTime);
	}
}
