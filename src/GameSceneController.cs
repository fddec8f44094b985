/*
 * MonoBehaviour whose Start and Update hooks are empty, so it does nothing at runtime.
 */
using UnityEngine;

public class GameSceneController : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
