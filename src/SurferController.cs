/*
 * Drives one surfer, player or computer, across a wave. Each Update reads trick input, then picks
 * a sprite frame from the heading angle, then moves the surfer along its heading or along a launch
 * vector, then drops wake sprites, handles wrench swings and checks bail conditions, in that
 * order. Rising above the wave's break line launches the surfer into the air. There, spins, height
 * and distance add to currentTrickPoints, and falling back grades the landing by how closely the
 * heading matches the launch direction before banking the points into totalTrickPoints. Surfers
 * find one another through gameController.surfers for bumps, wrench hits and reaction chat. Bail
 * takes a surfer out of these by clearing onBoard and canCollide.
 */
using UnityEngine;
using System.Collections.Generic;

public class SurferController : MonoBehaviour
{
	public tk2dSprite sprite;
	public tk2dSpriteAnimator spriteAnimator;
	public tk2dSpriteAnimator boardSpriteAnimator;
	public WaveController wave;
	public SurfGameController gameController;
	public SurfAnimSettings animSettings;

	public float turnSpeed = 10;
	public float turnSpeedInAir = 14;
	public float initialSurfSpeed = 50;
	public float minimumSurfSpeed = 300;
	/// <summary>
	/// Applied once per Update while surfSpeed is below minimumSurfSpeed. From a start of 50, a
	/// multiplier of 1.05 alone compounds past 300 in about 37 frames.
	/// </summary>
	public float minimumSurfSpeedCatchupMultiplier = 1.05f;
	public float topSurfSpeed = 1000;
	public float gravity = 10;
	/// <summary>
	/// On landing, surfSpeed becomes the launch vector's magnitude times one of these three, chosen
	/// by landing quality in HandleLandingScore.
	/// </summary>
	public float landingSpeedMultiplier = 0.9f;
	public float landingSpeedMultiplierPerfect = 1.02f;
	public float landingSpeedMultiplierSketchy = 0.7f;

	public float surfDownSpeedMultiplier = 1;
	public float surfUpSpeedMultiplier = 1;
	public float surfBackwardsSpeedMultiplier = 0.9f;
	/// <summary>
	/// Multiplied into surfSpeed every on-board frame after the slope gains. Start raises it
	/// slightly for the hat and new board and adds the model's constSpeedBoost.
	/// </summary>
	public float surfSpeedConstantMultiplier = 1.0f;

	public float airTurnSurfSpeedBoost = 2;

	/// <summary>
	/// Collision and wrench tests compare squared distance against the sum of the squared radii.
	/// </summary>
	public float radius;
	/// <summary>
	/// Push velocity from bumps and wrench hits while on the wave. CheckSurferCollisions adds it to
	/// the position each frame and then scales it by 0.9.
	/// </summary>
	public Vector3 collisionVector;
	public bool canCollide = true;

	/// <summary>
	/// Frame step per Update for a custom animation; PlayCustomAnim overwrites it.
	/// </summary>
	private float customFramerate = 0.1f;

	/// <summary>
	/// Each wrench hit subtracts the attacker's wrenchDamage, and at zero or below the surfer
	/// bails. With 50 and 10, the fifth hit bails.
	/// </summary>
	public float health = 50;
	public float wrenchDist = 20;
	public float wrenchRadius = 30;
	public float wrenchDamage = 10;
	public float wrenchCooldown = 0.5f;
	/// <summary>
	/// wrenchCooldown limits how often Space can swing. wrenchAnimReset is how long after a swing
	/// the attack frames stay shown.
	/// </summary>
	public float wrenchAnimReset = 0.1f;

	public float trickMultiplier = 1;

	public SurferID surferID;
	public string surferName {
		get { return surferID.GetSurferName(); }
	}

	[SerializeField]
	private float _angle;

	public float surfSpeed = 50;
	[HideInInspector]
	public bool onBoard = true;

	public float speedTurnBoostMin = 500;
	public float speedTurnBoostMax = 1000;
	public float turnSpeedGroundBoost = 1;
	/// <summary>
	/// In the air, the boost grows with speed between initialSurfSpeed and topSurfSpeed: at 525 of
	/// 50..1000, t is 0.5, giving 14 + 0.5 * 2 = 15. On the wave, only the player gets a boost,
	/// scaled between speedTurnBoostMin and speedTurnBoostMax: at 750, t is 0.5, giving 10 + 1 *
	/// 0.5 = 10.5, while a computer surfer stays at 10.
	/// </summary>
	public float TurnSpeed {
		get {
			if (inAir) {
				float t = Mathf.Max(0, Mathf.Min(1, (surfSpeed - initialSurfSpeed) / (topSurfSpeed - initialSurfSpeed)));
				float boostSpeed = turnSpeedInAir + t * airTurnSurfSpeedBoost;
				return boostSpeed;
			}
			else {
				float t = Mathf.Clamp01((surfSpeed - speedTurnBoostMin) / (speedTurnBoostMax - speedTurnBoostMin));
				if (!isPlayer) {
					t = 0;
				}
				float boostSpeed = turnSpeed + turnSpeedGroundBoost * t;
				return boostSpeed;
			}
		}
	}

