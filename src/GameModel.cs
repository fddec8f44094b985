/*
 * Lazily created singleton that carries game-wide progress between scenes: day count, last session
 * results, beaten surfers, dialog flags, items and stat boosts. Other scripts read and write its
 * public fields directly through GetInstance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModel {
	private static GameModel _instance = null;
	
	public List<SurferResult> results;
	/// <summary>
	/// Stays -1 until AdvanceGame stores the player's score at the end of a surf session.
	/// </summary>
	public int lastPlayerScore = -1;
	
	public bool hasTouchedKey = false;

	public List<SurferID> surfersBeaten = new List<SurferID >();
	public int day = 1;

	public float spinSpeedBoost;
	public float topSpeedBoost;
	public float gravityBoost;
	public float constSpeedBoost;
	public bool hasDoneBunkDialog;
	public bool hasDoneTipsDialog;
	public bool hasDoneCoolItDialog;
	public float pointsMultiplier = 1.0f;
	
	public bool hasHat;
	public bool newBoard;
	public bool hasWrench;
	public bool hasWrenchedSurfAce;
	public bool knowsTrick;
	public bool wonGame;
	
	public SurferID recentlyBeatenOpponent = SurferID.None;

	public Dictionary<int, string> dayStrings = new Dictionary<int, string >() {
		{1, "Day One - Surf Camp Begins"},
		{2, "Day Two - Keep Trying"},
		{3, "Day Three - Getting Better"},
	};

	public GameModel () {
	}
	
	public static GameModel GetInstance () {
		if (_instance == null) {
			_instance = new GameModel();
		}
		return _instance;
	}

	/// <summary>
	/// Builds only "Day N" from day and does not read dayStrings.
	/// </summary>
	public string GetDayStartString () {
		return "Day " + this.day;
	}
}
