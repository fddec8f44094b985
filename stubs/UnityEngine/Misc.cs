// Stand-in for the rest of Unity's API that the game names: debug drawing and gizmos (they draw
// nothing: no renderer is rebuilt), the editor attributes, touches, and audio types (no sound
// device: a source only holds its state).
using System;

namespace UnityEngine {
	public static class Debug {
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos {
		public static Color color { get; set; }
		public static void DrawWireSphere (Vector3 center, float radius) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute {
		public ContextMenu (string itemName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) { }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase { get; set; }
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
	}
}
