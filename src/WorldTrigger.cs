using UnityEngine;

/// <summary>
/// Base of the world's trigger areas. Subclasses add their handlers to OnTrigger and call it, or
/// Activate, when the trigger fires.
/// </summary>
public class WorldTrigger : MonoBehaviour {

	public delegate void _OnTrigger(WorldTrigger trigger, GameObject objectOnTrigger);

	/// <summary>
	/// A public delegate field, not an event, so the subclasses can call it.
	/// </summary>
	public _OnTrigger OnTrigger;

	public bool NeedActivate;
	public bool DestroyAfterTrigger;

	protected GameObject _ObjectOnTrigger;

	public void Activate()
	{
		if(OnTrigger != null)
		{
			OnTrigger(this, _ObjectOnTrigger);
		}
	}

	public void Enable()
	{
		enabled = true;
		GetComponent<Collider2D>().enabled = true;
	}

	/// <summary>
	/// Once a room is entered, a trigger the story has already used removes itself.
	/// </summary>
	public void OpenTriggerListener()
	{
		EventManager.Instance.AddListener<ChangeRoomEvent>(OnChangeRoom);
	}

	private void OnChangeRoom(ChangeRoomEvent e)
	{
		if(e._TriggerList.Contains(name))
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Used by the subclasses that have no enter handler of their own, such as JumpscareTrigger.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D coll)
	{
		_ObjectOnTrigger = coll.gameObject;

		if(!NeedActivate)
		{
			Activate();
		}
	}

	private void OnDestroy()
	{
		if(EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<ChangeRoomEvent>(OnChangeRoom);
		}
	}
}
