/*
 * Plays the ending: stops all sound, starts the epilogue on a child StoryController and waits for
 * StoryCompletedEvent. It then loads a photo sprite, fades it in, waits three seconds and switches
 * to the title scene. The listener is removed on destroy.
 */
using UnityEngine;
using System.Collections;

public class EndingSceneController : MonoBehaviour {

	private StoryController storyController;
	public SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start () {
		SoundManager.StopAllSoundEffects();
		SoundManager.StopBackgroundMusic(true);

		storyController = GetComponentInChildren<StoryController>();
		storyController.StartEpilogue();

		EventManager.Instance.AddListener<StoryCompletedEvent>(StoryCompleted);
	}

	void StoryCompleted(StoryCompletedEvent e){
		spriteRenderer.sprite = Resources.Load<Sprite>("Sprites/Memento/photo_full");
		StartCoroutine (ShowImage());

	}

	void OnDestroy(){
		if (EventManager.Instance != null)
			EventManager.Instance.RemoveListener<StoryCompletedEvent> (StoryCompleted);
	}


	IEnumerator ShowImage(){
		while(spriteRenderer.color.a < 0.95f){
			// Each frame alpha moves a deltaTime-sized fraction of the way toward 1. For example,
			// alpha 0 with deltaTime 0.02 becomes 0.02. Because it only approaches 1, the loop
			// exits at 0.95 instead.
			spriteRenderer.color = Color.Lerp (new Color(1,1,1,spriteRenderer.color.a), new Color(1,1,1,1), Time.deltaTime * 1f);
			yield return null;
		}
		yield return new WaitForSeconds(3f);
		SceneManager.SwitchScene("TitleScene");
	}


}
