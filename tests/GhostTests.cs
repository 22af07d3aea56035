/*
 * Checks the ghost scripts against a lone player standing at x 0. GhostManager spawns each ghost
 * with a destination at x 20, and the newest ghost-tagged object is read back. Timed runs then
 * check its facing, animation names, position, sounds, and its removal. The last test loads the
 * full world to follow a ghost encounter through the screen effects and the jumpscare to game
 * over.
 */
using UnityEngine;
using Xunit;

public class GhostTests : GameTest
{
    /// <summary>
    /// Every ghost from this helper gets the same destination at x 20, and the test reads back the
    /// last object tagged Ghost as the one just spawned.
    /// </summary>
    private static GhostController Spawn(GhostManager.GhostType type, GhostController.GhostBehavior behavior, float x)
    {
        GhostManager.Instance.SpawnGhost(type, behavior, new Vector3(x, -3f, -1f), new Vector3(20f, -3f, -1f));
        return Spawned();
    }

    private static GhostController Spawned()
    {
        GameObject[] ghosts = GameObject.FindGameObjectsWithTag("Ghost");
        return ghosts[ghosts.Length - 1].GetComponent<GhostController>();
    }

    private static void Ghosts()
    {
        // A player with hub and sound first, then the manager, which the tests reach through
        // GhostManager.Instance.
        Alone();
        new GameObject("GhostManager").AddComponent<GhostManager>();
    }

    [Fact]
    public void GhostManagerKeepsOneGhostOfTheAskedTypeAndBehaviour()
    {
        Ghosts();
        GhostController stand = Spawn(GhostManager.GhostType.Stand, GhostController.GhostBehavior.DoNothing, 5f);
        Assert.Equal("Ghost", stand.name);
        Assert.NotNull(stand.GetComponentInChildren<GhostStandAnimation>());
        GhostController crouch = Spawn(GhostManager.GhostType.Crouch, GhostController.GhostBehavior.Chase, 6f);
        // One step after the second spawn the first ghost is gone, so the manager keeps a single
        // ghost at a time.
        Host.Step(1f / 60f);
        Assert.True(stand == null);
        Assert.Same(crouch, Find<GhostController>());
        Assert.Equal(GhostController.GhostBehavior.Chase, crouch._Behavior);
        Assert.NotNull(crouch.GetComponentInChildren<GhostCrouchAnimation>());
        // The Sulk type is expected to use the standing animation.
        Assert.NotNull(Spawn(GhostManager.GhostType.Sulk, GhostController.GhostBehavior.DoNothing, 5f).GetComponentInChildren<GhostStandAnimation>());

        // A spawn's settings stay on its own ghost and never reach a later one.
        GhostManager.Instance.SpawnDissapearGhost(GhostController.GhostStandBehavior.Crazy, new Vector3(5f, -3f, -1f), 2f);
        GhostController later = Spawn(GhostManager.GhostType.Stand, GhostController.GhostBehavior.DoNothing, 5f);
        // These are the defaults expected after the earlier Crazy spawn with time 2.
        Assert.Equal(GhostController.GhostStandBehavior.Stand, later._StandBehavior);
        Assert.Equal(1f, later._DissapearTime);
    }

    [Fact]
    public void StandingGhostsLaughTurnToThePlayerTakeTheirPoseAndVanishOnTime()
    {
        Ghosts();
        GhostController ghost = Spawn(GhostManager.GhostType.Stand, GhostController.GhostBehavior.DoNothing, 5f);
        GhostStandAnimation pose = ghost.GetComponentInChildren<GhostStandAnimation>();
        // The ghost at x 5 faces left toward the player at 0. It is still silent and idle at 1.9s
        // and has laughed by 2.1s.
        Host.Run(1.9f);
        Assert.Equal(GhostController.FaceDirection.Left, ghost.Face);
        Assert.DoesNotContain(Host.Played, s => s.StartsWith("Girl_Laugh"));
        Assert.Equal(GhostStandAnimation.AnimationType.IDLE, pose.CurrentAnimation);
        Host.Run(0.2f);
        Assert.Contains(Host.Played, s => s.StartsWith("Girl_Laugh"));

        // A vanishing ghost at x -5 with time 1 faces right toward the player, lifts its hand by
        // 1.05s and is gone by 2.05s.
        GhostManager.Instance.SpawnDissapearGhost(GhostController.GhostStandBehavior.LiftHand, new Vector3(-5f, -3f, -1f), 1f);
        ghost = Spawned();
        pose = ghost.GetComponentInChildren<GhostStandAnimation>();
        SpineAnimator animator = pose.GetComponent<SpineAnimator>();
        Host.Run(1.05f);
        Assert.Equal(GhostController.FaceDirection.Right, ghost.Face);
        Assert.Equal(GhostStandAnimation.AnimationType.SCARE1, pose.CurrentAnimation);
        Assert.Equal("lift_hand", animator.AnimationName);
        Host.Run(1f);
        Assert.True(ghost == null);

        // With a longer time of 3, the Crazy pose shows at 1.05s. A LiftHand ghost reaches
        // lift_hand_end by 2.6s and idle by 3.6s.
        GhostManager.Instance.SpawnDissapearGhost(GhostController.GhostStandBehavior.Crazy, new Vector3(-5f, -3f, -1f), 3f);
        animator = Spawned().GetComponentInChildren<SpineAnimator>();
        Host.Run(1.05f);
        Assert.Equal("crazy", animator.AnimationName);
        GhostManager.Instance.SpawnDissapearGhost(GhostController.GhostStandBehavior.LiftHand, new Vector3(-5f, -3f, -1f), 3f);
        animator = Spawned().GetComponentInChildren<SpineAnimator>();
        Host.Run(2.6f);
        Assert.Equal("lift_hand_end", animator.AnimationName);
        Host.Run(1f);
        Assert.Equal("idle", animator.AnimationName);
    }

