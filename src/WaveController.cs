/*
 * Only holds wave tuning values, set by the level and passed to surfers.
 */
using UnityEngine;

public class WaveController : MonoBehaviour {
	public float waveBreakY;
	public float waveBreakPosX;
	public float waveBottomY;
	public float megaVertY;
	public float crazyDistanceX;
}
