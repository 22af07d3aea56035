/*
 * Pins the object's rotation to its rotation at Awake and restores it in LateUpdate each frame,
 * after the Update calls.
 */
using UnityEngine;

public class FixRotation : MonoBehaviour {

	private Quaternion rotation;

	void Awake () {
		rotation = transform.rotation;
	}

	void LateUpdate () {
		transform.rotation = rotation;
	}
}
