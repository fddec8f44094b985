/*
 * Runs a best-of-N rock-paper-scissors match between the player and an AI opponent. StartGame
 * resets the counters and starts a coroutine that extends both hands and then plays rounds. In
 * each round it waits until a Choose method sets playerChoice, shakes both hands three times and
 * reveals the throws on the last shake. It then scores the round and flashes the result, and it
 * stops once either side reaches a majority. The outcome is left in wins, losses and playerWon,
 * and gameRunning is set back to false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RockPaperScissorsController : MonoBehaviour {
	public GameObject choiceButtons;
	public AudioClip winSound;
	public AudioClip loseSound;
	
	public RPSHandController leftHand;
	public RPSHandController rightHand;
	public RPSThrow playerChoice;
	public tk2dTextMesh winText;
	public tk2dTextMesh playerWinsText;
	public tk2dTextMesh opponentWinsText;
	public tk2dTextMesh seriesText;
	public bool riggedPlayerLoss = false;
	public bool riggedPlayerWin = false;
	
	public bool gameRunning = false;
	public int wins;
	public int losses;
	public bool playerWon;
	public GameObject uiContainer;
			
	Color _flashColor = Color.white;
	Color _flashColorTwo = Color.white;
	public int flashFrames;
	
	public int bestOfSeries = 3;
	
	public string playerName = "you";
	public string opponentName = "surf ace";
	
	/// <summary>
	/// Setting the flash color also recolors winText at once and stores a copy scaled by 0.8 as the
	/// alternate flash color. White means no flashing.
	/// </summary>
	public Color flashColor {
		get { return _flashColor; }
		set {
			_flashColor = value;
			winText.color = value;
			_flashColorTwo = _flashColor * 0.8f;
		}
	}
	
	/// <summary>
	/// The pool for the unrigged AI pick, chosen uniformly.
	/// </summary>
	RPSThrow[] possibleThrows = new RPSThrow[] { RPSThrow.Paper, RPSThrow.Rock, RPSThrow.Scissors };
	
	void Awake () {
		uiContainer.SetActive(false);
		winText.text = string.Empty;
	}
	
	void Start () {
	}
	
	/// <summary>
	/// While flashColor is not white, switches winText between the two flash colors every fourth
	/// frame.
	/// </summary>
	void Update () {
		if (flashColor != Color.white) {
			Color c1 = _flashColor;
			Color c2 = _flashColorTwo;
			if (flashFrames % 4 == 0) {
				if (winText.color == c1)
					winText.color = c2;
				else
					winText.color = c1;
			}
			flashFrames += 1;
		}
	}
	
	/// <summary>
	/// series is the N of "best of N". The choice buttons stay hidden until the sequence asks for a
	/// pick.
	/// </summary>
	public void StartGame (int series = 3) {
		choiceButtons.SetActive(false);
		uiContainer.SetActive(true);
		this.wins = 0;
		this.losses = 0;
		this.UpdateWins();
		gameRunning = true;
		bestOfSeries = series;
		seriesText.text = "Best Of " + bestOfSeries;
		StartCoroutine(StartGameSequence());
	}
	
	IEnumerator StartGameSequence () {
		leftHand.Reset();
		rightHand.Reset();
		leftHand.Extend(1.0f);
		rightHand.Extend(1.0f);
		yield return new WaitForSeconds(1.0f);
	
		while (true) {
			leftHand.Reset();
			rightHand.Reset();
#region Player Selection
			playerChoice = RPSThrow.None;
			choiceButtons.SetActive(true);
			// Polls once per frame until a Choose method sets a throw. That method also hides the
			// buttons again.
			while (playerChoice == RPSThrow.None) {
				yield return 0;
			}
#endregion
			
			// The AI picks only after the player has chosen, which lets the rigged modes respond
			// to playerChoice.
			RPSThrow aiChoice = GetAIChoice();
			float throwOneTime = 0.4f;
			float throwTwoTime = 0.4f;
			float throwThreeTime = 0.25f;
			leftHand.Shake(RPSThrow.None, throwOneTime);
			rightHand.Shake(RPSThrow.None, throwOneTime);
			yield return new WaitForSeconds(throwOneTime);
			leftHand.Shake(RPSThrow.None, throwTwoTime);
			rightHand.Shake(RPSThrow.None, throwTwoTime);
			yield return new WaitForSeconds(throwTwoTime);
			
			// The left hand shows the player's throw and the right hand the opponent's. Only this
			// third shake reveals them. Each round takes 0.4 + 0.4 + 0.25 + 0.4 seconds before
			// scoring, then the result shows for 1 second.
			leftHand.Shake(playerChoice, throwThreeTime);
			rightHand.Shake(aiChoice, throwThreeTime);
			
			yield return new WaitForSeconds(throwThreeTime);
			yield return new WaitForSeconds(0.4f);
			
#region Evaluate Game
			RPSResult result = CheckWin(playerChoice, aiChoice);
			if (result == RPSResult.PlayerWin) {
				SoundKit.instance.playSound(winSound);
				winText.text = "Win!!!";
				flashColor = Color.green;
				wins++;
			} else if (result == RPSResult.PlayerLose) {
				SoundKit.instance.playSound(loseSound);
				winText.text = "Lose!!!";
				flashColor = Color.red;
				losses++;
			} else {
				winText.text = "Tie.";
				flashColor = Color.white;
			}
			
			UpdateWins();
			
			yield return new WaitForSeconds(1.0f);
			
			flashColor = Color.white;
			winText.text = string.Empty;
#endregion
			
			if (GameIsOver()) {
				break;
			}
		}
		
		leftHand.Withdraw(0.5f);
		rightHand.Withdraw(0.5f);
		yield return new WaitForSeconds(0.5f);
		gameRunning = false;
		uiContainer.SetActive(false);
	}
	
	void UpdateWins () {
		this.playerWinsText.text = playerName + "\nWins: " + wins;
		this.opponentWinsText.text = opponentName + "\nWins: " + losses;
	}
	
	bool GameIsOver () {
		// The wins needed are half the series rounded up: best of 3 needs 2, and best of 4 also
		// needs 2. Ties count for neither side, so a match can last more than bestOfSeries rounds.
		if (wins >= Mathf.CeilToInt(bestOfSeries * 0.5f)) {
			playerWon = true;
			return true;
		} else if (losses >= Mathf.CeilToInt(bestOfSeries * 0.5f)) {
			playerWon = false;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// With riggedPlayerLoss the AI ties 25% of the time and otherwise plays the throw that beats
	/// the player. With riggedPlayerWin it ties 25% of the time and otherwise plays the throw the
	/// player beats. If both flags are set, the loss rig is checked first.
	/// </summary>
	RPSThrow GetAIChoice() {
		if (riggedPlayerLoss) {
			if (UnityEngine.Random.value < 0.25f) {
				return playerChoice;
			} else {
				return GetCounterThrow(playerChoice);
			}
		} else if (riggedPlayerWin) {
			if (UnityEngine.Random.value < 0.25f) {
				return playerChoice;
			} else
			{
				if (playerChoice == RPSThrow.Rock) {
					return RPSThrow.Scissors;
				} else if (playerChoice == RPSThrow.Scissors) {
					return RPSThrow.Paper;
				} else {
					return RPSThrow.Rock;
				}
			}
		}
		
		return possibleThrows[UnityEngine.Random.Range(0, possibleThrows.Length)];
	}

	/// <summary>
	/// Returns the throw that beats t: Rock gives Paper and Paper gives Scissors. Scissors, None
	/// and any other value all give Rock.
	/// </summary>
	RPSThrow GetCounterThrow (RPSThrow t) {
		if (t == RPSThrow.Rock) {
			return RPSThrow.Paper;
		} else if (t == RPSThrow.Paper) {
			return RPSThrow.Scissors;
		} else {
			return RPSThrow.Rock;
		}
	}
	
	/// <summary>
	/// Scored from throwOne's side: a tie if the throws are equal, a loss if throwTwo beats
	/// throwOne, a win if throwOne beats throwTwo. The final branch is reached only when None is
	/// involved and neither check matches, e.g. None against Paper gives a loss.
	/// </summary>
	public RPSResult CheckWin (RPSThrow throwOne, RPSThrow throwTwo) {
		if (throwOne == throwTwo) {
			return RPSResult.Tie;
		} else if (throwTwo == GetCounterThrow(throwOne)) {
			return RPSResult.PlayerLose;
		} else if (throwOne == GetCounterThrow(throwTwo)) {
			return RPSResult.PlayerWin;
		} else {
			return RPSResult.PlayerLose;
		}
	}
	
	/// <summary>
	/// Button handlers: setting playerChoice releases the polling loop in StartGameSequence.
	/// </summary>
	public void ChooseRock () {
		playerChoice = RPSThrow.Rock;
		choiceButtons.SetActive(false);
	}
	
	public void ChoosePaper () {
		playerChoice = RPSThrow.Paper;
		choiceButtons.SetActive(false);
	}
	
	public void ChooseScissors () {
		playerChoice = RPSThrow.Scissors;
		choiceButtons.SetActive(false);
	}
}
