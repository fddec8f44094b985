/*
 * Shows a message on the text mesh and hides it showTime seconds later via Invoke.
 */
using UnityEngine;

public class ChatBubble : MonoBehaviour {
	public tk2dTextMesh textMesh;
	public float showTime = 3.0f;

	public void Init (string message) {
		textMesh.text = message;
		textMesh.gameObject.SetActive(true);
		Invoke("Hide", showTime);
	}

	void Hide () {
		textMesh.gameObject.SetActive(false);
	}
}