	public int place;
	
	public bool isPlayer;
	public bool isSurfAce = false;

	private bool isAnimating = true;
	
	public float angle {
		get {
			return _angle;
		}
		set {
			_angle = value;
		}
	}

	[HideInInspector]
	public bool inAir;
	[HideInInspector]
	public bool lastInAir;
	[HideInInspector]
	public Vector3 launchVector;
	[HideInInspector]
	public float launchX;
	[HideInInspector]
	public float launchStartAngle;
	[HideInInspector]
	public float airtimeAbsAngleDelta;
	[HideInInspector]
	public int threeSixtiesSinceLaunch;
	[HideInInspector]
	public float lastAngle;

	[HideInInspector]
	public float currentTrickPoints;
	[HideInInspector]
	public float lastX;

	public int totalTrickPoints;

	public bool hadCrazyAirtime = false;
	public bool hadCrazyDistance = false;

	[SerializeField]
	private float perfectLandingThreshold;
	[SerializeField]
	private float goodLandingThreshold;
	[SerializeField]
	private float sketchyLandingThreshold;

	/// <summary>
	/// Raised from Bail at most once per surfer, after onBoard is cleared and before the board is
	/// thrown.
	/// </summary>
	public event System.Action OnBail;

	/// <summary>
	/// customAnim makes UpdateAnimation play frames from customFrame up to customFrameEnd instead
	/// of deriving them from the angle.
	/// </summary>
	private float customFrame;
	private int customFrameEnd;
	private bool customAnim;

	private GameModel gameModel;

	bool isWrenching;
	float timeSinceWrench;
	public bool hasWrench;
	public bool knowsTrick;

	public bool testForceWrench = false; // set the surfer to know how to wrench
	public bool testKnowTrick = false; // set the surfer to know how to trick
	public bool testHasHat = false; // whether the player has the hat
	public bool testNewBoard = false; // whether the player has the new board

	public GameObject sprayOne;
	tk2dSpriteAnimator sprayOneAnim;

	public GameObject sprayTwo;
	tk2dSpriteAnimator sprayTwoAnim;

	/// <summary>
	/// Wake pool built in Start and reused round-robin by UpdateWake; both lists share the same
	/// indexes.
	/// </summary>
	List<tk2dSprite> wakeList = new List<tk2dSprite>();
	List<GameObject> wakeObjList = new List<GameObject>();
	int currentWake;
	
	/// <summary>
	/// Starts well in the past so the first UpdateWake timing check passes at once.
	/// </summary>
	float timeSinceLastWake = -10;

	float trickDownTime = 0;
	bool trickHeldDown = false;
	public float minTrickHoldTime = 0.3f;
	public float pointsAccum = 0;
	/// <summary>
	/// Reset to zero on each trick key press, so this starting value is replaced before any grab is
	/// banked.
	/// </summary>
	private float trickGrabPoints = 50;

	[SerializeField]
	ChatBubble chatBubble;
	/// <summary>
	/// Static, so all surfers share one chat timer and last message. That allows at most one bubble
	/// every 6 seconds across the whole race, and never the same line twice in a row.
	/// </summary>
	static float lastChatTime = 0;
	static string lastChatMessage;

	private string[] awesomeWords = new string[] {
		"rad", "sick", "mondo", "primo", "radical", "crazy", "awesome", "tubular", "gnarly"
	};
	private string[] awesomeBigWords = new string[] {
		"major", "huge", "sick", "crazy", "gnarly"
	};
	private string[] broNameWords = new string[] {
		"bro", "dude"
	};
	/// <summary>
	/// Chat drops nulls, so the null entries give a chance of silence: here 2 of 14 picks say
	/// nothing. A repeated entry likewise weights that line.
	/// </summary>
	private string[] collisionChats = new string[] {
		"Not cool bro", "Not cool dude", "Not cool man", "you scuffed my board, duude", "stay back, lame-wad",
		"you're cramping my style", "watch it, nerd", "bogus", "Eat it, dweeb", "step off my grill, dog", "that's rough stuff",
		"^#%$@", null, null
	};
	private string[] sawTrickChat = new string[] {
		"cool story bro", "your mom lands better tricks", "your mom lands better tricks", 
		"is that all you got?", "i've seen better", "bogus trick, dude",
		"sick trick dude", "gnarly", "tubular", null, null, null, null
	};
	private string[] landedTrickChat = new string[] {
		"Cowabunga!", "Banzai!", "I'm locked in!", "Nailed it!", "That's how it's done", "wooooooo", "surf's up",
		null, null, null, null, null
	};
	private string[] bailChat = new string[] {
		"nice one", "drilled!", "sick bail dude", "bail out!", "duuude", "eat it!"
	};
	private string[] hurtChat = new string[] {
		"ouch, bro!", "stop smashin me dude", "&^&@#", "not cool dude", "is that a wrench??"
	};

