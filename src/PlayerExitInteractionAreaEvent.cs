/*
 * A GameEvent announcing that the player left an area of the given interaction type.
 */
using UnityEngine;

public class PlayerExitInteractionAreaEvent : GameEvent
{
    public PlayerController.InteractionType InteractionType;

    public PlayerExitInteractionAreaEvent(PlayerController.InteractionType interactionType)
    {
        InteractionType = interactionType;
    }
}
