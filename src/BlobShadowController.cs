/*
 * Keeps this object at a fixed offset from the object named "Ball", which is found once in Awake,
 * and moves it there every frame in Update.
 */
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
[AddComponentMenu("0 - Utils/Blob shadows/Blob Shadow Controller (Requires blob shadow decal)")]
public class BlobShadowController : MonoBehaviour {
	public Vector3 position;
	private GameObject target;

	void Awake() {
		target = GameObject.Find("Ball");
	}

	void Update() {
		transform.position = target.transform.position + position;
	}
}
