/*
 * A GameEvent announcing that the player entered an area of the given interaction type.
 */
using UnityEngine;

public class PlayerEnterInteractionAreaEvent : GameEvent
{
    public PlayerController.InteractionType InteractionType;

    public PlayerEnterInteractionAreaEvent(PlayerController.InteractionType interactionType)
    {
        InteractionType = interactionType;
    }
}
