/*
 * Extension methods that overwrite one world-space axis of a Transform's position. Because Vector3
 * is a struct, each one copies the position, edits the axis and assigns it back.
 */
using UnityEngine;

public static class Extensions {
	public static void SetWorldX (this Transform xform, float val) {
		Vector3 pos = xform.position;
		pos.x = val;
		xform.position = pos;
	}
	
	public static void SetWorldY (this Transform xform, float val) {
		Vector3 pos = xform.position;
		pos.y = val;
		xform.position = pos;
	}
	
	public static void SetWorldZ (this Transform xform, float val) {
		Vector3 pos = xform.position;
		pos.z = val;
		xform.position = pos;
	}
}
