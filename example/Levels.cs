/*
 * Builds each level's objects in code and registers one builder per level name in Host.setups;
 * Application.LoadLevel accepts only those names, so Register must run before the first load.
 * Every builder makes GameObjects through Make, adds the game's components, and fills public
 * fields directly and private serialized ones through Set. In Game, one player and five AI surfers
 * share one wave, one animation-settings object, one clip library and one game controller, while
 * the camera follows a target parented to the player.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;

// The level set-ups: the objects and the serialized values that the game's scenes would hold. Art
// is left blank: sprites have no images and clips only a count of frames.
public static class Levels {
	// The words wrench, trick, hat and board set the player's test flags in the Game level.
	public static void Register (params string[] words) {
		Host.setups["Title"] = Title;
		// The lambda keeps the words array, so every later load of Game gets the same test words
		// given at registration.
		Host.setups["Game"] = () => Game(words);
		Host.setups["SurfResults"] = SurfResults;
		Host.setups["RockPaperScissors"] = RockPaperScissors;
		Host.setups["Skippable"] = Skippable;
	}

	static void Title () {
		Make("Title").AddComponent<TitleSceneController>().backgroundMusic = new AudioClip { name = "title" };
		Text("PressAnyKey", null, "Press any key");
	}

	static void Skippable () {
		// Title must also be a registered name, or LoadLevel only logs an error and the scene
		// stays.
		Make("Skippable").AddComponent<SkippableScene>().nextSceneName = "Title";
	}

	static void SurfResults () {
		var results = Make("SurfResults").AddComponent<SurfResultsController>();
		results.resultsContainer = Make("Results").transform;
		// Six slots each, one per SurferID cast from 0 (Axle) to 5 (You); None, at 6, gets no
		// slot.
		results.resultsFields = new tk2dTextMesh[6];
		results.resultsScoreFields = new tk2dTextMesh[6];
		results.dudeTransforms = new Transform[6];
		results.dudeMap = new DudeToIDMap[6];
		var library = Library(Clip("StandLeft", 1), Clip("PodiumWin", 4), Clip("PodiumLose", 4));
		for (int i = 0; i < 6; i++) {
			results.resultsFields[i] = Text("Name" + i, results.resultsContainer);
			results.resultsScoreFields[i] = Text("Score" + i, results.resultsContainer);
			// Place i sits at x = 60·i; y is 40 for place 0, 20 for places 1 and 2, and 0 for
			// places 3 to 5.
			results.dudeTransforms[i] = Make("Place" + i, null, i * 60, i == 0 ? 40 : i < 3 ? 20 : 0).transform;
			// Each dude object is named after its ID, gets its own sprite and animator, and shares
			// the one three-clip library.
			results.dudeMap[i] = new DudeToIDMap { id = (SurferID)i, dude = Animated(Make(((SurferID)i).ToString()), library) };
		}
		results.anyKeyText = Text("AnyKey", null, "Press any key");
	}

	static void RockPaperScissors () {
		var rps = Make("RockPaperScissors").AddComponent<RockPaperScissorsController>();
		rps.uiContainer = Make("UI");
		Transform ui = rps.uiContainer.transform;
		rps.choiceButtons = Make("ChoiceButtons", ui);
		// The label is a child of choiceButtons, so deactivating that object hides it and also
		// stops RPSButtons from taking R, P and S.
		Text("Choices", rps.choiceButtons.transform, "[R]ock [P]aper [S]cissors");
		rps.winText = Text("WinText", ui);
		rps.playerWinsText = Text("PlayerWins", ui);
		rps.opponentWinsText = Text("OpponentWins", ui);
		rps.seriesText = Text("Series", ui);
		rps.winSound = new AudioClip { name = "win" };
		rps.loseSound = new AudioClip { name = "lose" };
		rps.leftHand = Hand("LeftHand", -150, 1);
		rps.rightHand = Hand("RightHand", 150, -1);
		Make("Buttons").AddComponent<RPSButtons>().controller = rps;
	}

	static RPSHandController Hand (string name, float x, float side) {
		// A hand starts at its withdrawn spot, three times x (left: -450), and its extended spot
		// is x itself (left: -150).
		var hand = Make(name, null, x * 3).AddComponent<RPSHandController>();
		hand.handTransform = hand.transform;
		hand.extendedTransform = Make(name + "Extended", null, x).transform;
		hand.withdrawnTransform = Make(name + "Withdrawn", null, x * 3).transform;
		hand.sprite = hand.gameObject.AddComponent<tk2dSprite>();
		hand.rotScaler = side;
		return hand;
	}

	static void Game (string[] words) {
		var camera = Make("Camera").AddComponent<tk2dCamera>();
		var wave = Make("Wave").AddComponent<WaveController>();
		wave.waveBreakY = 0;
		wave.waveBreakPosX = -400;
		wave.waveBottomY = -500;
		wave.megaVertY = 250;
		wave.crazyDistanceX = 900;

		var anim = Make("SurfAnimSettings").AddComponent<SurfAnimSettings>();
		// Frame ranges inside the 53-frame surf clip built below; each ends where the next begins
		// (1–17, 17–33, 33–49, 49–53), so the last end equals the clip length.
		anim.surfingStartFrame = 1;
		anim.surfingEndFrame = 17;
		anim.attackStartFrame = 17;
		anim.attackEndFrame = 33;
		anim.supermanStartFrame = 33;
		anim.supermanEndFrame = 49;
		anim.fallStartFrame = 49;
		anim.fallEndFrame = 53;
		// The sprite goes on a child of the inactive template, so copies made from it carry the
		// animated child.
		anim.wavePrefab = Prefab("Wake");
		Animated(Make("WakeSprite", anim.wavePrefab.transform), Library(Clip("wake", 4)));
		anim.sprayPrefab = Prefab("Spray");
		Animated(Make("SpraySprite", anim.sprayPrefab.transform), Library(Clip("spray", 6, tk2dSpriteAnimationClip.WrapMode.Once)));
		anim.boardSpinAnim = Prefab("BoardSpin");
		Animated(anim.boardSpinAnim, Library(Clip("spin", 16)));
		var spin = anim.boardSpinAnim.AddComponent<BoardLaunchAnimation>();
		spin.animator = anim.boardSpinAnim.GetComponent<tk2dSpriteAnimator>();
		spin.endFrame = 16;
		spin.animDelta = 10;
		spin.launchVector = new Vector3(0, 300);
		spin.gravityVector = new Vector3(0, -800);
		// Every public AudioClip field of SurfAnimSettings gets a clip named after the field,
		// found by reflection instead of being set one by one.
		foreach (FieldInfo f in typeof(SurfAnimSettings).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(anim, new AudioClip { name = f.Name });

		var game = Make("SurfGame").AddComponent<SurfGameController>();
		game.backgroundMusic = new AudioClip { name = "surf" };
		game.waveLoopClip = new AudioClip { name = "wave" };
		game.camera2D = camera;
		game.instructText = Text("Instruct", camera.transform, "A/D or Left/Right to steer").gameObject;
		var bonusText = Prefab("BonusText");
		// The mesh must be added first: BonusText's textMesh is taken from it by GetComponent two
		// lines on.
		bonusText.AddComponent<tk2dTextMesh>();
		var bonus = bonusText.AddComponent<BonusText>();
		bonus.textMesh = bonusText.GetComponent<tk2dTextMesh>();
		bonus.shadowText = Text("Shadow", bonusText.transform);
		Set(game, "bonusTextPrefab", bonusText);
		// Each of these private fields gets a text object carrying the field's own name.
		foreach (string field in new[] { "pointsText", "pointsTextShadow", "placeText", "placeTextShadow" })
			Set(game, field, Text(field, camera.transform));

		var library = Library(Clip("surf", 53));
		var you = Surfer(SurferID.You, 0, -150, game, wave, anim, library);
		you.isPlayer = true;
		you.angle = -0.3f;
		// Contains is an exact, case-sensitive match on whole words, so "Wrench" sets nothing.
		you.testForceWrench = words.Contains("wrench");
		you.testKnowTrick = words.Contains("trick");
		you.testHasHat = words.Contains("hat");
		you.testNewBoard = words.Contains("board");
		Set(game, "player", you);
		var player = you.gameObject.AddComponent<PlayerSurfer>();
		player.surfer = you;
		player.gameController = game;
		var follow = camera.gameObject.AddComponent<FollowTarget>();
		follow.camera2D = camera;
		// The camera tracks this child of the player, so any offset given to it moves the view
		// relative to the player.
		follow.target = Make("CameraTarget", you.transform).transform;
		Set(player, "cameraFollowTarget", follow);
		Set(player, "cameraTarget", follow.target);
		Set(player, "surfCameraTarget", Make("SurfCameraTarget", you.transform).transform);
		Set(player, "airCameraTarget", Make("AirCameraTarget", you.transform, 0, 100).transform);
		Set(game, "playerSurfer", player);

		SurferID[] others = { SurferID.SurfAce, SurferID.Slater, SurferID.Sergio, SurferID.Biff, SurferID.Axle };
		for (int i = 0; i < others.Length; i++) {
			// Start spots step back 80 per surfer while y cycles -100, -150, -200: SurfAce (-80,
			// -100), Slater (-160, -150), Sergio (-240, -200), Biff (-320, -100), Axle (-400,
			// -150).
			var surfer = Surfer(others[i], -80 * (i + 1), -100 - 50 * (i % 3), game, wave, anim, library);
			surfer.isSurfAce = others[i] == SurferID.SurfAce;
			var ai = surfer.gameObject.AddComponent<AISurferController>();
			ai.surfer = surfer;
			ai.yPosMin = -300;
			ai.yPosMax = -100;
			ai.launchAngleMin = 0.5f;
			ai.launchAngleMax = 1.0f;
			ai.trickPercentage = 0.5f;
			// Only SurfAce is passed to the game's private surfAce field.
			if (surfer.isSurfAce)
				Set(game, "surfAce", surfer);
		}
		Make("Backdrop").AddComponent<OceanBackdropMovement>().playerTransform = you.transform;
	}

	static SurferController Surfer (SurferID id, float x, float y, SurfGameController game, WaveController wave, SurfAnimSettings anim, tk2dSpriteAnimation library) {
		var surfer = Make(id.ToString(), null, x, y).AddComponent<SurferController>();
		surfer.surferID = id;
		surfer.gameController = game;
		surfer.wave = wave;
		surfer.animSettings = anim;
		// Animated adds the tk2dSprite as well, so this call must come before the GetComponent on
		// the next line.
		surfer.spriteAnimator = Animated(surfer.gameObject, library);
		surfer.sprite = surfer.GetComponent<tk2dSprite>();
		surfer.boardSpriteAnimator = Animated(Make("Board", surfer.transform), library);
		surfer.turnSpeed = 3;
		surfer.turnSpeedInAir = 6;
		surfer.gravity = -500;
		surfer.surfUpSpeedMultiplier = 2;
		surfer.surfDownSpeedMultiplier = 3;
		surfer.radius = 20;
		surfer.pointsAccum = 200;
		Set(surfer, "perfectLandingThreshold", 0.95f);
		Set(surfer, "goodLandingThreshold", 0.8f);
		Set(surfer, "sketchyLandingThreshold", 0.5f);
		var bubble = Make("ChatBubble", surfer.transform, 0, 40).AddComponent<ChatBubble>();
		bubble.textMesh = Text("Chat", bubble.transform);
		// The text starts hidden; ChatBubble.Init shows it and hides it again later.
		bubble.textMesh.gameObject.SetActive(false);
		Set(surfer, "chatBubble", bubble);
		return surfer;
	}

	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0) {
		var go = new GameObject(name);
		// The parent is set before localPosition, so x and y are relative to it; a parentless
		// object is a root, which a level load clears unless it is kept across loads.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	// A template for Instantiate: inactive, as prefabs are not in the scene.
	static GameObject Prefab (string name) {
		var go = Make(name);
		go.SetActive(false);
		return go;
	}

	static tk2dTextMesh Text (string name, Transform parent, string text = "") {
		var mesh = Make(name, parent).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	static tk2dSpriteAnimator Animated (GameObject go, tk2dSpriteAnimation library) {
		go.AddComponent<tk2dSprite>();
		var animator = go.AddComponent<tk2dSpriteAnimator>();
		animator.Library = library;
		return animator;
	}

	static tk2dSpriteAnimation Library (params tk2dSpriteAnimationClip[] clips) {
		return new tk2dSpriteAnimation { clips = clips };
	}

	static tk2dSpriteAnimationClip Clip (string name, int frames, tk2dSpriteAnimationClip.WrapMode wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop) {
		// Frames are only a count of blank names; at 15 fps for every clip, the 53-frame surf clip
		// lasts about 3.5 s.
		return new tk2dSpriteAnimationClip { name = name, frames = new string[frames], fps = 15, wrapMode = wrapMode };
	}

	// A serialized private field, as the scene sets it.
	static void Set (object target, string field, object value) {
		// GetField sees no private fields of base classes; a name it can't find yields null, and
		// SetValue then throws a NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
