/*
 * Drives the Game level frame by frame through Play and checks the surfing rules: steering, spins
 * and landings with their point multipliers, bails and the switch to results, computer surfers,
 * collisions, the upgrades named by the words passed to Play.Start, and the camera, backdrop and
 * effects. Launch and LandAt form the shared path: Launch waits out the countdown and steers over
 * the lip, and LandAt holds the board angle until touchdown. Tests often set fields on live
 * components between frames to force a case quickly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SurfTests {
	static SurferController Player () {
		return Play.Find<PlayerSurfer>().surfer;
	}

	static SurferController Surfer (SurferID id) {
		return Object.FindObjectsOfType<SurferController>().First(s => s.surferID == id);
	}

	// Starts the Game level, waits for control and steers up over the lip.
	static SurferController Launch (params string[] words) {
		Play.Start("Game", words);
		// 121 frames pass the 120 frames of GET READY, so the 20 frames of A that follow actually
		// turn the board up.
		Play.Frames(121);
		Play.Frames(20, KeyCode.A);
		SurferController you = Player();
		while (!you.inAir)
			Play.Frames(1);
		return you;
	}

	// Keeps the board at offset radians from the flight until the surfer lands.
	static System.Collections.Generic.HashSet<string> LandAt (SurferController you, float offset, params KeyCode[] keys) {
		var seen = new System.Collections.Generic.HashSet<string>();
		while (you.inAir) {
			// The angle is set again before every frame so that neither spin input nor the game's
			// own updates move the board away from the chosen offset from the flight heading.
			you.angle = Mathf.Atan2(you.launchVector.y, you.launchVector.x) + offset;
			seen.UnionWith(Play.Frames(1, keys));
		}
		return seen;
	}

	[Fact]
	public void GetReadyThenSurfsUpAndSteers () {
		Play.Start("Game");
		Play.Frames(1);
		Assert.Contains("GET READY", Play.Texts());
		SurferController you = Player();
		Assert.Contains("SURF'S UP!!!", Play.Frames(120));
		Assert.Equal(0, you.angle, 3);
		float speed = you.surfSpeed;
		Play.Frames(10, KeyCode.A);
		float up = you.angle;
		Assert.True(up > 0.3f);
		Play.Frames(10, KeyCode.RightArrow);
		Assert.True(you.angle < up);
		Assert.True(you.surfSpeed > speed);
		Assert.Contains("Points: 0", Play.Texts());
		Assert.Contains("6th Place", Play.Texts());
	}

	[Fact]
	public void SpinsAirtimeAndDistanceScore () {
		SurferController you = Launch();
		// The changed gravity keeps the jump long enough for five spins plus the airtime and
		// distance bonuses within 360 frames of holding A.
		you.gravity = -60;
		var seen = Play.Frames(360, KeyCode.A);
		// Each full turn adds 100 more than the last: 360 gives +100 and 1800 gives +500.
		foreach (string bonus in new[] { " 360!\n+100", " 720!\n+200", " 1080!\n+300", " 1440!\n+400", " 1800!\n+500", "SPIN MASTA!\n+600", " AIRTIME!!\n+500", " DISTANCE!!\n+500" })
			Assert.Contains(seen, t => t.EndsWith(bonus));
	}

	[Fact]
	public void LandingsArePerfectGoodSketchyOrABail () {
		SurferController you = Launch();
		// The base jump is worth 50, so a perfect landing at offset 0 gives 50 * 1.5 = 75, an
		// offset of -0.5 keeps 50, a sketchy landing at -0.9 gives 25, and a bail at 1.5 gives 0.
		Assert.Contains(LandAt(you, 0), t => t.EndsWith("!\nx1.5"));
		Assert.Equal(75, you.totalTrickPoints);

		you = Launch();
		LandAt(you, -0.5f);
		Assert.Equal(50, you.totalTrickPoints);

		you = Launch();
		Assert.Contains("SKETCHY LANDING!\nx0.5", LandAt(you, -0.9f));
		Assert.Equal(25, you.totalTrickPoints);

		you = Launch();
		Assert.Contains("BAILED!", LandAt(you, 1.5f));
		Assert.False(you.onBoard);
		Assert.Equal(0, you.totalTrickPoints);
	}

	[Fact]
	public void BailRecordsResultsAndLoadsThem () {
		Play.Start("Game");
		Play.Frames(121);
		SurferController you = Player();
		// Holding D for 30 frames steers into the water, and the bail follows within the next 60
		// frames.
		Play.Frames(30, KeyCode.D);
		Assert.Contains("BAILED!", Play.Frames(60));
		Assert.False(you.onBoard);
		Assert.NotEmpty(Object.FindObjectsOfType<BoardLaunchAnimation>());

		Play.Start("Game");
		Play.Frames(121);
		you = Player();
		you.totalTrickPoints = 5000;
		Play.Frames(1);
		// Putting the break 100 units ahead of the player makes the wave bail him on the very next
		// frame.
		Play.Find<WaveController>().waveBreakPosX = you.transform.position.x + 100;
		Assert.Contains("BAILED!", Play.Frames(1));
		// After 150 frames all six surfers are recorded; the last result counts as the opponent
		// just beaten, and 60 more frames load SurfResults.
		Play.Frames(150);
		GameModel gm = GameModel.GetInstance();
		Assert.Equal(6, gm.results.Count);
		Assert.Equal(5000, gm.lastPlayerScore);
		Assert.Equal(gm.results.Last().id, gm.recentlyBeatenOpponent);
		Play.Frames(60);
		Assert.Equal("SurfResults", Application.loadedLevelName);
	}

	[Fact]
	public void ComputerSurfersJumpLandAndScoreBehindTheAce () {
		Play.Start("Game");
		Play.Frames(2);
		var others = Object.FindObjectsOfType<AISurferController>().Select(ai => ai.surfer).ToArray();
		var startPoints = others.ToDictionary(s => s, s => s.totalTrickPoints);
		var jumped = new System.Collections.Generic.HashSet<SurferController>();
		var seen = new System.Collections.Generic.HashSet<string>();
		// 30 * 60 = 1800 frames, which is thirty seconds of racing.
		for (int i = 0; i < 30 * 60; i++) {
			seen.UnionWith(Play.Frames(1));
			jumped.UnionWith(others.Where(s => s.inAir));
		}
		Assert.True(jumped.Count >= 3);
		Assert.Contains(others, s => s.totalTrickPoints > startPoints[s]);
		Assert.Contains(seen, t => new[] { "Cowabunga!", "Banzai!", "I'm locked in!", "Nailed it!", "That's how it's done", "wooooooo", "surf's up" }.Contains(t));
		// One frame after the player reaches 3000 points, the ace must hold at least as many.
		Player().totalTrickPoints = 3000;
		Play.Frames(1);
		Assert.True(Surfer(SurferID.SurfAce).totalTrickPoints >= 3000);
	}

	[Fact]
	public void SurfersThatMeetPushApartAndComplain () {
		Play.Start("Game");
		Play.Frames(7 * 60);
		SurferController you = Player();
		SurferController slater = Surfer(SurferID.Slater);
		// Slater is placed 10 units above the player; the push must leave them more than 10 units
		// apart and show Slater's chat bubble.
		slater.transform.position = you.transform.position + new Vector3(0, 10);
		Play.Frames(1);
		Assert.True(slater.collisionVector.y > 0);
		Play.Frames(10);
		Assert.True(slater.transform.position.y - you.transform.position.y > 10);
		Assert.True(slater.gameObject.GetComponentInChildren<ChatBubble>().textMesh.gameObject.activeSelf);
	}

	[Fact]
	public void WrenchSmashesAndWrenchesTheAce () {
		Play.Start("Game", "wrench");
		Play.Frames(121);
		SurferController you = Player();
		SurferController ace = Surfer(SurferID.SurfAce);
		var seen = new System.Collections.Generic.HashSet<string>();
		for (int hit = 0; hit < 5; hit++) {
			// Before each swing the ace is placed 30 units along the player's heading, and the 31
			// frames after the press let each hit finish.
			ace.transform.position = you.transform.position + new Vector3(Mathf.Cos(you.angle), Mathf.Sin(you.angle)) * 30;
			seen.UnionWith(Play.Frames(1, KeyCode.Space));
			seen.UnionWith(Play.Frames(31));
		}
		Assert.Contains(seen, t => t.EndsWith(" SMASH!\n+300"));
		Assert.Contains("TOTALLY WRENCHED!!\n+1000", seen);
		Assert.False(ace.onBoard);
		Assert.True(GameModel.GetInstance().hasWrenchedSurfAce);
		// The first four hits are smashes worth 300 each and the fifth wrenches the ace for 1000,
		// so 4 * 300 + 1000 = 2200.
		Assert.Equal(4 * 300 + 1000, you.totalTrickPoints);
	}

	[Fact]
	public void TrickGrabScoresAndBailsWhenHeldAtTheLanding () {
		SurferController you = Launch("trick");
		Play.Frames(30, KeyCode.W);
		// The trick text appears on the first frame after W is released, and its number after '+'
		// is the grab's points.
		string trick = Play.Frames(1).Single(t => t.Contains(" TRICK DUDE!\n+"));
		int points = int.Parse(trick.Substring(trick.IndexOf('+') + 1));
		Assert.True(points > 90);
		LandAt(you, 0);
		// A perfect landing multiplies the jump's 50 plus the trick points by 1.5, rounded up.
		Assert.Equal(Mathf.CeilToInt((50 + points) * 1.5f), you.totalTrickPoints);

		you = Launch("trick");
		Play.Frames(1);
		// Holding W through the landing must make the surfer bail.
		LandAt(you, 0, KeyCode.W);
		Assert.False(you.onBoard);
	}

	[Fact]
	public void HatMultipliesAndNewBoardIsRedAndSpinsFaster () {
		SurferController you = Launch("hat");
		Assert.Contains("Sweet Hat Bro!\nx1.5", LandAt(you, 0));
		// The hat's x1.5 stacks with the perfect landing's x1.5: 50 * 2.25 = 112.5, which is
		// rounded up to 113.
		Assert.Equal(Mathf.CeilToInt(50 * 1.5f * 1.5f), you.totalTrickPoints);

		you = Launch();
		float plain = you.angle;
		Play.Frames(10, KeyCode.A);
		plain = you.angle - plain;

		you = Launch("board");
		Assert.Equal(Color.red, you.boardSpriteAnimator.Sprite.color);
		float board = you.angle;
		Play.Frames(10, KeyCode.A);
		// Over the same 10 frames of A, the board upgrade must turn more than 1.3 times as far as
		// a plain board.
		Assert.True(you.angle - board > plain * 1.3f);
	}

	[Fact]
	public void InstructBlinksCameraFollowsBackdropShifts () {
		Play.Start("Game");
		SurfGameController game = Play.Find<SurfGameController>();
		Play.Frames(9 * 60);
		// Steering help is hidden at nine seconds, shows during the next two, and is gone for good
		// once a key is pressed.
		Assert.False(game.instructText.activeSelf);
		Assert.Contains("A/D or Left/Right to steer", Play.Frames(2 * 60));
		Play.Frames(1, KeyCode.A);
		Assert.DoesNotContain("A/D or Left/Right to steer", Play.Frames(60));

		FollowTarget follow = Play.Find<FollowTarget>();
		Assert.Equal(follow.target.position.x, game.camera2D.transform.position.x);
		Assert.Equal(follow.target.position.y, game.camera2D.transform.position.y);
		OceanBackdropMovement backdrop = Play.Find<OceanBackdropMovement>();
		Assert.NotEqual(backdrop.playerStartY, Player().transform.position.y);
		// The backdrop moves 0.2 units for each unit the player has moved vertically since the
		// start.
		Assert.Equal((Player().transform.position.y - backdrop.playerStartY) * 0.2f, backdrop.transform.localPosition.y, 3);
	}

	[Fact]
	public void WakeSprayAndBonusTextsShowAndGo () {
		SurferController you = Launch();
		Vector3 lip = you.transform.position;
		System.Func<tk2dSpriteAnimator, bool> spray = a => a.gameObject.name == "SpraySprite" && (a.transform.position - lip).magnitude < 20;
		// Right after the launch, two spray animations must sit within 20 units of the lip, and
		// none may be left within that range 60 frames later.
		Assert.Equal(2, Object.FindObjectsOfType<tk2dSpriteAnimator>().Count(spray));
		Assert.Contains(Object.FindObjectsOfType<tk2dSprite>(), s => s.gameObject.name == "WakeSprite" && s.Alpha > 0 && (s.transform.position - lip).magnitude < 30);
		Play.Frames(60);
		Assert.DoesNotContain(Object.FindObjectsOfType<tk2dSpriteAnimator>(), a => spray(a));

		SurfGameController game = Play.Find<SurfGameController>();
		game.ShowBonusText("one", you.transform.position);
		BonusText one = game.lastBonusText;
		game.ShowBonusText("two", you.transform.position);
		BonusText two = game.lastBonusText;
		// A second bonus text shown at the same point is placed 30 units below the first.
		Assert.Equal(one.transform.position.y - 30, two.transform.position.y, 3);
		var colors = Enumerable.Range(0, 8).Select(i => { Play.Frames(1); return one.textMesh.color; }).Distinct();
		// Over eight frames the first text's color takes exactly two values, which shows that it
		// flashes.
		Assert.Equal(2, colors.Count());
		Play.Frames(4 * 60);
		// After four seconds the texts are destroyed, and destroyed objects compare equal to null.
		Assert.True(one == null && two == null && game.lastBonusText == null);
	}

	[Fact]
	public void FakeGameOnlyOrdersSurfersForDrawing () {
		Play.Start("Game");
		Play.Find<SurfGameController>().isFake = true;
		Play.Frames(60);
		var byHeight = Object.FindObjectsOfType<SurferController>().OrderByDescending(s => s.transform.position.y).ToArray();
		// In a fake game the highest surfer gets sorting order 0 and each lower one the next
		// number, while places stay 0 and no points are shown.
		Assert.Equal(Enumerable.Range(0, 6), byHeight.Select(s => s.sprite.SortingOrder));
		Assert.All(byHeight, s => Assert.Equal(0, s.place));
		Assert.DoesNotContain("Points: 0", Play.Texts());
	}

	[Fact]
	public void PlayerAnimChangerPlaysTheUpgradeClip () {
		foreach (bool hat in new[] { true, false }) {
			Play.Start("Skippable");
			var idle = new tk2dSpriteAnimationClip { name = "Idle", frames = new string[4] };
			var hatIdle = new tk2dSpriteAnimationClip { name = "Idle", frames = new string[4] };
			var wrenchIdle = new tk2dSpriteAnimationClip { name = "Idle", frames = new string[4] };
			var go = new GameObject();
			var changer = go.AddComponent<PlayerAnimChanger>();
			changer.animator = go.AddComponent<tk2dSpriteAnimator>();
			changer.animator.Library = new tk2dSpriteAnimation { clips = new[] { idle } };
			changer.hatAnim = new tk2dSpriteAnimation { clips = new[] { hatIdle } };
			changer.wrenchAnim = new tk2dSpriteAnimation { clips = new[] { wrenchIdle } };
			// The frame set before the first update must survive the clip swap.
			changer.forceFrame = 2;
			GameModel.GetInstance().hasHat = hat;
			GameModel.GetInstance().hasWrench = !hat;
			Play.Frames(1);
			// All three clips are named Idle, so only an identity check shows which library was
			// used: the hat's one when the hat is owned, otherwise the wrench's one.
			Assert.Same(hat ? hatIdle : wrenchIdle, changer.animator.CurrentClip);
			Assert.Equal(2, changer.animator.CurrentFrame);
		}
	}
}
