// Stand-in for 2D Toolkit's text mesh: it keeps its text, color and scale; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = string.Empty;
	public Color color = Color.white;
	public Vector2 scale = new Vector2(1, 1);
}
