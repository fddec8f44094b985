/*
 * Each LateUpdate, moves the camera's world x and y onto the target's.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {
	public tk2dCamera camera2D;
	public Transform target;

	void LateUpdate () {
		camera2D.transform.SetWorldX(target.position.x);
		camera2D.transform.SetWorldY(target.position.y);
	}
}