    [Fact]
    public void ChasingGhostsRunAtThePlayerAndBlinkingOnesStepAfterEachDelay()
    {
        Ghosts();
        GhostController chase = Spawn(GhostManager.GhostType.Crouch, GhostController.GhostBehavior.Chase, 8f);
        // For its first second the chaser does not move at all, which the exact equality checks.
        Host.Run(1f);
        Assert.Equal(8f, chase.transform.position.x);
        Host.Run(0.5f);
        // Half a second of running covers 0.5 × RunSpeed.x, checked to the nearest unit.
        Assert.Equal(8f - 0.5f * chase.RunSpeed.x, chase.transform.position.x, 0);
        Assert.Equal(GhostCrouchAnimation.AnimationType.RUN, chase.GetComponentInChildren<GhostCrouchAnimation>().CurrentAnimation);
        Host.Run(1f);
        // The chaser stops at x 2, two units from the player, which matches the arrival distance
        // tested in MoveToward below.
        Assert.Equal(2f, chase.transform.position.x, 1);
        Assert.Equal(GhostCrouchAnimation.AnimationType.IDLE, chase.GetComponentInChildren<GhostCrouchAnimation>().CurrentAnimation);

        // The blinking ghost jumps one unit at about 1s, holds until about 2s, then jumps one unit
        // again.
        GhostController blink = Spawn(GhostManager.GhostType.Stand, GhostController.GhostBehavior.Blink, 8f);
        Host.Run(1.05f);
        Assert.Equal(7f, blink.transform.position.x, 3);
        Host.Run(0.9f);
        Assert.Equal(7f, blink.transform.position.x, 3);
        Host.Run(0.1f);
        Assert.Equal(6f, blink.transform.position.x, 3);
    }

    [Fact]
    public void RunAwayGhostsWaitForThePlayerThenFleeAndVanishAtTheirDestination()
    {
        Ghosts();
        GhostController ghost = Spawn(GhostManager.GhostType.Crouch, GhostController.GhostBehavior.RunAway, 7f);
        Host.Run(2f);
        // With the player at 0 the ghost waits at x 7 for two seconds.
        Assert.Equal(7f, ghost.transform.position.x);
        Player.transform.position = new Vector3(1.5f, -3f, -1f);
        // Moving the player to 1.5 sets it running, and half a second later it is past x 9.
        Host.Run(0.5f);
        Assert.True(ghost.transform.position.x > 9f);
        Player.transform.position = new Vector3(-10f, -3f, -1f);
        Host.Run(1f);
        Assert.True(ghost == null);
    }

    [Fact]
    public void MoveTowardArrivesWithinTwoUnitsWithoutMoving()
    {
        Ghosts();
        GhostController ghost = Spawn(GhostManager.GhostType.Stand, GhostController.GhostBehavior.Scream, 0f);
        // A point 2.5 units away is not reached, so the call returns false and moves the ghost
        // toward it.
        Assert.False(ghost.MoveToward(new Vector2(2.5f, -3f)));
        Assert.True(ghost.transform.position.x > 0f);
        float x = ghost.transform.position.x;
        // A point exactly 2 units away already counts as arrived: the call returns true and the
        // ghost stays where it is.
        Assert.True(ghost.MoveToward(new Vector2(x + 2f, -3f)));
        Assert.Equal(x, ghost.transform.position.x);
    }

    [Fact]
    public void LingeringByAGhostEndsTheGameWhileLeavingItInTimeDoesNot()
    {
        World();
        // The wait lets the world scene's fade-in finish before the ghost appears.
        Host.Run(1.5f);
        GhostController ghost = Spawn(GhostManager.GhostType.Stand, GhostController.GhostBehavior.Scream, 0f);
        // One step beside the ghost turns on both screen effects and plays the glitch and violin
        // sounds.
        Host.Step(1f / 60f);
        Assert.True(Find<CC_Glitch>().enabled);
        Assert.True(Find<CC_HueSaturationValue>().enabled);
        Assert.Contains("Glitch", Host.Played);
        Assert.Contains("Violin_In_Ghost", Host.Played);
        Host.Run(4f);
        // After 4s the player steps away to 2.5, which turns the glitch off, and two more seconds
        // pass with no Shock.
        MoveTo(2.5f);
        Assert.False(Find<CC_Glitch>().enabled);
        Host.Run(2f);
        Assert.DoesNotContain("Shock", Host.Played);

        MoveTo(0f);
        // Staying at the ghost for 5.1s ends in the Shock sound and the end jumpscare.
        Host.Run(5.1f);
        Assert.Contains("Shock", Host.Played);
        JumpScareEnd end = Find<JumpScareEnd>();
        Assert.True(end.jumpScare1.enabled);
        Host.Run(1f);
        Assert.True(end.jumpScare2.enabled);
        // Steps frame by frame until the jumpscare object destroys itself, and only then checks
        // the black screen.
        while (end != null)
        {
            Host.Step(1f / 60f);
        }
        Assert.Equal(Color.black, Find<ScreenFader>().GetComponent<SpriteRenderer>().color);
        Host.Run(1.5f);
        Assert.Equal("GameOverScene", Application.loadedLevelName);
    }
}
