using System.Collections.Generic;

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