	public bool canChat = true;

	void Start() {
		gameModel = GameModel.GetInstance();
		gameController.AddSurfer(this);

		// Play then Pause leaves each animator on its default clip but stopped, so UpdateAnimation
		// can set frames by hand.
		spriteAnimator.Play();
		spriteAnimator.Pause();

		boardSpriteAnimator.Play();
		boardSpriteAnimator.Pause();
		
		lastAngle = angle;
		lastInAir = false;

		// Player upgrades add once to the inspector values. The hat and the new board stack with
		// each other and with the model's boost fields.
		if (isPlayer) {
			if (gameModel.hasHat || testHasHat) {
				gameModel.pointsMultiplier = 1.5f;
				turnSpeedInAir += 0.5f;
				gravity -= 30;
				topSurfSpeed += 30;
				surfSpeedConstantMultiplier += 0.0001f;
			}

			if (gameModel.newBoard || testNewBoard) {
				turnSpeedInAir += 3;
				gravity -= 30;
				topSurfSpeed += 30;
				surfSpeedConstantMultiplier += 0.0001f;
			}

			turnSpeedInAir += gameModel.spinSpeedBoost;
			gravity += gameModel.gravityBoost;
			topSurfSpeed += gameModel.topSpeedBoost;
			surfSpeedConstantMultiplier += gameModel.constSpeedBoost;

			if (gameModel.newBoard || testNewBoard) {
				boardSpriteAnimator.GetComponent<tk2dSprite>().color = Color.red;
			}

			hasWrench = gameModel.hasWrench || testForceWrench;
			knowsTrick = gameModel.knowsTrick || testKnowTrick;
		}
		else {
			// Computer surfers get a random head start of 100 to 199 points and 0 to 19 extra
			// starting speed, since the int overload of Random.Range excludes its upper bound.
			totalTrickPoints += Random.Range(100, 200);
			initialSurfSpeed += Random.Range(0, 20);
		}
		// Set after all adjustments so the starting speed includes any random bonus.
		surfSpeed = initialSurfSpeed;

		for (int i = 0; i < animSettings.numWakes; i++) {
			GameObject newWave = Instantiate(animSettings.wavePrefab, Vector3.one, Quaternion.identity) as GameObject;
			tk2dSprite sprite = newWave.GetComponentInChildren<tk2dSprite>();
			wakeList.Add(sprite);
			wakeObjList.Add(newWave);

			tk2dSpriteAnimator animator = sprite.GetComponent<tk2dSpriteAnimator>();
			// A random starting frame keeps the pooled wakes from animating in step.
			animator.SetFrame(Random.Range(0, animator.DefaultClip.frames.Length));
		}

		// Two spray objects are made once and reused. They start hidden, and OnSprayDone hides
		// each one again when its clip finishes.
		sprayOne = MakeSprayObj();
		sprayOneAnim = sprayOne.GetComponentInChildren<tk2dSprite>().GetComponent<tk2dSpriteAnimator>();
		sprayOneAnim.gameObject.SetActive(false);
		sprayOneAnim.AnimationCompleted += OnSprayDone;

		sprayTwo = MakeSprayObj();
		sprayTwoAnim = sprayTwo.GetComponentInChildren<tk2dSprite>().GetComponent<tk2dSpriteAnimator>();
		sprayTwoAnim.gameObject.SetActive(false);
		sprayTwoAnim.AnimationCompleted += OnSprayDone;
	}

	private void OnSprayDone(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		animator.gameObject.SetActive(false);
	}

	private GameObject MakeSprayObj() {
		GameObject sprayObj = Instantiate(animSettings.sprayPrefab, Vector3.one, Quaternion.identity) as GameObject;
		return sprayObj;
	}

	void MakeSpray(float angle) {
		// The two sprays are rotated 70 and 110 degrees below the given heading, which is
		// converted from radians. Landing passes the negated angle to mirror the fan.
		sprayOne.transform.rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg - 70, Vector3.forward);
		sprayOne.transform.position = transform.position;
		sprayOneAnim.gameObject.SetActive(true);
		sprayOneAnim.PlayFrom(0);
		
