/*
 * Gates a portal on story progress. While a collider is inside and NeedActivate is set, an
 * interact event compares the required memento count with story.openedMemento. At or above it,
 * Activate and Enable run; below it, DisabledDialogue is shown if set and the lock sound plays.
 */
using UnityEngine;

public class PortalTrigger : WorldTrigger 
{
	public Vector2 ArriveOffset;
	public int MementoRequired;
	public string DisabledDialogue;
	private StoryProgression story;

	// Use this for initialization
	void Start ()
	{
		// This is forced off here, whatever the scene sets, so this object is never marked for
		// destruction on use.
		DestroyAfterTrigger = false;
		story = FindObjectOfType <StoryProgression> ();
	
	}

	/// <summary>
	/// Unregistering on disable keeps a disabled portal from answering interact events it
	/// subscribed to on entry.
	/// </summary>
	void OnDisable()
	{
		if(EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<InteractObjectEvent>(OnPlayerPickupItem);
		}
	}

	private void OnPlayerPickupItem(InteractObjectEvent e)
	{
		CheckProgress();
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
			EventManager.Instance.AddListener<InteractObjectEvent>(OnPlayerPickupItem);
			EventManager.Instance.TriggerEvent (new PlayerEnterInteractionAreaEvent (PlayerController.InteractionType.TakeItem));
		}
	}
	
	private void OnTriggerExit2D(Collider2D coll)
	{
		_ObjectOnTrigger = null;
		
		if(NeedActivate)
		{
			EventManager.Instance.RemoveListener<InteractObjectEvent>(OnPlayerPickupItem);
			EventManager.Instance.TriggerEvent (new PlayerExitInteractionAreaEvent (PlayerController.InteractionType.TakeItem));
		}
	}

	private void CheckProgress()
	{
		// For example, with MementoRequired 3 the portal opens once openedMemento reaches 3, and
		// with 2 opened the lock branch runs.
		if(MementoRequired <= story.openedMemento)
		{
			Activate();
			Enable();
		}
		else
		{
			if(DisabledDialogue != string.Empty)
			{
				EventManager.Instance.TriggerEvent(new PlayerDialogueEvent(DisabledDialogue));
			}
			SoundManager.PlaySoundEffect("Door_Lock");
		}
	}

}
