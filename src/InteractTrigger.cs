/*
 * Listens for interact events only while a collider is inside and calls Activate on one. Once the
 * trigger fires, Interact removes the listener, so later presses do nothing until the next entry.
 */
using UnityEngine;

public class InteractTrigger : WorldTrigger {

	// Use this for initialization
	private void Start (){
		OpenTriggerListener();
		Enable();
		OnTrigger += Interact;
	}
	
	private void OnInteract(InteractObjectEvent e)
	{
		Activate();
	}

	private void Interact(WorldTrigger trigger, GameObject onObjectTriggered)
	{
		EventManager.Instance.RemoveListener<InteractObjectEvent>(OnInteract);
	}
	
	private void OnTriggerEnter2D(Collider2D coll)
	{
		_ObjectOnTrigger = coll.gameObject;
		
		if(!NeedActivate && OnTrigger != null)
		{
			OnTrigger(this,_ObjectOnTrigger);
		}

		// This registers on each entry regardless of NeedActivate, and AddListener keeps
		// duplicates out.
		EventManager.Instance.AddListener<InteractObjectEvent>(OnInteract);
		
	}
	
	private void OnTriggerExit2D(Collider2D coll)
	{
		_ObjectOnTrigger = null;
		
		EventManager.Instance.RemoveListener<InteractObjectEvent>(OnInteract);
	}
}
