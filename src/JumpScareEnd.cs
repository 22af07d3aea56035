/*
 * Shakes the camera, swaps jumpScare1 for jumpScare2 after Duration, and after a second Duration
 * sets the screen fader to black. It then destroys itself and switches to GameOverScene.
 */
using UnityEngine;
using System.Collections;

public class JumpScareEnd : MonoBehaviour {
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
		WorldManager.Instance.ScreenFader.SetColor (Color.black);
		Destroy (this.gameObject);
		SceneManager.SwitchScene ("GameOverScene");
	}
}
