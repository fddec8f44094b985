/*
 * Shows a floating bonus message that flickers between its colour and a slightly darker shade
 * every four frames, rises faster over time and destroys itself after its lifetime. Init sets the
 * text, scale and both colours.
 */
using UnityEngine;

public class BonusText : MonoBehaviour {
	
	public tk2dTextMesh textMesh;
	public tk2dTextMesh shadowText;
	
	public int frames;
	
	float startTime;
	
	Color colorOne;
	Color colorTwo;
	
	public Vector3 riseVector = new Vector3(0.0f, -2.0f, 0.0f);
	public Vector3 riseDeltaVector = new Vector3(0.0f, -2.0f, 0.0f);
	
	public float lifetime = 4.0f;
	
	// Use this for initialization
	void Start () {
		frames = 0;
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(frames % 4 == 0)
		{
			if(textMesh.color == colorOne)
			{
				textMesh.color = colorTwo;
			}
			else
			{
				textMesh.color = colorOne;
			}
		}
		
		frames++;
		
		// riseVector is added per frame, not scaled by deltaTime, while its growth is scaled.
		transform.position += riseVector;
		
		riseVector += riseDeltaVector*Time.deltaTime;
		
		if(Time.time - startTime > lifetime)
		{
			
			// Clearing the game controller's reference stops it from holding a destroyed object.
			if(SurfGameController.instance.lastBonusText == this)
				SurfGameController.instance.lastBonusText = null;
			
			Destroy(gameObject);
		}
		
		
	}
	
	public void Init(string message, Color color, float scale)
	{
		textMesh.text = message;
		shadowText.text = message;
		
		textMesh.scale = new Vector2(textMesh.scale.x*scale, textMesh.scale.y*scale);
		shadowText.scale = textMesh.scale;
		
		colorOne = color;
		colorTwo = color*0.93f;
	}
}