		sprayTwo.transform.rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg - 110, Vector3.forward);
		sprayTwo.transform.position = transform.position;
		sprayTwoAnim.gameObject.SetActive(true);
		sprayTwoAnim.PlayFrom(0);
		
	}

	/// <summary>
	/// Every wake fades by wakeAlphaDecrease per second. A new wake is placed only after
	/// timeBetweenWakes, and only while on the wave and on the board. It reuses the next pool slot,
	/// so the oldest wake is replaced first.
	/// </summary>
	void UpdateWake() {
		for (int i = 0; i < wakeList.Count; i++) {
			wakeList[i].Alpha -= animSettings.wakeAlphaDecrease * Time.deltaTime;
		}

		if (Time.time - timeSinceLastWake < animSettings.timeBetweenWakes) {
			return;
		}

		if (inAir) {
			return;
		}

		if (!onBoard) {
			return;
		}

		currentWake++;
		if (currentWake >= wakeList.Count) {
			currentWake = 0;
		}

		GameObject obj = wakeObjList[currentWake];
		tk2dSprite sprite = wakeList[currentWake];
		sprite.Alpha = 1;

		float scatter = animSettings.wakeRandomScatter;
		Vector3 randomScatter = new Vector3(Random.Range(-scatter, scatter), Random.Range(-scatter, scatter), Random.Range(-scatter, scatter));
		
		obj.transform.position = transform.position + randomScatter;
		obj.transform.rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, Vector3.forward);

		timeSinceLastWake = Time.time;
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position, radius);
		
		if (hasWrench) {
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(WrenchPos(), wrenchRadius);
		}
	}

	/// <summary>
	/// A point wrenchDist along the heading; with angle 0 and a distance of 20, it lies 20 units to
	/// the right of the surfer.
	/// </summary>
	private Vector3 WrenchPos() {
		Vector3 target = transform.position;
		target.x += Mathf.Cos(angle) * wrenchDist;
		target.y += Mathf.Sin(angle) * wrenchDist;
		return target;
	}

	/// <summary>
	/// Skipped while a grab trick is held. isWrenching, which selects the attack frames, clears
	/// wrenchAnimReset seconds after a swing. A new swing needs wrenchCooldown seconds since the
	/// last one, and the timer restarts on hits and misses alike.
	/// </summary>
	private void UpdateWrench() {
		if (!hasWrench) {
			return;
		}
		
		if (trickHeldDown) {
			return;
		}

		if (Time.time - timeSinceWrench > wrenchAnimReset) {
			isWrenching = false;
		}

		if (Input.GetKeyDown(KeyCode.Space)) {
			if (Time.time - timeSinceWrench > wrenchCooldown) {
				SurferController hit = PerformWrenching();
				isWrenching = true;
				if (hit != null) {
					// hit
					PlaySound(animSettings.hitSound);
					// GetWrenched returns true only on the hit that drops health to zero or below.
					// That hit earns 1000 points instead of 300.
					if (hit.GetWrenched(wrenchDamage)) {
						gameController.ShowBonusText("TOTALLY WRENCHED!!\n+1000", transform.position, Color.green);
						totalTrickPoints += 1000;
					}
					else {
						gameController.ShowBonusText(GetAwesomeWord() + " SMASH!\n+300", transform.position, Color.green);
						totalTrickPoints += 300;
					}
				}
				else {
					// miss
					PlaySound(animSettings.swingSound);
				}
				
				timeSinceWrench = Time.time;
			}
		}
	}

	/// <summary>
	/// Returns the first surfer in list order that overlaps the wrench circle, skipping this surfer
	/// and any that have bailed or can't collide. The push vector points from the target toward
	/// this surfer, so subtracting it shoves the target away at 100 units per second. The push goes
	/// into launchVector if the target is airborne and into collisionVector otherwise.
	/// </summary>
	private SurferController PerformWrenching() {
		Vector3 target = WrenchPos();
		foreach (SurferController testSurfer in gameController.surfers) {
			if (testSurfer == this) {
				continue;
			}

			if (!testSurfer.canCollide) {
				continue;
			}

			if (!testSurfer.onBoard) {
				continue;
			}

			var sqrMag = Vector3.SqrMagnitude(testSurfer.transform.position - target);
			if (sqrMag < wrenchRadius * wrenchRadius + testSurfer.radius * testSurfer.radius) {
				float angle = Mathf.Atan2(transform.position.y - testSurfer.transform.position.y, transform.position.x - testSurfer.transform.position.x);
				Vector3 collisionAngleVector = new Vector3(Mathf.Cos(angle) * 100, Mathf.Sin(angle) * 100);
				
				if (testSurfer.inAir) {
					testSurfer.launchVector -= collisionAngleVector;
				}
				else {
					testSurfer.collisionVector -= collisionAngleVector;
				}
				
				return testSurfer;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Computer victims react in chat before damage is applied. Returns whether this hit made the
	/// surfer bail.
	/// </summary>
	public bool GetWrenched(float damage) {
		if (!isPlayer) {
			HurtChat();
		}

		health -= damage;
		if (health <= 0) {
			if (surferID == SurferID.SurfAce) {
				GameModel.GetInstance().hasWrenchedSurfAce = true;
			}
			Bail();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only airborne surfers that know the trick can grab. Pressing Up or W starts the hold and
	/// zeroes the grab points, and holding adds pointsAccum per second. Releasing after more than
	/// minTrickHoldTime banks the floored total, so a pointsAccum of 100 held for 0.8 s banks 80. A
	/// shorter hold banks nothing, and landing while still holding bails.
	/// </summary>
	void UpdateTrick() {
		if (!knowsTrick) {
			return;
		}

		if(!inAir) {
			return;
		}

		if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)) {
			trickHeldDown = true;
			trickDownTime = Time.time;
			trickGrabPoints = 0;
		}
		else if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W)) {
			trickHeldDown = false;
			float dt = Time.time - trickDownTime;
			if (dt > minTrickHoldTime) {
				int points = Mathf.FloorToInt(trickGrabPoints);
				currentTrickPoints += points;
				gameController.ShowBonusText(GetAwesomeWord() + " TRICK DUDE!\n+" + points, transform.position);
				if (isPlayer) {
					PlaySound(animSettings.trickSoundTwo);
				}
				trickGrabPoints = 0;
			}
		}
		else {
			if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) {
				trickGrabPoints += pointsAccum * Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Trick input runs first so the grab pose shows in the same frame. Physics runs before the
	/// wake and bail checks that read inAir and the position. The last* values are stored at the
	/// end, so next frame's spin and bail speed measure this frame's change.
	/// </summary>
	void Update() {
		UpdateTrick();
		UpdateAnimation();
		UpdatePhysics();
		UpdateWake();
		UpdateWrench();
		CheckBailConditions();
		
		lastAngle = angle;
		lastInAir = inAir;
		lastX = this.transform.position.x;
	}
	

	/// <summary>
	/// Maps the heading angle around one full turn onto the frame range of the current pose. The
	/// grab pose takes priority over the attack pose, and a custom animation overrides both.
	/// </summary>
	private void UpdateAnimation() {
		float x = Mathf.Cos(angle);
		float y = Mathf.Sin(angle);
		
		int startFrame = animSettings.surfingStartFrame;
		int endFrame = animSettings.surfingEndFrame;

		if (isWrenching) {
			startFrame = animSettings.attackStartFrame;
			endFrame = animSettings.attackEndFrame;
		}

		if (trickHeldDown) {
			startFrame = animSettings.supermanStartFrame;
			endFrame = animSettings.supermanEndFrame;
		}

		int frameCount = endFrame - startFrame;

		// With frames 1 to 17, frameCount is 16. At angle 0, (0 + π/2) / 2π * 16 gives 4, so the
		// frame becomes 4 + 1 = 5 and SetFrame receives 4.
		int frame = Mathf.RoundToInt(((angle + Mathf.PI * 0.5f)) / (Mathf.PI * 2) * frameCount) % frameCount;

		// C# remainder keeps the sign, so a negative angle gives a negative frame. For example,
		// angle -π gives -4, which becomes 12 here.
		if (frame < 0) {
			frame += frameCount;
		}

		frame += startFrame;


		if (customAnim) {
			// Advances by customFramerate per Update rather than per second, and holds on the end
			// frame once reached.
			customFrame += customFramerate;
			frame = (int)customFrame;
			if (frame > customFrameEnd) {
				frame = customFrameEnd;
			}
		}

		if (isAnimating) {
			spriteAnimator.SetFrame(frame-1);
			// The board uses the same frame index so the board and body stay aligned.
			boardSpriteAnimator.SetFrame(frame-1);
		}

		Debug.DrawLine(transform.position, transform.position + new Vector3(x * 100, y * 100, 0), Color.red);
		
	}


	/// <summary>
	/// On the wave, the surfer moves along its heading at surfSpeed per second. In the air, it
	/// follows launchVector. Collisions are checked in both cases.
	/// </summary>
	private void UpdatePhysics() {
		if (!inAir) {
			float x = Mathf.Cos(angle);
			float y = Mathf.Sin(angle);
			
			transform.localPosition += new Vector3(x, y) * surfSpeed * Time.deltaTime;

			if (onBoard) {
				// Each slope term adds once per Update, not scaled by deltaTime. For example,
				// heading down-left at 225 degrees adds 0.707 * 1 + 0.707 * 0.9 ≈ 1.27 with the
				// default multipliers.
				if (y > 0) {
					surfSpeed += y * surfUpSpeedMultiplier;
				}

				if (y < 0) {
					surfSpeed += Mathf.Abs(y) * surfDownSpeedMultiplier;
				}

				if (x < 0) {
					surfSpeed += Mathf.Abs(x) * surfBackwardsSpeedMultiplier;
				}

				// Catch-up applies first, then the constant multiplier, then the clamp, so the
				// speed never ends a frame above topSurfSpeed.
				if (surfSpeed < minimumSurfSpeed) {
					surfSpeed *= minimumSurfSpeedCatchupMultiplier;
				}
				surfSpeed *= surfSpeedConstantMultiplier;
				surfSpeed = Mathf.Min(topSurfSpeed, surfSpeed);

				// Rising above the break line launches the surfer with velocity equal to heading
				// times speed. It also resets the per-jump score state, starting the jump at 50
				// base points.
				if (transform.position.y > wave.waveBreakY) {
					inAir = true;
					launchVector = new Vector3(x, y, 0) * surfSpeed;
					launchStartAngle = angle;
					threeSixtiesSinceLaunch = 0;
					airtimeAbsAngleDelta = 0;
					currentTrickPoints = 50;
					hadCrazyAirtime = false;
					hadCrazyDistance = false;
					launchX = transform.position.x;
					PlaySound(animSettings.splashSound);
					MakeSpray(angle);
				}
			}
		}
		else {
			// Gravity adds to vertical velocity each second, so its sign sets the direction of
			// pull. Start subtracts 30 for each of the hat and the new board.
			launchVector.y += gravity * Time.deltaTime;
			transform.localPosition += launchVector * Time.deltaTime;

			// Sums the absolute heading change per frame; lastAngle holds the previous frame's
			// angle.
			airtimeAbsAngleDelta += Mathf.Abs(angle - lastAngle);

			HandleRotationScore();

			// Dropping back below the break line lands the surfer. Scoring may bail, and the spray
			// fan is mirrored.
			if (transform.position.y < wave.waveBreakY) {
				inAir = false;
				PlaySound(animSettings.splashSound);
				HandleLandingScore();
				MakeSpray(-angle);
			}
		}

		CheckSurferCollisions();
	}

	private float lastCollisionTime;
	/// <summary>
	/// Only a surfer still on its board processes bumps. The overlap test is squared distance
	/// against r1² + r2², so two radii of 10 collide within about 14.1 units. Each side gets a 70
	/// units per second push in opposite directions, into launchVector if airborne and into
	/// collisionVector otherwise.
	/// </summary>
	private void CheckSurferCollisions() {
		if (!onBoard) {
			return;
		}

		bool didCollide = false;
		foreach (SurferController testSurfer in gameController.surfers) {
			if (testSurfer == this) {
				continue;
			}

			if (!testSurfer.canCollide) {
				continue;
			}

			var sqrMag = Vector3.SqrMagnitude(testSurfer.transform.position - transform.position);
			if (sqrMag < radius * radius + testSurfer.radius * testSurfer.radius) {
				float angle = Mathf.Atan2(transform.position.y - testSurfer.transform.position.y, transform.position.x - testSurfer.transform.position.x);
				Vector3 collisionAngleVector = new Vector3(Mathf.Cos(angle) * 70, Mathf.Sin(angle) * 70);
				
				if (inAir) {
					launchVector += collisionAngleVector;
				}
				else {
					collisionVector += collisionAngleVector;
				}
				
				if (testSurfer.inAir) {
					testSurfer.launchVector -= collisionAngleVector;
				}
				else {
					testSurfer.collisionVector -= collisionAngleVector;
				}
				

				// Only bumps caused by the player make the other surfer complain. The error sound
				// plays for any bump while this surfer is onscreen.
				if (isPlayer) {
					testSurfer.CollisionChat();
				}
				PlaySound(animSettings.errorSound);

				didCollide = true;
			}
		}

		if (didCollide && isPlayer) {
			if (Time.time - lastCollisionTime > 1.5f) {
				lastCollisionTime = Time.time;
			}
		}

		// Applied even when there is no new bump, then decayed each frame: a push of 70 becomes
		// 63, then 56.7.
		transform.position += collisionVector * Time.deltaTime;
		collisionVector *= 0.9f;
	}

	/// <summary>
	/// Runs every frame after physics. Bail ignores repeat calls once onBoard is false.
	/// </summary>
	private void CheckBailConditions() {
		if (transform.position.x < wave.waveBreakPosX && !inAir) {
			Bail();
		}

		if (transform.position.y < wave.waveBottomY) {
			Bail();
		}
	}

	void HandleRotationScore() {
		// The launch angle is rounded down to a multiple of 90 degrees. A spin counts once the
		// heading is more than 270 degrees past that base, and each further 360 adds another. For
		// example, starting at 0.3 rad gives a base of 0, so |angle| just over 1.5π gives
		// rotations 1, and just over 3.5π gives 2.
		float initialRoundedRadians = Mathf.Floor(launchStartAngle / (Mathf.PI * 0.5f)) * Mathf.PI*0.5f;
		int rotations = Mathf.CeilToInt((Mathf.Abs(angle - initialRoundedRadians) - Mathf.PI - Mathf.PI*0.5f) / (Mathf.PI*2));

		string bonusText = null;
		// At most one spin is awarded per frame, each worth 100 more than the last, up to 600.
		if (threeSixtiesSinceLaunch < rotations) {
			if (isPlayer) {
				PlaySound(animSettings.trickSoundOne);
			}

			threeSixtiesSinceLaunch++;
			string awesomeWord = GetAwesomeWord();
			if (threeSixtiesSinceLaunch == 1) {
				bonusText = awesomeWord + " 360!\n+100";
				currentTrickPoints += 100;
			}
			else if (threeSixtiesSinceLaunch == 2) {
				bonusText = awesomeWord + " 720!\n+200";
				currentTrickPoints += 200;
			}
			else if (threeSixtiesSinceLaunch == 3) {
				bonusText = "SUPER " + awesomeWord + " 1080!\n+300";
				currentTrickPoints += 300;
			}
			else if (threeSixtiesSinceLaunch == 4) {
				bonusText = "TOTALLY " + awesomeWord + " 1440!\n+400";
				currentTrickPoints += 400;
			}
			else if (threeSixtiesSinceLaunch == 5) {
				bonusText = "ULTRA " + awesomeWord + " 1800!\n+500";
				currentTrickPoints += 500;
			}
			else if (threeSixtiesSinceLaunch >= 6) {
				bonusText = "SPIN MASTA!\n+600";
				currentTrickPoints += 600;
			}
		}

		// Airtime and distance bonuses pay once per jump, tracked by flags reset at launch. If
		// several bonuses fire in one frame, all the points count but only the last text is shown.
		if (transform.position.y >= wave.megaVertY && !hadCrazyAirtime) {
			bonusText = GetAwesomeBigWord() + " AIRTIME!!\n+500";
			currentTrickPoints += 500;
			hadCrazyAirtime = true;

			if (isPlayer) {
				PlaySound(animSettings.trickSoundTwo);
			}
		}

		// Distance counts in either direction from the launch x.
		float dist = transform.position.x - this.launchX;
		if (Mathf.Abs(dist) >= wave.crazyDistanceX && !hadCrazyDistance) {
			bonusText = GetAwesomeBigWord() + " DISTANCE!!\n+500";
			currentTrickPoints += 500;
			hadCrazyDistance = true;

			if (isPlayer) {
				PlaySound(animSettings.trickSoundTwo);
			}
		}
		
		if (isPlayer && !string.IsNullOrEmpty(bonusText)) {
			gameController.ShowBonusText(bonusText, transform.position, Color.green);
		}
	}

	/// <summary>
	/// The dot of the heading with the launch direction grades the landing, where 1 means landing
	/// along the flight path. A held grab or an upward heading (positive sine) bails first.
	/// Otherwise the bands are tested from perfect downward and the first threshold passed wins,
	/// with anything below sketchy bailing.
	/// </summary>
	private void HandleLandingScore() {
		float currentAngle = angle;
		Vector3 currentAngleVector = new Vector3(Mathf.Cos(currentAngle), Mathf.Sin(currentAngle), 0);
		float dot = Vector3.Dot(currentAngleVector.normalized, launchVector.normalized);

		string bonusText = null;
		Color color = Color.green;
		if (trickHeldDown) {
			Bail();
		} else if (Mathf.Sin(angle) > 0) {
			Bail();
		}
		else if (dot > perfectLandingThreshold) {
			bonusText = GetAwesomeWord() + " LANDING " + GetBroName() + "!\nx1.5";
			color = Color.green;
			if (isPlayer) {
				PlaySound(animSettings.trickSoundThree);
			}
			currentTrickPoints *= 1.5f;
			// Speed carries over from the flight: a launch magnitude of 500 lands a perfect at
			// 510.
			surfSpeed = launchVector.magnitude * landingSpeedMultiplierPerfect;
		}
		else if (dot > goodLandingThreshold) {
			surfSpeed = launchVector.magnitude * landingSpeedMultiplier;
		}
		else if (dot > sketchyLandingThreshold) {
			bonusText = "SKETCHY LANDING!\nx0.5";
			color = Color.red;
			currentTrickPoints *= 0.5f;
			surfSpeed = launchVector.magnitude * landingSpeedMultiplierSketchy;
		}
		else {
			Bail();
		}


		// After a bail, points are not banked and currentTrickPoints stays until the next launch
		// resets it.
		if (onBoard) {
			if (!string.IsNullOrEmpty(bonusText) && isPlayer) {
				gameController.ShowBonusText(bonusText, transform.position, color);
			}

			// Stacks with a perfect landing: 150 points become 225, then 337.5 with the hat.
			if (isPlayer && gameModel.pointsMultiplier > 1) {
				currentTrickPoints *= 1.5f;
				gameController.ShowBonusText("Sweet Hat Bro!\nx1.5", transform.position);
			}

			// Rounded up after trickMultiplier, so 337.5 at 1 banks 338.
			totalTrickPoints += Mathf.CeilToInt(currentTrickPoints * trickMultiplier);
			currentTrickPoints = 0;

			if (isPlayer) {
				SurferController nearby = GetNearbySurfer(false);
				if (nearby != null) {
					nearby.SawTrickChat();
				}
			}
			else {
				LandedTrickChat();
			}
		}
	}

	/// <summary>
	/// Knocks the surfer off its board once; later calls return at once. It also stops collisions
	/// and spins the board away.
	/// </summary>
	public void Bail () {
		if (!onBoard) {
			return;
		}
		
		onBoard = false;

		PlaySound(animSettings.bailSound);

		if (isPlayer) {
			SurferController nearbySurfer = GetNearbySurfer(false);
			if (nearbySurfer != null) {
				nearbySurfer.SawBailChat();
			}
		}
		
		if (OnBail != null) {
			OnBail();
		}

		canCollide = false;
		// The speed comes from last frame's horizontal move times 30. Moving 5 units gives 150,
		// which also drives the thrown board.
		surfSpeed = (transform.position.x - lastX) * 30;
		inAir = false;
		angle = 0;
		PlayCustomAnim(animSettings.fallStartFrame, animSettings.fallEndFrame, 0.2f);
		boardSpriteAnimator.gameObject.SetActive(false);

		GameObject newAnim = Instantiate(animSettings.boardSpinAnim, boardSpriteAnimator.transform.position, Quaternion.identity) as GameObject;
		BoardLaunchAnimation newAnimComp = newAnim.GetComponent<BoardLaunchAnimation>();
		newAnimComp.launchVector.x = surfSpeed + Random.Range(-10f, 10f);
		newAnimComp.GetComponent<tk2dSprite>().color = boardSpriteAnimator.Sprite.color;
		
		newAnimComp.anim = boardSpriteAnimator.CurrentFrame;
		// Adds up to 5 to the prefab's spin rate, then flips its sign half the time.
		newAnimComp.animDelta += Random.value * 5;
		if (Random.value < 0.5f) {
			newAnimComp.animDelta *= -1;
		}
	}

	/// <summary>
	/// UpdateAnimation advances customFrame by framerate each Update and holds it at endFrame. For
	/// example, going from 10 to 14 at 0.2 takes 20 frames.
	/// </summary>
	private void PlayCustomAnim(int startFrame, int endFrame, float framerate = 0.1f) {
		customAnim = true;
		customFrame = startFrame;
		customFramerate = framerate;
		customFrameEnd = endFrame;
		spriteAnimator.Pause();
		boardSpriteAnimator.Pause();
	}

	/// <summary>
	/// Returns the first surfer in list order that is on its board and lies between half a screen
	/// left and 0.3 screen right of the camera's x. Airborne surfers count only when includeInAir
	/// is set.
	/// </summary>
	SurferController GetNearbySurfer(bool includeInAir = false) {
		foreach (SurferController testSurfer in gameController.surfers) {
			if (testSurfer == this) {
				continue;
			}

			if (!testSurfer.onBoard) {
				continue;
			}

			if (testSurfer.inAir && !includeInAir) {
				continue;
			}

			if (testSurfer.transform.position.x > gameController.camera2D.transform.position.x - gameController.camera2D.nativeResolutionWidth * 0.5f) {
				if (testSurfer.transform.position.x < gameController.camera2D.transform.position.x + gameController.camera2D.nativeResolutionWidth * 0.3f) {
					return testSurfer;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Sounds play only while this surfer is within the camera's horizontal view.
	/// </summary>
	public void PlaySound(AudioClip clip) {
		if (IsOnscreen()) {
			SoundKit.instance.playSound(clip);
		}
	}

	/// <summary>
	/// Checks only x against half the native resolution width either side of the camera.
	/// </summary>
	public bool IsOnscreen() {
		if (transform.position.x > gameController.camera2D.transform.position.x - gameController.camera2D.nativeResolutionWidth * 0.5f) {
			if (transform.position.x < gameController.camera2D.transform.position.x + gameController.camera2D.nativeResolutionWidth * 0.5f) {
				return true;
			}
		}
		return false;
	}

	string GetAwesomeWord() {
		return awesomeWords[Random.Range(0, awesomeWords.Length)];
	}
	string GetAwesomeBigWord() {
		return awesomeBigWords[Random.Range(0, awesomeBigWords.Length)];
	}
	string GetBroName() {
		return broNameWords[Random.Range(0, broNameWords.Length)];
	}

	void CollisionChat() {
		Chat(collisionChats[Random.Range(0, collisionChats.Length)]);
	}
	void SawTrickChat() {
		Chat(sawTrickChat[Random.Range(0, sawTrickChat.Length)]);
	}
	void LandedTrickChat() {
		Chat(landedTrickChat[Random.Range(0, landedTrickChat.Length)]);
	}
	void SawBailChat() {
		Chat(bailChat[Random.Range(0, bailChat.Length)]);
	}
	void HurtChat() {
		Chat(hurtChat[Random.Range(0, hurtChat.Length)]);
	}

	/// <summary>
	/// A message shows only if the shared 6-second gap has passed, a bubble exists, chatting is
	/// allowed, the message is not null and it differs from the last one. Rejected messages leave
	/// the timer untouched.
	/// </summary>
	void Chat(string message) {
		if (Time.time - lastChatTime < 6) {
			return;
		}
		
		if (chatBubble == null) {
			return;
		}

		if (!canChat) {
			return;
		}
		
		if (message == null) {
			return;
		}

		if (lastChatMessage == message) {
			return;
		}

		lastChatMessage = message;
		chatBubble.Init(message);
		lastChatTime = Time.time;
	}
}
