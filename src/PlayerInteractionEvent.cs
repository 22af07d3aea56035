/*
 * A GameEvent reporting a player interaction of the given type.
 */
using UnityEngine;

public class PlayerInteractionEvent : GameEvent
{
    public PlayerController.InteractionType InteractionType;

    public PlayerInteractionEvent(PlayerController.InteractionType interactionType)
    {
        InteractionType = interactionType;
    }
}
