using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the story has done so far: the triggers already used and the mementos opened.
/// </summary>
public class StoryProgression : MonoBehaviour {

	private static readonly string MEMENTO_PREFAB_PATH = "Prefabs/Memento";

	public List<string> triggerList = new List<string>();
	public Memento[] Mementos;
	public int openedMemento;

	private void Start () {
		EventManager.Instance.AddListener<MementoOpenedEvent>(OnMementoOpened);
	}

	private void OnDestroy()
	{
		if(EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<MementoOpenedEvent>(OnMementoOpened);
		}
	}

	public void AddTrigger(string trigger)
	{
		if(!triggerList.Contains(trigger))
		{
			triggerList.Add(trigger);
		}
	}

	/// <summary>
	/// Shows the memento view under the main camera, where it rises from its prefab's place.
	/// </summary>
	public void OpenMemento(int id)
	{
		GameObject prefab = Resources.Load<GameObject>(MEMENTO_PREFAB_PATH);
		GameObject view = Instantiate(prefab);
		view.name = view.name.Replace("(Clone)", string.Empty);
		view.transform.SetParent(Camera.main.transform, false);
		view.GetComponent<MementoManager>().memento = Mementos[id];
	}

	private void OnMementoOpened(MementoOpenedEvent e)
	{
		openedMemento++;
	}
}
