using UnityEngine;

/// <summary>
/// SpriteAnimator for UI Sprites. 
/// The update should occur after the tk2dUIManager's UpdateManaged step. Update occurs in LateUpdate to ensure this is the case.
/// Note that many dependent components (e.g. tk2dUIItem) should do all their updates in Update() so they should occur after the UpdateManaged step.
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{
	public override void LateUpdate()
	{
		// Uses tk2dUITime rather than Time.deltaTime so UI animations keep running while
		// Time.timeScale is zero.
		UpdateAnimation(tk2dUITime.deltaTime);
	}
}
