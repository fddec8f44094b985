using UnityEngine;

// The rock-paper-scissors scene's buttons: starts a best of three, and keys R, P and S click the
// choice buttons while they show.
public class RPSButtons : MonoBehaviour {
	public RockPaperScissorsController controller;

	void Start () {
		controller.StartGame(3);
	}

	void Update () {
		if (!controller.choiceButtons.activeInHierarchy)
			return;
		if (Input.GetKeyDown(KeyCode.R))
			controller.ChooseRock();
		else if (Input.GetKeyDown(KeyCode.P))
			controller.ChoosePaper();
		else if (Input.GetKeyDown(KeyCode.S))
			controller.ChooseScissors();
	}
}
