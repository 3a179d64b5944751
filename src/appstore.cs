/*
 * In the SceneX scene it clears a status text, asks that text's GameObject to update it, and waits
 * each frame until text appears. Unless the text reads Authorized Application, it raises the
 * static showerror flag and quits four seconds later. On quit it sends FinishEvent in the Game
 * scene, then DisconnectFromStore.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Appstore : MonoBehaviour {
	public GUIText IntelObject;
	public static bool showerror;

	void Start() {
		IntelObject.text = string.Empty;
		showerror = false;
		if (Application.loadedLevelName == "SceneX") {
			StartCoroutine(CheckStatus());
		}
	}

	public IEnumerator CheckStatus() {
		IntelObject.text = string.Empty;
		IntelObject.SendMessage("UpdateStatus");
		while (IntelObject.text == string.Empty) {
			yield return null;
		}
		if (IntelObject.text != "Authorized Application") {
			showerror = true;
			yield return new WaitForSeconds(4f);
			Application.Quit();
		} else {
			IntelObject.text = string.Empty;
		}
	}

	IEnumerator OnApplicationQuit() {
		if (Application.loadedLevelName == "Game") {
			IntelObject.SendMessage("FinishEvent");
		}
		IntelObject.SendMessage("DisconnectFromStore");
		yield return new WaitForSeconds(2f);
	}
}
