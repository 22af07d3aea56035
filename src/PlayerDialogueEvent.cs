/*
 * A GameEvent carrying a dialogue line and a priority flag that defaults to false.
 */
using UnityEngine;

public class PlayerDialogueEvent : GameEvent
{
	public string Dialogue;
	public bool Priority;

	public PlayerDialogueEvent(string dialogue)
	{
		Dialogue = dialogue;
		Priority = false;
	}

	public PlayerDialogueEvent(string dialogue, bool priority)
	{
		Dialogue = dialogue;
		Priority = priority;
	}
}
