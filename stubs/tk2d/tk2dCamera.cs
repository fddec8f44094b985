// Stand-in for 2D Toolkit's camera: it holds the native resolution that the game reads.
using UnityEngine;

public class tk2dCamera : MonoBehaviour {
	public int nativeResolutionWidth = 640;
}
