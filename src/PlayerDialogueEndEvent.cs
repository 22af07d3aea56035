/*
 * An argument-free GameEvent signalling that the current player dialogue line has finished.
 */
using UnityEngine;

public class PlayerDialogueEndEvent : GameEvent
{
	public PlayerDialogueEndEvent()
	{
	}
}
