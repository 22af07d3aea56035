/*
 * Shows a memento. On start it loads the sprite by name from Resources, then slides the object up
 * to local y 0 while rotating it upright. Once that finishes, E or Space closes it: the object
 * slides down to y -10 while turning to -90 degrees and raises the memento's dialogue. It may add
 * a jump scare, then raises MementoOpenedEvent and destroys itself. canBeClosed lets closing begin
 * only after the opening animation ends.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]

public class MementoManager : MonoBehaviour {
	private static readonly string MEMENTO_SPRITE_PATH = "Sprites/Memento/";
	public Memento memento;

	public SpriteRenderer spriteRenderer;
	public bool canBeClosed;

	// Use this for initialization
	void Start () {
		canBeClosed = false;
		OpenMementoAnimation();
	}

	public void OpenMementoAnimation(){
		memento.isOpened = true;

		spriteRenderer.sprite = Resources.Load<Sprite>(MEMENTO_SPRITE_PATH + memento.spriteName);
		StartCoroutine(ShowMementoAnimation());
	}

	IEnumerator ShowMementoAnimation(){
		while (transform.localPosition.y < 0)
		{
			// Each frame raises y by 0.25, so starting at -10 takes 40 frames. x is forced to 0
			// and z to 5, and the loop stops at the first y that is 0 or above.
			transform.localPosition = new Vector3(0, transform.localPosition.y+0.25f,5);
			
			Quaternion target = Quaternion.Euler(0f, 0f, 0f);
			// Slerp with factor deltaTime * 2.8125 eases toward upright each frame. Reaching it
			// before the slide ends is not guaranteed.
			transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * 2.8125f);
			
			yield return new WaitForSeconds(0);
		}
		canBeClosed = true;
		yield return true;
	}
	IEnumerator CloseMementoAnimation(){
		while (transform.localPosition.y > -10)
		{
			transform.localPosition = new Vector3(0, transform.localPosition.y-0.25f,5);

			Quaternion target = Quaternion.Euler(0f, 0f, -90f);
			transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * 2.8125f);
			
			yield return new WaitForSeconds(0);
		}

		if(memento.Dialogue != string.Empty)
		{
			EventManager.Instance.TriggerEvent(new PlayerDialogueEvent(memento.Dialogue, true));
		}
		yield return new WaitForSeconds(1);
		// With a jump scare, the waits add up to 1 + 2 = 3 seconds before it appears, and
		// MementoOpenedEvent follows right after.
		if (memento.HasJumpscare)
		{
			yield return new WaitForSeconds(2);
			ShowJumpscare();
		}

		EventManager.Instance.TriggerEvent(new MementoOpenedEvent());

		Destroy(this.gameObject);
	}

	private void ShowJumpscare()
	{
		SoundManager.PlaySoundEffect("JumpScream");

		string path = string.Empty;
		// Random.value < 0.5 picks either prefab with about equal chance.
		if(UnityEngine.Random.value < 0.5)
		{
			path = "Prefabs/Jumpscare1";
		}
		else
		{
			path = "Prefabs/Jumpscare2";
		}

		// Creates the clone
		GameObject prefab = Resources.Load(path) as GameObject;
		GameObject clone = Instantiate(prefab, prefab.transform.position, Quaternion.identity);

		// Strips the "(Clone)" suffix so the instance carries the prefab's name.
		clone.name = (clone.name).Replace("(Clone)", string.Empty);
		
		// Place the jumpscare in front of the camera
		clone.transform.localPosition = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 5);

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		PlayerController playerController = player.GetComponent<PlayerController>();
		float distance = 1.5f;

		// The ghost appears 1.5 units on the side the player faces: +1.5 when facing right, -1.5
		// when facing left.
		if(playerController.Face == PlayerController.FaceDirection.Left)
		{
			distance = -distance;
		}
		GhostManager.Instance.SpawnDissapearGhost(GhostController.GhostStandBehavior.Crazy, 
		                                          new Vector3(player.transform.position.x + distance, player.transform.position.y, player.transform.position.z), 2);

		EventManager.Instance.TriggerEvent(new PlayerInteractionEvent(PlayerController.InteractionType.Scared));
	}


	// Update is called once per frame
	void Update () {
		if (canBeClosed)
		{
			if (Input.GetKeyDown (KeyCode.E) || Input.GetKeyDown (KeyCode.Space)) {
				// Clearing the flag first stops later key presses from starting the close
				// coroutine again.
				canBeClosed = false;
				StartCoroutine (CloseMementoAnimation ());
			}
		}
	}
}
