using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base type for everything sent through EventManager.
/// </summary>
public class GameEvent { }


public class ChangeSceneEvent : GameEvent {}

public class PickupItemEvent : GameEvent { }

public class InteractObjectEvent : GameEvent { }

public class ChangeRoomEvent : GameEvent 
{
	public List<string> _TriggerList;

	public ChangeRoomEvent (List<string> triggerList)
	{
		// Keeps a reference to the caller's list, so later changes to that list show up here.
		_TriggerList = triggerList;
	}
}

public class MeetGhostEvent : GameEvent
{
	public bool _IsMeet;
	public MeetGhostEvent(bool isMeet)
	{
		_IsMeet = isMeet;
	}
}

public class GlitchEvent : GameEvent
{
	public bool Active;
	public GlitchEvent(bool active)
	{
		Active = active;
	}
}

public class HSVEvent : GameEvent
{
	public bool Active;
	public HSVEvent(bool active)
	{
		Active = active;
	}
}

public class StoryChangeSceneEvent : GameEvent{
	public string Story;
	public StoryChangeSceneEvent(string name){
		// Holds a scene name, which is passed to SceneManager.SwitchScene.
		Story = name;
	}
}

public class MementoOpenedEvent : GameEvent {}

public class StoryCompletedEvent : GameEvent {}

/// <summary>
/// The scene's one event hub: listeners register per event type, and TriggerEvent calls the ones
/// of that event's type.
/// </summary>
public class EventManager : MonoBehaviour
{
	public delegate void EventDelegate<T>(T e) where T : GameEvent;

	private static EventManager _Instance;
	private Dictionary<System.Type, List<System.Delegate>> _Listeners = new Dictionary<System.Type, List<System.Delegate>>();

	public static EventManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<EventManager>();
			}
			return _Instance;
		}
	}

	/// <summary>
	/// The same handler added twice is kept once.
	/// </summary>
	public void AddListener<T>(EventDelegate<T> listener) where T : GameEvent
	{
		List<System.Delegate> listeners;
		if (!_Listeners.TryGetValue(typeof(T), out listeners))
		{
			listeners = new List<System.Delegate>();
			_Listeners.Add(typeof(T), listeners);
		}
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public void RemoveListener<T>(EventDelegate<T> listener) where T : GameEvent
	{
		List<System.Delegate> listeners;
		if (_Listeners.TryGetValue(typeof(T), out listeners))
		{
			listeners.Remove(listener);
		}
	}

	/// <summary>
	/// Handlers may add or remove listeners while this runs: one added now waits for the next
	/// event, and one removed by an earlier handler is not called.
	/// </summary>
	public void TriggerEvent(GameEvent e)
	{
		List<System.Delegate> listeners;
		if (_Listeners.TryGetValue(e.GetType(), out listeners))
		{
			foreach (System.Delegate listener in listeners.ToArray())
			{
				if (listeners.Contains(listener))
				{
					listener.DynamicInvoke(e);
				}
			}
		}
	}

	public void RemoveAll()
	{
		foreach (List<System.Delegate> listeners in _Listeners.Values)
		{
			listeners.Clear();
		}
	}

	private void OnDestroy()
	{
		RemoveAll();
	}
}
