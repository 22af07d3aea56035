/*
 * An argument-free GameEvent marking one step taken by the player.
 */
using UnityEngine;

public class PlayerSteppingEvent : GameEvent
{
    public PlayerSteppingEvent()
    {
        
    }
}
