/*
 * Parallax for the ocean backdrop: each frame its local Y follows the player's vertical movement
 * since Start, scaled down.
 */
using UnityEngine;

public class OceanBackdropMovement : MonoBehaviour {
	public Transform playerTransform;
	public float startY;
	public float playerStartY;
	public float shiftScaler = 0.2f;

	void Start () {
		startY = transform.position.y;
		playerStartY = playerTransform.position.y;
	}
	
	void Update () {
		float playerDeltaY = playerTransform.position.y - playerStartY;
		float shiftY = playerDeltaY * shiftScaler;
		Vector3 currentPosition = transform.localPosition;
		// Local Y is overwritten rather than offset, so with shiftScaler 0.2 a player who has
		// risen 50 units gives a local Y of 10.
		currentPosition.y = shiftY;
		transform.localPosition = currentPosition;
	}
}
