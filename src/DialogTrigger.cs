/*
 * Shows one dialogue line, optionally with a sound, when the trigger fires. Entry fires it at once
 * unless NeedActivate is set. In that case an InteractObjectEvent received while inside calls
 * Activate, and leaving removes that listener.
 */
using UnityEngine;

public class DialogTrigger : WorldTrigger {
	public string AudioToPlay;
	public string Dialog;
	public bool isLoop;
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
		if(AudioToPlay != string.Empty)
		{
			if (isLoop) {
				SoundManager.PlaySoundEffectOneShot(AudioToPlay,true,5f);
			} else {
				SoundManager.PlaySoundEffect(AudioToPlay);
			}
		}

		EventManager.Instance.TriggerEvent (new PlayerDialogueEvent (Dialog));

		// Without DestroyAfterTrigger the object stays, and each later entry with NeedActivate off
		// fires the line again.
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
