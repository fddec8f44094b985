// Stand-in for 2D Toolkit's sprite: it keeps the sprite's name, color and sorting order; nothing
// is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public string spriteName;
	public Color color = Color.white;
	public int SortingOrder { get; set; }

	public float Alpha {
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetSprite (string newSpriteName) {
		spriteName = newSpriteName;
	}
}
