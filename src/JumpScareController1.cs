/*
 * On start, shakes the camera and waits Duration. It then hides jumpScare1 and shows jumpScare2,
 * waits Duration again and destroys its own game object.
 */
using UnityEngine;
using System.Collections;

public class JumpScareController1 : MonoBehaviour {

	public SpriteRenderer jumpScare1;
	public SpriteRenderer jumpScare2;
	public float Duration;

	void Start () {
		StartCoroutine(StartJumpScareAnimation ());
	}

	IEnumerator StartJumpScareAnimation()
	{
		CameraShake.Instance.Shake ();
		yield return new WaitForSeconds (Duration);

		jumpScare1.enabled = false;
		jumpScare2.enabled = true;

		yield return new WaitForSeconds (Duration);

		Destroy (this.gameObject);
	}
}
