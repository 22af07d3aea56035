/*
 * Drives the player through the shared game harness by holding axes, pressing keys and firing
 * events. It then checks position, stamina, facing, animation, sounds, dialogue and the memento
 * flow. Each expected value comes from the time the input is held. Walking covers 2.5 units per
 * second and running about 5. Running drains stamina by 20 per second.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void PlayerWalksRunsTurnsTiresRecoversAndStopsAtWalls()
    {
        GameObject player = Alone();
        Health stamina = player.GetComponent<Health>();
        // With regeneration stopped, stamina changes only through running in the steps below.
        stamina.StopRegeneration();
        Hold("Horizontal", 1f, 1f);
        Assert.Equal(2.5f, X, 1);
        // A 1 s run to the left goes from 2.5 to -2.5, a distance of 5, and drains stamina from
        // 100 to 80.
        Hold("Horizontal", -1f, 1f, true);
        Assert.Equal(-2.5f, X, 1);
        Assert.Equal(80f, stamina.Value, 0);
        Assert.Equal(PlayerController.FaceDirection.Left, player.GetComponent<PlayerController>().Face);
        // A quaternion whose w is ±1 has no rotation, so the pop-up text is not flipped when the
        // player turns left.
        Assert.Equal(1f, Mathf.Abs(Find<PopUpText>().transform.rotation.w), 3);

        // The 80 remaining stamina runs out after 4 s of the 4.5 s run, which leaves the player
        // exhausted.
        Hold("Horizontal", 1f, 4.5f, true);
        Assert.Equal(0f, stamina.Value);
        Assert.Equal(PlayerAnimation.AnimationType.EXHAUSTED, Find<PlayerAnimation>().CurrentAnimation);
        Host.Run(2.1f);
        Assert.Equal(50f, stamina.Value);

        GameObject wall = new GameObject("Wall");
        wall.tag = "WallRight";
        // The wall is placed 1.5 units to the right of the player.
        wall.transform.position = new Vector3(X + 1.5f, -3f);
        wall.AddComponent<BoxCollider2D>();
        Hold("Horizontal", 1f, 1f);
        // The player stops between 0.9 and 1.1 units short of the wall instead of walking the full
        // 2.5.
        Assert.InRange(X, wall.transform.position.x - 1.1f, wall.transform.position.x - 0.9f);
        Hold("Horizontal", -1f, 0.4f);
        // Walking left for 0.4 s at 2.5 per second moves 1 unit, so the player ends about 2 units
        // from the wall.
        Assert.InRange(X, wall.transform.position.x - 2.1f, wall.transform.position.x - 1.9f);
    }

    [Fact]
    public void WallBlocksCountSoTwoWallsOnOneSideBlockUntilBothAreLeft()
    {
        GameObject player = Alone();
        PlayerController controller = player.GetComponent<PlayerController>();
        GameObject[] walls = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            walls[i] = new GameObject("Wall" + i);
            walls[i].tag = "WallUp";
            // Both walls are tagged "WallUp" and placed 0.2 apart, so each one adds to `BlockUp`.
            walls[i].transform.position = new Vector3(0f, -2f + i * 0.2f);
            walls[i].AddComponent<BoxCollider2D>();
        }
        Host.Step(1f / 60f);
        Assert.Equal(2, controller.BlockUp);
        Object.Destroy(walls[0]);
        Hold("Vertical", 1f, 0.5f);
        Assert.Equal(1, controller.BlockUp);
        // With one wall still counted, holding up leaves the player at y = -3.
        Assert.Equal(-3f, player.transform.position.y, 3);
        Object.Destroy(walls[1]);
        Hold("Vertical", 1f, 0.4f);
        Assert.Equal(0, controller.BlockUp);
        // Once both walls are gone, 0.4 s of walking moves 1 unit, from -3 to -2.
        Assert.Equal(-2f, player.transform.position.y, 1);
    }

    [Fact]
    public void StaminaStopsAtZeroAndRegeneratesOnlyUpToItsMaximum()
    {
        Health stamina = Alone().GetComponent<Health>();
        int zeros = 0;
        stamina.OnZero += go => zeros++;
        // Decreasing by 150 from the maximum of 100 stops at 0 and raises `OnZero` exactly once.
        stamina.Decrease(150f);
        Assert.Equal(0f, stamina.Value);
        Assert.Equal(1, zeros);
        stamina.StartRegeneration();
        Host.Run(1.05f);
        // Regeneration restores 25 in about a second and stops at 100 however long it runs.
        Assert.Equal(25f, stamina.Value);
        Host.Run(5f);
        Assert.Equal(100f, stamina.Value);
        stamina.Decrease(10f);
        Host.Run(1.1f);
        Assert.Equal(100f, stamina.Value);
    }

    [Fact]
    public void AnimationsFollowThePlayerAndWalkingStepsAlternateFootsteps()
    {
        GameObject player = Alone();
        PlayerAnimation animation = Find<PlayerAnimation>();
        PlayerController controller = player.GetComponent<PlayerController>();
        Host.Played.Clear();
        Hold("Horizontal", 1f, 1.1f);
        Assert.Equal(PlayerAnimation.AnimationType.WALK, animation.CurrentAnimation);
        // A 1.1 s walk plays three footsteps that alternate between the two clips.
        Assert.Equal(new[] { "footstep_1", "footstep_2", "footstep_1" }, Host.Played);
        Hold("Horizontal", 1f, 0.2f, true);
        Assert.Equal(PlayerAnimation.AnimationType.RUN, animation.CurrentAnimation);
        Host.Step(1f / 60f);
        // One frame after the input is released the animation returns to idle.
        Assert.Equal(PlayerAnimation.AnimationType.IDLE, animation.CurrentAnimation);

        Host.Played.Clear();
        Host.Run(1f);
        // Standing still for a second plays no footsteps.
        Assert.Empty(Host.Played);

        EventManager.Instance.TriggerEvent(new PlayerInteractionEvent(PlayerController.InteractionType.Scared));
        // The scared animation starts between 0.2 s and 0.3 s after the event.
        Host.Run(0.2f);
        Assert.Equal(PlayerAnimation.AnimationType.IDLE, animation.CurrentAnimation);
        Host.Run(0.1f);
        Assert.Equal(PlayerAnimation.AnimationType.SCARED, animation.CurrentAnimation);
        Assert.True(controller.BlockMoving);
        float x = X;
        Hold("Horizontal", 1f, 0.5f);
        // While `BlockMoving` is set, held input does not change X.
        Assert.Equal(x, X);
        Host.Run(0.5f);
        Assert.False(controller.BlockMoving);
        Assert.Equal("idle", animation.GetComponent<SpineAnimator>().AnimationName);
    }

    [Fact]
    public void DialogueShowsOverThePlayerForAWhileAndALineThatComesMeanwhileWaitsItsTurn()
    {
        Alone();
        List<PlayerDialogueEndEvent> ended = Record<PlayerDialogueEndEvent>();
        EventManager.Instance.TriggerEvent(new PlayerDialogueEvent("Hello?"));
        Assert.Equal("Hello?", Said);
        Host.Run(2f);
        EventManager.Instance.TriggerEvent(new PlayerDialogueEvent("Anyone?"));
        // A second line that arrives while the first is showing does not replace it.
        Assert.Equal("Hello?", Said);
        Host.Run(2.5f);
        // By 4.5 s the second line is showing and only one end event has fired.
        Assert.Equal("Anyone?", Said);
        Assert.Single(ended);
        Host.Run(1.6f);
        Assert.Equal(string.Empty, Said);
        Assert.Equal(2, ended.Count);

        EventManager.Instance.TriggerEvent(new PlayerEnterInteractionAreaEvent(PlayerController.InteractionType.Interact));
        // Entering an Interact area shows no prompt, while a TakeItem area shows the 'E' prompt.
        Assert.Equal(string.Empty, Said);
        EventManager.Instance.TriggerEvent(new PlayerEnterInteractionAreaEvent(PlayerController.InteractionType.TakeItem));
        Assert.Equal("Press 'E' to interact", Said);
    }

    [Fact]
    public void PickingUpAMementoShowsItsViewThenItsLineAndCountsIt()
    {
        World();
        StoryProgression story = Find<StoryProgression>();
        // The pickup in the test world sits at x = 4.
        MoveTo(4f);
        Assert.Equal("Press 'E' to interact", Said);
        Press(KeyCode.E);
        Assert.Equal(PlayerAnimation.AnimationType.TAKE_ITEM, Find<PlayerAnimation>().CurrentAnimation);
        Host.Run(0.6f);
        MementoManager view = Find<MementoManager>();
        Assert.Same(Camera.main.transform, view.transform.parent);
        Assert.Equal("photo_1", view.spriteRenderer.sprite.name);
        Assert.Null(Find<PickupItemTrigger>());
        // Once picked up, the pickup trigger is destroyed and "Memento1" is recorded in the
        // story's trigger list.
        Assert.Contains("Memento1", story.triggerList);
        Host.Run(0.8f);
        Assert.True(view.canBeClosed);
        Assert.Equal(0f, view.transform.localPosition.y);

        Press(KeyCode.E);
        Host.Run(0.7f);
        Assert.Equal(story.Mementos[0].Dialogue, Said);
        // The memento count rises only after the view has closed, not when its line appears.
        Assert.Equal(0, story.openedMemento);
        Host.Run(1f);
        Assert.Null(Find<MementoManager>());
        Assert.Equal(1, story.openedMemento);
    }

    [Fact]
    public void AMementoWithAJumpscareScaresThePlayerWithAGhostBesideHer()
    {
        World();
        StoryProgression story = Find<StoryProgression>();
        // The jumpscare flag is set before the memento is opened so that closing the memento leads
        // into the scare.
        story.Mementos[0].HasJumpscare = true;
        MoveTo(4f);
        story.OpenMemento(0);
        Host.Run(0.8f);
        Press(KeyCode.E);
        Host.Run(3.7f);
        Assert.True(Find<JumpScareController1>() != null || Find<JumpScareController2>() != null);
        Assert.Contains("JumpScream", Host.Played);
        // The ghost appears at 5.5, which is 1.5 units to the right of the player at x = 4.
        Assert.Equal(5.5f, Find<GhostController>().transform.position.x, 3);
        Assert.Equal(GhostController.GhostStandBehavior.Crazy, Find<GhostController>()._StandBehavior);
        Host.Run(0.3f);
        Assert.Equal(PlayerAnimation.AnimationType.SCARED, Find<PlayerAnimation>().CurrentAnimation);
        Assert.Equal(1, story.openedMemento);
    }
}
