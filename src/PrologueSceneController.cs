/*
 * Silences leftover sound effects and starts the prologue story through a child StoryController.
 * Once a StoryCompletedEvent arrives, it switches to WorldScene.
 */
using UnityEngine;

public class PrologueSceneController : MonoBehaviour
{
	private StoryController storyController;

    // Use this for initialization
    void Start()
    {
		SoundManager.StopAllSoundEffects ();

		storyController = this.GetComponentInChildren<StoryController> ();

		storyController.StartPrologue ();

		EventManager.Instance.AddListener<StoryCompletedEvent> (StoryCompleted);
    }

	private void StoryCompleted(StoryCompletedEvent e)
	{
		SceneManager.SwitchScene ("WorldScene");
	}

	private void OnDestroy()
	{
		if (EventManager.Instance != null)
		{
			// Removed on destroy so the completion handler does not outlive the scene.
			EventManager.Instance.RemoveListener<StoryCompletedEvent> (StoryCompleted);
		}
	}
}
