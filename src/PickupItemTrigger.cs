/*
 * Collects a memento. Entry either fires at once or, with NeedActivate, announces a TakeItem
 * interaction area and waits for an interact event. Firing opens memento MementoID with the story,
 * records the trigger's name and always destroys the object, whatever DestroyAfterTrigger holds.
 */
using UnityEngine;

public class PickupItemTrigger : WorldTrigger {
	
	public int MementoID;
	private StoryProgression story;

	// Use this for initialization
	private void Start (){
		OpenTriggerListener();
		Enable();
		OnTrigger += PickupItem;

		story = FindObjectOfType <StoryProgression> ();

	}
	
	private void OnPlayerPickupItem(InteractObjectEvent e)
	{
		Activate();
	}

	private void PickupItem(WorldTrigger trigger, GameObject objectOnTrigger)
	{
		if(NeedActivate)
		{
			EventManager.Instance.RemoveListener<InteractObjectEvent>(OnPlayerPickupItem);
			// This sends the matching exit for the enter event sent on entry, so listeners see the
			// TakeItem area close when the item is taken.
			EventManager.Instance.TriggerEvent (new PlayerExitInteractionAreaEvent (PlayerController.InteractionType.TakeItem));
		}

		story.OpenMemento (MementoID);

		// Only after the memento is opened is the name recorded.
		story.AddTrigger (name);
	
		Destroy(gameObject);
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
		if(NeedActivate)
		{
			EventManager.Instance.RemoveListener<InteractObjectEvent>(OnPlayerPickupItem);
			EventManager.Instance.TriggerEvent (new PlayerExitInteractionAreaEvent (PlayerController.InteractionType.TakeItem));
		}
		_ObjectOnTrigger = null;
	}
}
