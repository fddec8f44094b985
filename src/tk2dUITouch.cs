/*
 * Holds one pointer contact's phase, finger id, position, movement and time step in a read-only
 * value, built either from explicit values or copied from a Unity Touch.
 */
using UnityEngine;

public struct tk2dUITouch
{
	public const int MOUSE_POINTER_FINGER_ID = 9999;
	
	public tk2dUITouch (TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) 
	{
		phase = _phase;
		fingerId = _fingerId;
		position = _position;
		deltaPosition = _deltaPosition;
		deltaTime = _deltaTime;
	}
	
	public tk2dUITouch (Touch touch) 
	{
		phase = touch.phase;
		fingerId = touch.fingerId;
		position = touch.position;
		
		deltaPosition = touch.deltaPosition;
		deltaTime = touch.deltaTime;
	}

	public TouchPhase phase { get; private set; }
	public int fingerId { get; private set; }
	public Vector2 position { get; private set; }
	public Vector2 deltaPosition { get; private set; }
	public float deltaTime { get; private set; }
	
	public override string ToString ()
	{
		// Fields are joined with commas in declaration order, e.g. "Began,0,(10.0, 20.0),(0.0,
		// 0.0),0".
		return phase.ToString () + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
	}
}
