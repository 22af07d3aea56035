/*
 * When fired, spawns a ghost at a fixed world position, shows a dialogue line and plays each
 * listed clip. It may then record its name with the story and destroy itself. It fires on entry,
 * or with NeedActivate on an interact event received while inside.
 */
using UnityEngine;

public class GhostTrigger : WorldTrigger {
	public string[] AudioToPlay;
	public float duration;
	public string Dialog;
	private StoryProgression story;

	// Use this for initialization
	private void Start (){
		OpenTriggerListener();
		OnTrigger += StartDialog;
		
		story = FindObjectOfType <StoryProgression> ();
	}
	
	private void OnInteractObject(InteractObjectEvent e)
	{
		Activate();
	}
	
	private void StartDialog(WorldTrigger trigger, GameObject onObjectTriggered)
	{
		GhostManager.Instance.SpawnDissapearGhost(GhostController.GhostStandBehavior.LiftHand, new Vector3(-5.11f, -3.63f, -1f), 2f);

		EventManager.Instance.TriggerEvent (new PlayerDialogueEvent (Dialog));

		if(AudioToPlay.Length>0)
		{
			foreach(string clip in AudioToPlay)
			SoundManager.PlaySoundEffect(clip);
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
		
		// StartDialog does not remove this listener, so each interact event while still inside
		// calls Activate again unless the object was destroyed.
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
