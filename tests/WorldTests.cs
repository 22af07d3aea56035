/*
 * Exercises the test world's door, room changes, random ghost spawning and story triggers. Each
 * test walks the player with `MoveTo` or fires events on the shared `EventManager`, then checks
 * dialogue, played sounds, spawned objects and the story's trigger list. Triggers placed by a test
 * are given an x position; walking the player there fires them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void LockedDoorRefusesUntilEnoughMementosThenLeadsIntoTheNextRoom()
    {
        World();
        MoveTo(7f);
        Press(KeyCode.E);
        Host.Run(1f);
        Assert.Equal("It's locked. Something in this room must help.", Said);
        Assert.Contains("Door_Lock", Host.Played);
        // A refused door leaves the player at x = 7.
        Assert.Equal(7f, X);

        List<ChangeRoomEvent> changes = Record<ChangeRoomEvent>();
        // With one memento opened the door opens, moving the player to (22, -3) in the "Hall" room
        // and firing exactly one room change.
        Find<StoryProgression>().openedMemento = 1;
        Press(KeyCode.E);
        Host.Run(1f);
        Find<StoryProgression>().openedMemento = 7;
        Assert.Equal(new Vector2(22f, -3f), (Vector2)Player.transform.position);
        Assert.Single(changes);
        Assert.Equal("Hall", WorldManager.Instance.CurrentRoom.name);
        CameraFollow follow = Camera.main.GetComponent<CameraFollow>();
        // The camera's left bound moves to x = 20 and the camera centres on the player at 22.
        Assert.Equal(20f, follow.TopLeftBound.x);
        Assert.Equal(22f, Camera.main.transform.position.x, 1);
        Host.Run(2.5f);
        GhostController ghost = Find<GhostController>();
        // A ghost later spawns at one of the hall's two spawn points, x = 24 or x = 31.
        Assert.Contains(ghost.SpawnPosition.x, new[] { 24f, 31f });
    }

    [Fact]
    public void RandomSpawningStopsOnChangeRoomAndStartsAgainAtASpawnPoint()
    {
        World();
        Find<StoryProgression>().openedMemento = 7;
        // A room change with an empty trigger list stops random spawning, so no ghost exists after
        // 4 s.
        EventManager.Instance.TriggerEvent(new ChangeRoomEvent(new List<string>()));
        Host.Run(4f);
        Assert.Null(Find<GhostController>());
        GhostManager.Instance.StartRandomSpawn();
        Host.Run(3.05f);
        // Restarting the spawn produces a ghost at x = -5 or x = 5 within about 3 s.
        Assert.Contains(Find<GhostController>().SpawnPosition.x, new[] { -5f, 5f });
    }

    [Fact]
    public void DialogAndGhostTriggersPlayOnceAreRecordedAndRecordedOnesGoOnRoomEntry()
    {
        World();
        StoryProgression story = Find<StoryProgression>();
        MoveTo(-3.5f);
        Assert.Equal("The wind is howling outside.", Said);
        // The wind clip is on the second audio source under the sound manager.
        AudioSource wind = Find<SoundManager>().GetComponentsInChildren<AudioSource>()[1];
        Assert.Equal("Wind", wind.clip.name);
        Host.Run(4.5f);
        Assert.True(wind.isPlaying);
        Host.Run(0.6f);
        // The wind plays for more than 4.5 s but has stopped by 5.1 s.
        Assert.False(wind.isPlaying);
        Assert.Null(Find<DialogTrigger>());
        Assert.Contains("WindowTrigger", story.triggerList);

        MoveTo(-6.5f);
        Assert.Equal("Who's there?!", Said);
        Assert.Contains("Whisper", Host.Played);
        GhostController ghost = Find<GhostController>();
        // The mirror trigger places the ghost at a fixed point, (-5.11, -3.63).
        Assert.Equal(new Vector2(-5.11f, -3.63f), (Vector2)ghost.transform.position);
        Host.Run(1.1f);
        Assert.Equal(GhostStandAnimation.AnimationType.SCARE1, ghost.GetComponentInChildren<GhostStandAnimation>().CurrentAnimation);
        Host.Run(2f);
        // The ghost has gone about 3 s after the trigger fired, and "MirrorTrigger" is recorded.
        Assert.Null(Find<GhostController>());
        Assert.Contains("MirrorTrigger", story.triggerList);

        // This trigger is at x = 20, away from the player, so its line is never said.
        Trigger<DialogTrigger>("Recorded", 20f).Dialog = "never said";
        Host.Step(1f / 60f);
        story.AddTrigger("Recorded");
        EventManager.Instance.TriggerEvent(new ChangeRoomEvent(story.triggerList));
        Host.Step(1f / 60f);
        // On room entry, only triggers whose names are in the recorded list are removed; the
        // unrecorded scene-change trigger stays.
        Assert.Null(Find<DialogTrigger>());
        Assert.NotNull(Find<ChangeSceneTrigger>());
    }

    [Fact]
    public void EventGlitchInteractAndSpawnerTriggersDoTheirPart()
    {
        World();
        SpriteRenderer painting = new GameObject("Painting").AddComponent<SpriteRenderer>();
        EventTrigger shock = Trigger<EventTrigger>("Shock", -1.5f);
        shock.AudioToPlay = "Shock";
        shock.SpriteChange = painting;
        shock.state = true;
        shock.isShock = true;
        Trigger<GlitchTrigger>("Glitch", 2f);
        InteractTrigger interact = Trigger<InteractTrigger>("Interact", 20f);
        interact.NeedActivate = true;
        int interactions = 0;
        interact.OnTrigger += (trigger, on) => interactions++;
        GameObject box = new GameObject("Box");
        box.tag = "Box";
        box.SetActive(false);
        Resources.Add("Prefabs/Box", box);
        Trigger<ObjectSpawnerTrigger>("Spawner", 24f).Prefab = "Box";
        Host.Step(1f / 60f);
        // The painting starts hidden and is shown only when the shock trigger fires.
        Assert.False(painting.enabled);

        MoveTo(-1.5f);
        Assert.True(painting.enabled);
        Assert.Contains("Shock", Host.Played);
        Host.Run(0.3f);
        Assert.Equal(PlayerAnimation.AnimationType.SCARED, Find<PlayerAnimation>().CurrentAnimation);

        CC_Glitch glitch = Find<CC_Glitch>();
        MoveTo(2f);
        Assert.True(glitch.enabled);
        MoveTo(0f);
        // The glitch is on only while the player is inside the glitch trigger.
        Assert.False(glitch.enabled);

        MoveTo(20f);
        EventManager.Instance.TriggerEvent(new InteractObjectEvent());
        EventManager.Instance.TriggerEvent(new InteractObjectEvent());
        // Two interaction events inside the trigger raise `OnTrigger` only once.
        Assert.Equal(1, interactions);

        MoveTo(24f);
        // The spawner creates its object from the prefab registered under "Prefabs/Box".
        Assert.Equal("Box", GameObject.FindGameObjectWithTag("Box").name);
    }

    [Fact]
    public void JumpscareTriggerScaresInFrontOfTheCameraThenShowsTheTitle()
    {
        // The scene runs once with the trigger kept and once with it destroyed after firing.
        foreach (bool once in new[] { false, true })
        {
            Host.Reset();
            World();
            Host.Run(1.5f);
            JumpscareTrigger trigger = Trigger<JumpscareTrigger>("Jumpscare", -1.5f);
            trigger._JumpScareType = JumpscareTrigger.JumpScareType.Shake;
            trigger.DestroyAfterTrigger = once;
            Host.Step(1f / 60f);
            MoveTo(-1.5f);
            JumpScareController2 jumpscare = Find<JumpScareController2>();
            Assert.Equal(Camera.main.transform.position.x, jumpscare.transform.position.x, 0);
            // The scare is placed at the camera's x and at z = 5.
            Assert.Equal(5f, jumpscare.transform.position.z);
            // The trigger's name is recorded only when it is destroyed after firing.
            Assert.Equal(once, Find<StoryProgression>().triggerList.Contains("Jumpscare"));
            Host.Run(2.5f);
            Assert.Equal("TitleScene", Application.loadedLevelName);
        }
    }
}
