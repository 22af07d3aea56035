/*
 * Raises GlitchEvent(true) when fired and GlitchEvent(false) whenever a collider leaves, which
 * CameraEffect uses to switch the glitch effect and its sound.
 */
using UnityEngine;

public class GlitchTrigger : WorldTrigger {
	

	// Use this for initialization
	private void Start (){
		OnTrigger += StartGlitch;
	}

	private void StartGlitch(WorldTrigger trigger, GameObject onObjectTrigger)
	{
		EventManager.Instance.TriggerEvent (new GlitchEvent (true));
	}

	private void OnInteractObject(InteractObjectEvent e)
	{
		Activate();
	}
	
	private void OnTriggerEnter2D(Collider2D coll)
	{
		_ObjectOnTrigger = coll.gameObject;

		if(!NeedActivate && OnTrigger != null)
		{
			OnTrigger(this,_ObjectOnTrigger);
		}
	}
	
	/// <summary>
	/// The off event is sent on every exit, whether or not entry fired the trigger.
	/// </summary>
	private void OnTriggerExit2D(Collider2D coll)
	{
		EventManager.Instance.TriggerEvent (new GlitchEvent (false));
		_ObjectOnTrigger = null;
	}
}
