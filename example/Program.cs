// The start: the host's part. It builds the game (Scenes), reads typed commands, runs the frames and
// prints what a player would see and hear.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Lines gathered since the last Report, in the order they appeared; Report prints them and then
/// clears them.
/// </summary>
public static class Program
{
    private const string Help = "commands: walk|run left|right|up|down SECONDS, e, wait SECONDS, esc";

    private static readonly List<string> _Seen = new List<string>();
    /// <summary>
    /// The last value noted for each kind of thing, where null means the thing is absent.
    /// </summary>
    private static readonly Dictionary<string, string> _Shown = new Dictionary<string, string>();

    public static void Main()
    {
        Scenes.Start();
        Console.WriteLine(Help);
        // Runs 30 frames before the first report, so the start report shows what the opening
        // frames produced.
        Run(0.5f);
        Report("start");
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Case and spacing are evened out, so "  Walk  LEFT 2 " becomes walk, left, 2.
            string[] words = line.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (Do(words)) Report(line.Trim());
            else Console.WriteLine("? " + Help);
        }
        Console.WriteLine(Application.QuitRequested ? "Quit." : "End of input.");
    }

    private static bool Do(string[] words)
    {
        float seconds = 0f;
        // The last word must parse as a float in the invariant culture, so "2.5" counts and "2,5"
        // does not.
        bool timed = words.Length > 1 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
        if ((words[0] == "walk" || words[0] == "run") && words.Length == 3 && timed)
        {
            // right and up give 1, left and down give -1, and any other word gives 0, which
            // rejects the command.
            int sign = words[1] == "right" || words[1] == "up" ? 1 : words[1] == "left" || words[1] == "down" ? -1 : 0;
            if (sign == 0) return false;
            string axis = words[1] == "left" || words[1] == "right" ? "Horizontal" : "Vertical";
            Input.SetAxis(axis, sign);
            Input.SetKey(KeyCode.LeftShift, words[0] == "run");
            // The axis, and Left Shift for run, stay held for the whole time; then they are let go
            // and six more frames run, so the stop shows in the report.
            Run(seconds);
            Input.SetAxis(axis, 0f);
            Input.SetKey(KeyCode.LeftShift, false);
            Run(0.1f);
            return true;
        }
        if (words[0] == "wait" && timed)
        {
            Run(seconds);
            return true;
        }
        if (words[0] == "e" || words[0] == "esc")
        {
            KeyCode key = words[0] == "e" ? KeyCode.E : KeyCode.Escape;
            // E or Escape is held for six frames, then released, and 54 more frames run, one
            // second in all.
            Input.SetKey(key, true);
            Run(0.1f);
            Input.SetKey(key, false);
            Run(0.9f);
            return true;
        }
        return false;
    }

    private static void Run(float seconds)
    {
        // The frame count is seconds times 60, rounded: 0.5 gives 30, 2.5 gives 150, and 0 or a
        // negative time gives none.
        for (int i = 0; i < (int)Math.Round(seconds * 60f); i++)
        {
            Host.Step(1f / 60f);
            Observe();
        }
    }

    /// <summary>
    /// Notes each thing that comes into sight during a frame.
    /// </summary>
    private static void Observe()
    {
        Note("scene", Application.loadedLevelName);
        StoryController story = UnityEngine.Object.FindObjectOfType<StoryController>();
        Note("story", story == null ? null : Quote(story.GetComponent<TextMesh>().text));
        PopUpText popUp = UnityEngine.Object.FindObjectOfType<PopUpText>();
        Note("says", popUp == null ? null : Quote(popUp.GetComponent<TextMesh>().text));
        bool inWorld = UnityEngine.Object.FindObjectOfType<WorldManager>() != null;
        MementoManager memento = UnityEngine.Object.FindObjectOfType<MementoManager>();
        // This is null outside the world scene; otherwise it is "none" with no view, "moving"
        // until canBeClosed, then the sprite the view holds.
        Note("memento view", !inWorld ? null : memento == null ? "none" : memento.canBeClosed ? memento.memento.spriteName + " held up (E closes it)" : "moving");
        GhostController ghost = UnityEngine.Object.FindObjectOfType<GhostController>();
        Note("ghost", !inWorld ? null : ghost == null ? "none" : "appears at " + (Vector2)ghost.transform.position);
        PlayerAnimation animation = UnityEngine.Object.FindObjectOfType<PlayerAnimation>();
        // Only exhaustion is reported; any other animation notes null, so a later exhaustion
        // prints again.
        Note("player", animation != null && animation.CurrentAnimation == PlayerAnimation.AnimationType.EXHAUSTED ? "exhausted" : null);
        Note("room", !inWorld ? null : WorldManager.Instance.CurrentRoom.name);
        CC_Glitch glitch = UnityEngine.Object.FindObjectOfType<CC_Glitch>();
        Note("screen", !inWorld ? null : glitch.enabled ? "glitching" : "clear");
        EndingSceneController ending = UnityEngine.Object.FindObjectOfType<EndingSceneController>();
        // The photo counts as shown only once its alpha reaches 0.95, so its fade-in prints once.
        Note("photo", ending == null || ending.spriteRenderer.color.a < 0.95f ? null : ending.spriteRenderer.sprite.name + " shown");
        // Sounds bypass Note: each name played since the last frame is added, repeats included,
        // and then the list is emptied so none is reported twice.
        foreach (string sound in Host.Played) _Seen.Add("sound: " + sound);
        Host.Played.Clear();
    }

    private static string Quote(string text)
    {
        // Empty text becomes null, so a cleared TextMesh reads as absent and the same line shown
        // again later is reported again.
        return string.IsNullOrEmpty(text) ? null : "\"" + text + "\"";
    }

    private static void Note(string what, string value)
    {
        string old;
        // An unknown kind leaves old as null, so a first value of null records nothing.
        _Shown.TryGetValue(what, out old);
        if (value == old) return;
        _Shown[what] = value;
        // A change to null is stored but not printed; it only resets the kind, so the kind's next
        // value prints.
        if (value != null) _Seen.Add(what + ": " + value);
    }

    private static void Report(string command)
    {
        Console.WriteLine("> " + command);
        foreach (string seen in _Seen) Console.WriteLine("  " + seen);
        _Seen.Clear();
        PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
        // The status line is printed only when a PlayerController exists; otherwise only the scene
        // name is printed.
        if (player != null)
        {
            Health stamina = player.GetComponent<Health>();
            StoryProgression progress = UnityEngine.Object.FindObjectOfType<StoryProgression>();
            Console.WriteLine("  [{0}] player at {1} facing {2}, {3}, stamina {4:F0}/{5:F0}, mementos opened {6}",
                Application.loadedLevelName, (Vector2)player.transform.position, player.Face,
                player.GetComponentInChildren<PlayerAnimation>().CurrentAnimation, stamina.Value, stamina.MaxValue, progress.openedMemento);
        }
        else
        {
            Console.WriteLine("  [{0}]", Application.loadedLevelName);
        }
    }
}
