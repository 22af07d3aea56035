/*
 * Ends a level with dialogue and a scene change. On entry it hides Hantu, shows Jude, disables
 * player input and forces the player idle, then a coroutine sends each dialogue line with its own
 * pause. After the last line the coroutine raises a StoryChangeSceneEvent carrying Scene, and
 * DialogueComplete, registered on entry, switches scene and may destroy the object. With an empty
 * Dialogues array no routine starts, so nothing here raises that event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeSceneTrigger : WorldTrigger {

	public string Scene;
	public string[] Dialogues;
	public float[] DialogueDurations;
	public GameObject Jude;
	public GameObject Hantu;

	private StoryProgression story;

	// Use this for initialization
	private void Start (){
		OpenTriggerListener();
		story = FindObjectOfType<StoryProgression>();
		OnTrigger += ChangeScene;
	}

	private void OnInteractObject(InteractObjectEvent e)
	{
		Activate();
	}
	
	private void OnDestroy()
	{
		if(EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<StoryChangeSceneEvent>(DialogueComplete);
		}
	}

	private void ChangeScene(WorldTrigger trigger, GameObject onObjectTriggered)
	{
		if(NeedActivate)
		{
			EventManager.Instance.RemoveListener<InteractObjectEvent>(OnInteractObject);
		}
	}
	private void OnTriggerEnter2D(Collider2D coll)
	{
		_ObjectOnTrigger = coll.gameObject;

		if(!NeedActivate && OnTrigger != null)
		{
			OnTrigger(this,_ObjectOnTrigger);
		}

		if(NeedActivate)
		{
			EventManager.Instance.AddListener<InteractObjectEvent>(OnInteractObject);
		}

		Hantu.SetActive(false);
		Jude.SetActive(true);

		PlayerInput p = FindObjectOfType<PlayerInput> ();
		p.enabled = false;

		PlayerAnimation a = FindObjectOfType<PlayerAnimation> ();
		a.PaksaIdle();

		// This registers on every entry. AddListener keeps only one copy, and OnDestroy removes
		// it.
		EventManager.Instance.AddListener<StoryChangeSceneEvent>(DialogueComplete);

		if (Dialogues.Length > 0) {
			StartCoroutine(StoryRoutine("Ending",Dialogues,DialogueDurations));
		}
	}

	private void OnTriggerExit2D(Collider2D coll)
	{
		_ObjectOnTrigger = null;

		if(NeedActivate)
		{
			EventManager.Instance.RemoveListener<InteractObjectEvent>(OnInteractObject);
		}
	}

	private IEnumerator StoryRoutine(string name, string[] story, float[] duration)
	{
		int index = 0;
		float waitDuration = 0f;
		while (index < story.Length) {
			EventManager.Instance.TriggerEvent(new PlayerDialogueEvent(story[index]));
			// DialogueDurations needs at least as many entries as Dialogues, and each value is the
			// pause after its line. For example, two lines with 2 and 3 seconds raise the scene
			// change about 5 seconds after entry.
			waitDuration = duration[index];
			index++;
			yield return new WaitForSeconds(waitDuration);
		}

		EventManager.Instance.TriggerEvent (new StoryChangeSceneEvent (Scene));
	}

	private void DialogueComplete(StoryChangeSceneEvent e){
		SceneManager.SwitchScene (e.Story);

		// Only once the dialogue is done: destroying stops its routine and this listener.
		if(DestroyAfterTrigger)
		{
			Destroy(gameObject);
		}
	}
}
