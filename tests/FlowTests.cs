/*
 * Runs the game's scene flow end to end through Scenes.Start and timed host runs. The tests cover
 * fades between scenes, the prologue lines, the ending sequence, the world trigger that leads to
 * it, and quitting on Escape. Results are read from Application.loadedLevelName, the fader, and
 * the text shown on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FlowTests : GameTest
{
    [Fact]
    public void SceneManagerFadesEachSceneInAndOutIgnoresTheCurrentOneAndQuitsOnEscape()
    {
        // Scenes.Start returns the object that carries the fader and its full-screen sprite across
        // scene loads.
        GameObject persistent = Scenes.Start();
        ScreenFader fader = persistent.GetComponent<ScreenFader>();
        SpriteRenderer screen = persistent.GetComponent<SpriteRenderer>();
        Host.Run(0.1f);
        Assert.Equal("PrologueScene", Application.loadedLevelName);
        Assert.True(fader.IsInTransition);
        Host.Run(1.5f);
        Assert.False(fader.IsInTransition);
        // An alpha of 0 means the fade-in has finished and the screen cover is fully clear.
        Assert.Equal(0f, screen.color.a);

        SceneManager.SwitchScene("TitleScene");
        Host.Run(0.5f);
        Assert.True(fader.IsInTransition);
        // Half a second into the fade-out the old scene is still loaded.
        Assert.Equal("PrologueScene", Application.loadedLevelName);
        // A request for the scene that is already current is ignored, so the earlier TitleScene
        // request is the one that loads.
        SceneManager.SwitchScene("PrologueScene");
        Host.Run(1f);
        Assert.Equal("TitleScene", Application.loadedLevelName);
        Host.Run(1.5f);
        Assert.False(fader.IsInTransition);
        Assert.False(Application.QuitRequested);
        Press(KeyCode.Escape);
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void PrologueShowsItsLinesOneByOneThenSwitchesToWorldScene()
    {
        Scenes.Start();
        Host.Run(0.5f);
        TextMesh text = Find<StoryController>().GetComponent<TextMesh>();
        Assert.Equal("Every night I dream of the same house.", text.text);
        // The recorder is added after the first line, so only completions from this point on are
        // counted.
        List<StoryCompletedEvent> completed = Record<StoryCompletedEvent>();
        Host.Run(3f);
        Assert.Equal("Someone is waiting for me there.", text.text);
        Host.Run(6f);
        Assert.Single(completed);
        Host.Run(1.5f);
        Assert.Equal("WorldScene", Application.loadedLevelName);
    }

    [Fact]
    public void EndingStopsTheSoundTellsTheEpilogueFadesThePhotoInThenShowsTheTitle()
    {
        GameObject persistent = Scenes.Start();
        // A sound is started before the ending so the test can check that the ending stops every
        // source.
        SoundManager.PlaySoundEffectOneShot("Wind", true, 60f);
        SceneManager.SwitchScene("EndingScene");
        Host.Run(1.5f);
        Assert.All(persistent.GetComponentsInChildren<AudioSource>(), source => Assert.False(source.isPlaying));
        Assert.Equal("Jude forgave me.", Find<StoryController>().GetComponent<TextMesh>().text);

        SpriteRenderer photo = Find<EndingSceneController>().spriteRenderer;
        Host.Run(5f);
        Assert.Equal("photo_full", photo.sprite.name);
        Assert.True(photo.color.a < 0.95f);
        Host.Run(3f);
        Assert.True(photo.color.a >= 0.95f);
        Assert.Equal("EndingScene", Application.loadedLevelName);
        Host.Run(4f);
        Assert.Equal("TitleScene", Application.loadedLevelName);
    }

    [Fact]
    public void ChangeSceneTriggerShowsJudeStopsThePlayerTellsItsLinesThenSwitchesScene()
    {
        // The whole sequence runs twice, once with DestroyAfterTrigger false and once with it
        // true. Host.Reset clears the previous pass's world each time.
        foreach (bool once in new[] { false, true })
        {
            Host.Reset();
            World();
            ChangeSceneTrigger trigger = Find<ChangeSceneTrigger>();
            trigger.DestroyAfterTrigger = once;
            Host.Run(1.5f);
            Hold("Horizontal", 1f, 0.5f);
            MoveTo(28.5f);
            Assert.False(trigger.Hantu.activeSelf);
            Assert.True(trigger.Jude.activeSelf);
            Assert.False(Find<PlayerInput>().enabled);
            // The player walked right just before, so IDLE shows that the trigger stopped the
            // animation as well as the input.
            Assert.Equal(PlayerAnimation.AnimationType.IDLE, Find<PlayerAnimation>().CurrentAnimation);
            Assert.Equal("Jude...? Is that you?", Said);
            Host.Run(3f);
            Assert.Equal("I'm sorry. I remember everything now.", Said);
            Hold("Horizontal", -1f, 1f);
            // Holding left for a second leaves the player at 28.5, which confirms that input stays
            // off while the lines play.
            Assert.Equal(28.5f, X, 3);
            Host.Run(3.5f);
            Assert.Equal("EndingScene", Application.loadedLevelName);
        }
    }
}
