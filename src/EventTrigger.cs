/*
 * Shows or hides a sprite when the trigger fires, optionally playing a sound and raising a Scared
 * player interaction. When an object is registered it destroys itself after passing its name to
 * the story.
 */
using UnityEngine;

public class EventTrigger : WorldTrigger {
	public string AudioToPlay;
	public SpriteRenderer SpriteChange;
	public bool state;
	public bool isShock;
	private StoryProgression story;

	// Use this for initialization
	private void Start (){
		OpenTriggerListener();

		story = FindObjectOfType<StoryProgression>();

		// If the name is not in the story's trigger list, the sprite starts opposite to state.
		// Firing then sets it to state, so for example state true reveals a sprite hidden at load.
		if (!story.triggerList.Contains (name)) {
			SpriteChange.enabled =!state;
		}

		OnTrigger += StartEvent;
	}

	private void OnInteractObject(InteractObjectEvent e)
	{
		Activate();
	}
	
	private void StartEvent(WorldTrigger trigger, GameObject objectOnTrigger)
	{
		if(AudioToPlay != string.Empty)
		{
			SoundManager.PlaySoundEffect(AudioToPlay);
		}

		SpriteChange.enabled = state;

		if (isShock) {
			EventManager.Instance.TriggerEvent (new PlayerInteractionEvent (PlayerController.InteractionType.Scared));
		}

		// Removing the interact listener stops further presses while still inside from calling
		// Activate again.
		if(NeedActivate)
		{
			EventManager.Instance.RemoveListener<InteractObjectEvent>(OnInteractObject);
		}

		if(DestroyAfterTrigger)
		{
			story.AddTrigger(name);
			Destroy(gameObject);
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


	}
	
	private void OnTriggerExit2D(Collider2D coll)
	{
		_ObjectOnTrigger = null;

		if(NeedActivate)
		{
			EventManager.Instance.RemoveListener<InteractObjectEvent>(OnInteractObject);
		}
	}
}
