/*
 * Spawns a prefab from Resources when fired, at the position stored in the prefab. It then removes
 * its interact listener and, with DestroyAfterTrigger, records its name and destroys itself.
 */
using UnityEngine;

public class ObjectSpawnerTrigger : WorldTrigger {

	public string Prefab;
	private StoryProgression story;

	// Use this for initialization
	private void Start (){
		OpenTriggerListener();
		OnTrigger += SpawnObject;

		story = FindObjectOfType <StoryProgression> ();

	}
	
	private void OnInteractObject(InteractObjectEvent e)
	{
		Activate();
	}
	
	private void SpawnObject(WorldTrigger trigger, GameObject onObjectTriggered)
	{
		// Prefab is a path below "Prefabs/", so "Door" loads Prefabs/Door. An unknown name yields
		// null, and Instantiate then throws.
		GameObject prefab = Resources.Load("Prefabs/" + Prefab) as GameObject;
		GameObject obj = Instantiate(prefab,prefab.transform.position,Quaternion.identity);
		obj.name = obj.name.Replace("(Clone)",string.Empty);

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
