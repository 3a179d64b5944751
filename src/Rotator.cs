/*
 * Spins the object about its y axis, one full turn every rotateTime seconds (20, set in the
 * constructor), leaving its other Euler angles as they are.
 */
using UnityEngine;

[System.Serializable]
public class Rotator : MonoBehaviour {

	private float time;
	private float rotateTime;

	public Rotator(){
		rotateTime = 20; }

	public virtual void Update () {
		float newAngle = Mathf.Lerp (0, 360, time / rotateTime);
		Quaternion newQ = transform.rotation;
		Vector3 euler = newQ.eulerAngles;
		euler.y = newAngle;
		newQ.eulerAngles = euler;
		transform.rotation = newQ;
		time += Time.deltaTime;
		if ( time >= rotateTime)
			time = 0;
	}

	public virtual void Main(){}
}
