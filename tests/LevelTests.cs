/*
 * Plays whole levels from a fresh start through Play and checks what the player would see: the
 * title leading to the Day 1 card and then Game, Skippable leading to Title, the ranked results
 * leading to the next day or the bunk house, and a rock-paper-scissors series. Each test begins
 * with Play.Start, which resets the host and the GameModel singleton, then advances frames,
 * pressing keys where the level waits for input.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {
	[Fact]
	public void TitleKeyShowsDayOneThenLoadsGame () {
		Play.Start("Title");
		Play.Frames(5);
		Assert.Equal("title", SoundKit.instance.backgroundSound.audioSource.clip.name);
		Play.Frames(1, KeyCode.Space);
		Play.Frames(40);
		Assert.Contains("Day 1", Play.Texts());
		Assert.Contains(Object.FindObjectsOfType<tk2dSprite>(), s => s.spriteName == "camp0001");
		Play.Frames(200);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Contains("GET READY", Play.Texts());
	}

	[Fact]
	public void SkippableSwitchesToTitle () {
		Play.Start("Skippable");
		Play.Frames(100);
		Assert.Equal("Skippable", Application.loadedLevelName);
		Play.Frames(1, KeyCode.Space);
		Play.Frames(40);
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void ResultsRankTheSurfersThenGoToTheNextDay () {
		Play.Start("SurfResults");
		Play.Frames(10);
		var results = Play.Find<SurfResultsController>();
		Assert.Equal("#1   The Surf  Ace", results.resultsFields[0].text);
		Assert.Equal("450", results.resultsScoreFields[2].text);
		Assert.Equal(Color.yellow, results.resultsFields[2].color);
		Assert.Equal("PodiumWin", results.dudeMap[(int)SurferID.SurfAce].dude.CurrentClip.name);
		// Axle ends up in the sixth podium slot (index 5), so his dude stands at that transform's
		// x and plays StandLeft, while the winner plays PodiumWin.
		Assert.Equal(results.dudeTransforms[5].position.x, results.dudeMap[(int)SurferID.Axle].dude.transform.position.x);
		Assert.Equal("StandLeft", results.dudeMap[(int)SurferID.Axle].dude.CurrentClip.name);
		Assert.Contains("Press any key", Play.Texts());
		// A frame is 1/60 s here, so 7 * 60 frames are seven seconds and 4 * 60 are four.
		Play.Frames(7 * 60);
		Assert.Contains("Day 2", Play.Texts());
		Play.Frames(4 * 60);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void ResultsGoToTheBunkHouseAfterAGoodScore () {
		Play.Start("SurfResults");
		// The score is set after the level starts, because Play.Start clears the GameModel; 500 is
		// enough to take the bunk-house branch instead of the next day.
		GameModel.GetInstance().lastPlayerScore = 500;
		// An empty setup lets the BunkHouse level load without building its scene, and it is
		// removed at the end so later tests do not inherit it.
		Host.setups["BunkHouse"] = () => { };
		Play.Frames(10);
		Play.Frames(1, KeyCode.Space);
		Play.Frames(40);
		Assert.Contains("Later that night", Play.Texts());
		Play.Frames(4 * 60);
		Assert.Equal("BunkHouse", Application.loadedLevelName);
		Host.setups.Remove("BunkHouse");
	}

	[Fact]
	public void RockPaperScissorsSeriesEndsAtTwoWins () {
		var seen = new HashSet<string>();
		var rps = PlaySeries(false, seen);
		Assert.False(rps.gameRunning);
		Assert.False(rps.uiContainer.activeSelf);
		// The series stops as soon as either side reaches two wins, so the larger count is exactly
		// 2.
		Assert.Equal(2, System.Math.Max(rps.wins, rps.losses));
		Assert.Contains("you\nWins: " + rps.wins, seen);
		Assert.Contains("surf ace\nWins: " + rps.losses, seen);
		Assert.Contains(rps.playerWon ? "Win!!!" : "Lose!!!", seen);

		rps = PlaySeries(true, seen);
		Assert.True(rps.playerWon);
		Assert.Equal(0, rps.losses);
	}

	static RockPaperScissorsController PlaySeries (bool riggedPlayerWin, HashSet<string> seen) {
		Play.Start("RockPaperScissors");
		var rps = Play.Find<RockPaperScissorsController>();
		rps.riggedPlayerWin = riggedPlayerWin;
		// The i == 0 clause makes the first frame run even though gameRunning is still false
		// before the level's first update, and 3000 frames cap the series; R and S alternate so
		// the player's throws vary.
		for (int i = 0; i < 3000 && (rps.gameRunning || i == 0); i++)
			seen.UnionWith(Play.Frames(1, i % 2 == 0 ? KeyCode.R : KeyCode.S));
		return rps;
	}
}
