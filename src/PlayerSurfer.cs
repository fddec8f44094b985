/*
 * Player control for one surfer. Start blocks input while the surfer's angle tweens to 0 over two
 * seconds, then enables control. A bail shows text and calls AdvanceGame two seconds later. Each
 * frame it turns the board from the arrow or A/D keys, and when the surfer switches between air
 * and water it tweens the camera target toward the matching anchor.
 */
using UnityEngine;


public class PlayerSurfer : MonoBehaviour {
	public SurferController surfer;
	public SurfGameController gameController;
	
	public bool canControl = true;
	
	[SerializeField] FollowTarget cameraFollowTarget;
	[SerializeField] Transform airCameraTarget;
	[SerializeField] Transform surfCameraTarget;
	[SerializeField] Transform cameraTarget;
	GoTween cameraFollowSpeedTween;
	
	bool lastInAir = true;
	
	void Start () {
		gameController.ShowBonusText("GET READY", cameraFollowTarget.camera2D.transform.position, Color.white, 2.0f);
		canControl = false;
		Go.to (surfer, 2.0f, new GoTweenConfig().floatProp("angle", 0.0f).setEaseType(GoEaseType.SineIn).onComplete(delegate (AbstractGoTween obj) {
			canControl = true;
			gameController.ShowBonusText("SURF'S UP!!!", cameraFollowTarget.camera2D.transform.position, Color.white, 2.0f);
		}));
		surfer.OnBail += OnBail;
	}
	
	void OnBail () {
		gameController.ShowBonusText("BAILED!", cameraFollowTarget.camera2D.transform.position, Color.red, 2.0f);
		Invoke("Restart", 2.0f);
	}
	
	void Restart () {
		gameController.AdvanceGame();
	}
	
	void Update () {
		UpdateInput();
		UpdateCamera();
		
		// Stored after UpdateCamera has run, so next frame's comparison with surfer.inAir sees
		// only a new change of air state.
		lastInAir = surfer.lastInAir;
	}
	
	void UpdateCamera () {
		if (lastInAir != surfer.inAir) {
			Transform newTarget = surfCameraTarget;
			if (surfer.inAir)
				newTarget = airCameraTarget;
			// The running camera tween is destroyed first, so two tweens never move cameraTarget
			// at once.
			if (cameraFollowSpeedTween != null)
				cameraFollowSpeedTween.destroy();
			cameraFollowSpeedTween = Go.to (cameraTarget, 1.0f, new GoTweenConfig().localPosition(newTarget.localPosition).setEaseType(GoEaseType.SineInOut));
		}
	}
	
	void UpdateInput () {
		if (canControl && surfer.onBoard) {
			GameModel gm = GameModel.GetInstance();
			
			float currentSpeed = surfer.TurnSpeed;
	
			bool left = false;
			bool right = false;
	
			left = Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.LeftArrow);
			right = Input.GetKey (KeyCode.D) || Input.GetKey (KeyCode.RightArrow);
	
			if (left) {
				gm.hasTouchedKey = true;
				// Left raises the angle and right lowers it, both scaled by deltaTime. Holding
				// both keys cancels out.
				surfer.angle += currentSpeed * Time.deltaTime;
			}
			if (right) {
				gm.hasTouchedKey = true;
				surfer.angle -= currentSpeed * Time.deltaTime;
			}
		}
	}
}
