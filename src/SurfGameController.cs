/*
 * Scene-wide controller for a surf session, reachable through the static instance set in Awake.
 * Each frame it depth-sorts the surfers by height. Unless isFake is set, it then ranks them by
 * trick points to assign places, syncs the points display and blinks an instruction hint until a
 * key has been touched. ShowBonusText spawns stacked floating messages under the camera.
 * AdvanceGame records the ranked results and a newly beaten opponent in GameModel, then fades to
 * the results scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class SurfGameController : MonoBehaviour {
	public static SurfGameController instance;

	public AudioClip backgroundMusic;
	public AudioClip waveLoopClip;
	public SoundKit.SKSound waveLoop;
	public GameObject instructText;
	float startupTime;
	public float timeUntilShowInstruct = 10.0f;
	
	[SerializeField] GameObject bonusTextPrefab;
	[SerializeField] tk2dTextMesh pointsText;
	[SerializeField] tk2dTextMesh pointsTextShadow;
	[SerializeField] tk2dTextMesh placeText;
	[SerializeField] tk2dTextMesh placeTextShadow;
	[SerializeField] public tk2dCamera camera2D;
	[SerializeField] SurferController player;
	[SerializeField] PlayerSurfer playerSurfer;
    [SerializeField] SurferController surfAce;
	
	public List<SurferController> surfers = new List<SurferController>();
	
	int numBonusTextSinceReset = 0;

	float lastBonusTextTime = -10.0f;
	public Vector3 bonusTextShift = new Vector3(0, -30f, 0);
	public BonusText lastBonusText;
		
	public bool isFake;
    
    public bool aceAlwaysWins = true;
	
	int _points;
	/// <summary>
	/// The value is clamped at 0 and pushed to the player's total and the UI. Unless the ace has
	/// been wrenched, the ace's total is raised to at least the value plus 0 to 99, so it never
	/// drops below the player's.
	/// </summary>
	public int Points {
		get { return _points; }
		set {
			_points = Mathf.Max(0, value);
			player.totalTrickPoints = _points;
			if (pointsText != null) {
				pointsText.text = "Points: " + _points.ToString();
				pointsTextShadow.text = pointsText.text;
			}
			if (!GameModel.GetInstance().hasWrenchedSurfAce) {
                surfAce.totalTrickPoints = Mathf.Max(surfAce.totalTrickPoints, value + UnityEngine.Random.Range(0, 100));
            }
		}
	}
	
	void Awake () {
		instance = this;
		startupTime = Time.time;
	}
	
	void Start () {
		// A fake scene skips scoring and audio setup here, and skips everything after depth
		// sorting in Update.
		if (!isFake) {
			Points = 0;

			SoundKit.instance.playBackgroundMusic(backgroundMusic, true);
			SoundKit.instance.backgroundSound.audioSource.volume = 1.0f;
			waveLoop = SoundKit.instance.playSoundLooped(waveLoopClip);
			waveLoop.audioSource.volume = 0.2f;

		}
	}
	
	void Update () {
		// Higher surfers get a lower sorting order, so lower surfers draw in front. The difference
		// is truncated to int, so surfers less than one unit apart compare as equal.
		surfers.Sort(delegate (SurferController one, SurferController two) {
			return (int)(two.transform.position.y - one.transform.position.y);
		});
		for (int i = 0; i < surfers.Count; ++i) {
			surfers[i].sprite.SortingOrder = i;
		}
		
		if (isFake)
			return;
		
		// Re-sorted by score after depth sorting, so the list order gives the ranking and the
		// highest score gets place 1.
		SortSurfersByScore();
		
		int numOnBoard = 0;
		for (int i = 0; i < surfers.Count; ++i) {
			surfers[i].place = i + 1;
			if (surfers[i].onBoard) {
				numOnBoard += 1;
			}
		}
		placeText.text = AppendOrdinalSuffix(player.place) + " Place";
		placeTextShadow.text = placeText.text;
		
		// Picks up points the player's surfer earned elsewhere and runs them through the setter's
		// clamp and display.
		if (Points != player.totalTrickPoints) {
			Points = player.totalTrickPoints;
		}
		
		if (Time.time - lastBonusTextTime > 0.5f) {
			numBonusTextSinceReset = 0;
		}
		
		bool draw = false;
		if (!GameModel.GetInstance().hasTouchedKey && Time.time - startupTime > timeUntilShowInstruct) {
			if (instructText != null) {
				float period = 10.0f;
				// (sin+1)*2 ranges over 0..4 and floors to 0 only when sin is below -0.5. The hint
				// is therefore hidden for a third of each cycle, which lasts about 0.63 seconds at
				// rate 10.
				draw = (Mathf.FloorToInt((Mathf.Sin(Time.time * period) + 1) * 2) > 0);
				instructText.SetActive(draw);
			}
		} else if (instructText != null) {
			instructText.SetActive(false);
		}
	}
	
	void SortSurfersByScore () {
		surfers.Sort(delegate (SurferController one, SurferController two) {
			return two.totalTrickPoints - one.totalTrickPoints;
		});
	}

	public static string[] SuffixLookup = new string[] {"th", "st", "nd", "rd", "th", "th", "th", "th", "th", "th"};
	/// <summary>
	/// Takes the suffix from the last digit, except that 11 to 13 take "th": 1 gives 1st, 12 gives
	/// 12th, 23 gives 23rd and 111 gives 111th.
	/// </summary>
	public static string AppendOrdinalSuffix(int number) {
        if (number % 100 >= 11 && number % 100 <= 13) {
            return number + "th";
        }
        return number + SuffixLookup[number % 10];
    }
	
	public void ShowBonusText(string message, Vector3 position) {
		ShowBonusText(message, position, Color.white);
	}
	
	/// <summary>
	/// Spawns the text 30 units below position and parents it to the camera. If an earlier bonus
	/// text still exists, the new one is placed no higher than bonusTextShift.y below it, which
	/// keeps messages from overlapping.
	/// </summary>
	public void ShowBonusText(string message, Vector3 position, Color color, float scale = 1.0f) {
		position.y -= 30;
		GameObject newText = GameObject.Instantiate(bonusTextPrefab, position, Quaternion.identity) as GameObject;
		newText.transform.parent = camera2D.transform;
		newText.transform.position = position;
		BonusText bt = newText.GetComponent<BonusText>();
		bt.Init(message, color, scale);
		lastBonusTextTime = Time.time;
		Vector3 pos = newText.transform.position;
		if (lastBonusText != null) {
			pos.y = Mathf.Min(lastBonusText.transform.position.y + bonusTextShift.y, pos.y);
		}
		newText.transform.position = pos;
		
		numBonusTextSinceReset += 1;
		lastBonusText = bt;
	}
	
	public void AddSurfer (SurferController surfer) {
		surfers.Add(surfer);
	}
	
	public void AdvanceGame () {
		var gm = GameModel.GetInstance();
		
		gm.results = new List<SurferResult>();
		gm.lastPlayerScore = player.totalTrickPoints;
		
		SortSurfersByScore();
		foreach (var surfer in surfers) {
			gm.results.Add(new SurferResult() { name = surfer.surferName, score = surfer.totalTrickPoints, id = surfer.surferID });
		}
		
		gm.recentlyBeatenOpponent = SurferID.None;
		// Scans from the lowest rank upward, so it records the lowest-scoring surfer who is below
		// the player and not yet in surfersBeaten. Only one surfer is recorded, and it stays None
		// if none qualifies.
		for (int i = surfers.Count - 1; i >= 0; i--) {
			bool worsePlacement = (surfers[i].totalTrickPoints < player.totalTrickPoints);
			bool notBeatenYet = (!gm.surfersBeaten.Contains(surfers[i].surferID));

			if (worsePlacement && notBeatenYet) {
				gm.recentlyBeatenOpponent = surfers[i].surferID;
				break;
			}
		}

		Fader.GetInstance().FadeAndSwitch(null, "SurfResults", null);
	}
}
