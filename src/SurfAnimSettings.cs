/*
 * Inspector data for a surfer: frame ranges for the surfing, attack, superman and fall animations,
 * effect prefabs, sound clips and wake settings. It declares fields only and has no methods.
 */
using UnityEngine;

public class SurfAnimSettings : MonoBehaviour {
	public int surfingStartFrame;
	public int surfingEndFrame;
	public int attackStartFrame;
	public int attackEndFrame;
	public int supermanStartFrame;
	public int supermanEndFrame;
	public int fallStartFrame;
	public int fallEndFrame;
	
	public GameObject boardSpinAnim;
	public GameObject wavePrefab;
	public GameObject sprayPrefab;

	public AudioClip swingSound;
	public AudioClip hitSound;
	public AudioClip bailSound;
	public AudioClip trickSoundOne;
	public AudioClip trickSoundTwo;
	public AudioClip trickSoundThree;
	public AudioClip errorSound;
	public AudioClip splashSound;
	
	public int numWakes = 10;
	public float timeBetweenWakes = 0.03f;
	public float wakeAlphaDecrease = 3.0f;
	public float wakeRandomScatter = 4.0f;
}
