/*
 * Shows Loading..., waits one frame, then asks the text's GameObject to run CheckApplication and
 * polls until the text changes. Any text but Authorized Application quits after three seconds.
 * Otherwise it sends StartEvent and sets allchecks, which makes Update load SceneX.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Intro : MonoBehaviour {
	private bool allchecks;
	public GUIText IntelObject;

	void Start() {
		allchecks = false;
		StartCoroutine(InitializeGame());
	}

	public IEnumerator InitializeGame() {
		IntelObject.text = "Loading...";
		yield return null;
		IntelObject.SendMessage("CheckApplication");
		while (IntelObject.text == "Loading...") {
			yield return null;
		}
		if (IntelObject.text != "Authorized Application") {
			yield return new WaitForSeconds(3f);
			Application.Quit();
		} else {
			IntelObject.text = "Loading...";
			IntelObject.SendMessage("StartEvent");
			allchecks = true;
		}
	}

	void Update() {
		if (allchecks) {
			Application.LoadLevel("SceneX");
		}
	}
}
