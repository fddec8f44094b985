/*
 * Results screen. It advances GameModel's day, fills the score table and places each surfer's
 * sprite on the podium by rank. After a skippable six-second wait it picks the next scene. It goes
 * to the night bunkhouse when an opponent was just beaten, a wrench is involved, or a score above
 * 100 leaves a dialog unseen; otherwise it starts the next day.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Inspector pairing of a surfer ID with its animator on the results screen.
/// </summary>
[Serializable]
public class DudeToIDMap {
	public SurferID id;
	public tk2dSpriteAnimator dude;
}

public class SurfResultsController : MonoBehaviour {
	public tk2dTextMesh[] resultsFields;
	public tk2dTextMesh[] resultsScoreFields;
	public Transform resultsContainer;
	public Transform[] dudeTransforms;
	public DudeToIDMap[] dudeMap;
	bool leaving = false;
	public string nextSceneMessage;
	public string nextSceneName;
	public Transform targetTransform;
	public tk2dTextMesh anyKeyText;

	IEnumerator Start() {
		anyKeyText.gameObject.SetActive(false);

		GameModel.GetInstance().day++;
		var results = GameModel.GetInstance().results;
		// A fallback list used when GameModel holds no results.
		if (results == null) {
			results = new List<SurferResult>() {
				new SurferResult() { name = "The Surf  Ace", score = 600, id = SurferID.SurfAce },
				new SurferResult() { name = "Slater", score = 500, id = SurferID.Slater },
				new SurferResult() { name = "You", score = 450, id = SurferID.You },
				new SurferResult() { name = "Sergio", score = 400, id = SurferID.Sergio },
				new SurferResult() { name = "Biff", score = 300, id = SurferID.Biff },
				new SurferResult() { name = "Axle", score = 100 },
			};
		}
		
		// Fills one row per text field, so results needs at least that many entries. The player's
		// row is found by the name "you" in any case and highlighted yellow.
		for (int i = 0; i < resultsFields.Length; ++i) {
			var result = results[i];
			resultsFields[i].text = "#" + (i + 1) + "   " + result.name;
			resultsScoreFields[i].text = result.score.ToString();
			if (results[i].name.ToLower() == "you") {
				resultsFields[i].color = Color.yellow;
				resultsScoreFields[i].color = Color.yellow;
			}
		}
		
		for (int i = 0; i < results.Count; ++i) {
			var dude = GetDudeByID(results[i].id);
			// Rank 1 plays PodiumWin, ranks 2 and 3 play PodiumLose and the rest stand. The sprite
			// for rank i goes to dudeTransforms[i].
			if (i == 0) {
				dude.Play("PodiumWin");
			} else if (i < 3) {
				dude.Play("PodiumLose");
			} else {
				dude.Play("StandLeft");
			}
			dude.transform.position = dudeTransforms[i].position;
		}
		
		yield return new WaitForSeconds(0.1f);
		CanContinue();
		yield return StartCoroutine(Fader.SkippableWait(6.0f));
		
		var gameModel = GameModel.GetInstance();
		bool goToBunkHouse = false;
		if (gameModel.recentlyBeatenOpponent != SurferID.None) {
			goToBunkHouse = true;
		}
		if (gameModel.hasWrench || gameModel.hasWrenchedSurfAce) {
			goToBunkHouse = true;
		}
		// Only a score above 100 can send the player to the bunkhouse for the tips dialog (when
		// nobody has been beaten yet) or for the bunk dialog.
		if (gameModel.lastPlayerScore > 100) {
			if (!gameModel.hasDoneTipsDialog && gameModel.surfersBeaten.Count == 0) {
				goToBunkHouse = true;
			}
			
			if (!gameModel.hasDoneBunkDialog) {
				goToBunkHouse = true;
			}
		}
		
		if (goToBunkHouse) {
			if (SoundKit.instance.backgroundSound != null) {
				SoundKit.instance.backgroundSound.fadeOutAndDontStop(1.0f, null);
			}
			Fader.GetInstance().FadeAndSwitch("Later that night", "BunkHouse", "night");
		} else {
			Fader.GetInstance().FadeAndSwitch(GameModel.GetInstance().GetDayStartString(), "Game", "camp0001");
		}
	}
	
	/// <summary>
	/// Linear search of dudeMap. Returns the first match, or null when no entry has that ID.
	/// </summary>
	tk2dSpriteAnimator GetDudeByID (SurferID id) {
		foreach(var m in dudeMap) {
			if (m.id == id) {
				return m.dude;
			}
		}
		return null;
	}

	void CanContinue () {
		anyKeyText.gameObject.SetActive(true);
	}
}
