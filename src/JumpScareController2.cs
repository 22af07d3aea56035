/*
 * On start, shakes the camera and waits Duration before hiding this object's own sprite. After a
 * second Duration it destroys the object, so a run lasts twice Duration.
 */
using UnityEngine;
using System.Collections;

public class JumpScareController2 : MonoBehaviour {
	private SpriteRenderer jumpScare;
	public float Duration;
		
	void Start () {
		jumpScare = gameObject.GetComponent<SpriteRenderer> ();
		StartCoroutine(StartJumpScareAnimation ());
	}

	IEnumerator StartJumpScareAnimation()
	{
		CameraShake.Instance.Shake ();
		yield return new WaitForSeconds (Duration);
		
		jumpScare.enabled = false;

		yield return new WaitForSeconds (Duration);
		
		Destroy (this.gameObject);
	}
}
