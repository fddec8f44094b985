// Stand-in for 2D Toolkit's animation library and its clips. A clip's frames are sprite names.
using System.Linq;

public class tk2dSpriteAnimation {
	public tk2dSpriteAnimationClip[] clips;

	public tk2dSpriteAnimationClip GetClipByName (string name) {
		return clips.FirstOrDefault(c => c.name == name);
	}
}

public class tk2dSpriteAnimationClip {
	public enum WrapMode { Loop, Once }

	public string name;
	public string[] frames;
	public float fps = 30;
	public WrapMode wrapMode;
}
