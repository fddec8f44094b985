/*
 * Checks single rules directly: rock-paper-scissors outcomes, ordinal suffixes, UI time under a
 * changed time scale, the board launch frame, touch text and surfer names. Test parallelization is
 * disabled for the assembly because these tests and the level tests share static state through
 * Host, Time and the GameModel singleton.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests {
	[Fact]
	public void RockPaperScissorsCheckWin () {
		var rps = new GameObject().AddComponent<RockPaperScissorsController>();
		Assert.Equal(RPSResult.PlayerWin, rps.CheckWin(RPSThrow.Rock, RPSThrow.Scissors));
		Assert.Equal(RPSResult.PlayerWin, rps.CheckWin(RPSThrow.Paper, RPSThrow.Rock));
		Assert.Equal(RPSResult.PlayerWin, rps.CheckWin(RPSThrow.Scissors, RPSThrow.Paper));
		Assert.Equal(RPSResult.PlayerLose, rps.CheckWin(RPSThrow.Rock, RPSThrow.Paper));
		Assert.Equal(RPSResult.PlayerLose, rps.CheckWin(RPSThrow.Scissors, RPSThrow.Rock));
		Assert.Equal(RPSResult.Tie, rps.CheckWin(RPSThrow.Paper, RPSThrow.Paper));
	}

	[Fact]
	public void OrdinalSuffixes () {
		string[] expected = { "1st", "2nd", "3rd", "4th", "11th", "12th", "13th", "21st", "111th" };
		foreach (string s in expected)
			Assert.Equal(s, SurfGameController.AppendOrdinalSuffix(int.Parse(s.Substring(0, s.Length - 2))));
	}

	[Fact]
	public void UITimeUndoesTimeScaleAndCapsRealTimeWhenPaused () {
		Host.Reset();
		Time.timeScale = 0.5f;
		tk2dUITime.Init();
		Host.Frame();
		tk2dUITime.Update();
		// With timeScale 0.5 the expected value is the real frame time of 1/60 s, not the halved
		// game time of 1/120 s.
		Assert.Equal(1f / 60f, tk2dUITime.deltaTime, 5);

		Time.timeScale = 0;
		for (int i = 0; i < 10; i++)
			Host.Frame();
		tk2dUITime.Update();
		// Ten frames at timeScale 0 are 10/60 s of real time, but the expected delta is capped at
		// 1/15 s.
		Assert.Equal(1f / 15f, tk2dUITime.deltaTime, 5);
		Host.Reset();
	}

	[Fact]
	public void BoardLaunchFrameWrapsNegativeAnimIntoRange () {
		Host.Reset();
		var go = new GameObject();
		var animator = go.AddComponent<tk2dSpriteAnimator>();
		animator.Library = new tk2dSpriteAnimation { clips = new[] { new tk2dSpriteAnimationClip { frames = new string[8] } } };
		var board = go.AddComponent<BoardLaunchAnimation>();
		board.animator = animator;
		board.startFrame = 2;
		board.endFrame = 6;
		board.anim = -1.5f;
		Host.Frame();
		// A negative anim still has to give a frame inside the 2 to 6 range, here 4.
		Assert.Equal(4, animator.CurrentFrame);
	}

	[Fact]
	public void UITouchTextFromTouch () {
		var touch = new Touch { phase = TouchPhase.Moved, fingerId = 3, position = new Vector2(1, 2), deltaPosition = new Vector2(0.5f, 0), deltaTime = 0.25f };
		Assert.Equal("Moved,3,(1.0, 2.0),(0.5, 0.0),0.25", new tk2dUITouch(touch).ToString());
	}

	[Fact]
	public void SurferNames () {
		Assert.Equal("Axle", SurferID.Axle.GetSurferName());
		Assert.Equal("Surf  Ace", SurferID.SurfAce.GetSurferName());
		Assert.Equal("You", SurferID.You.GetSurferName());
		// SurfAce's name has two spaces, and None gives an empty string rather than null.
		Assert.Equal(string.Empty, SurferID.None.GetSurferName());
	}
}
