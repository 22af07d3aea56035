/*
 * Gives every game test a fresh world and shared helpers: the constructor resets the host and
 * seeds Random before each test. The builders either load the full game or place a lone player
 * with the event hub and sound. The input helpers set axes or keys for a span of host time and
 * then clear them. The finders read the player, its x and the popup text from whatever objects are
 * live at the moment.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with a seeded Random.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        Random.InitState(3);
    }

    /// <summary>
    /// The example's game, sent straight to WorldScene.
    /// </summary>
    protected static void World()
    {
        Scenes.Start();
        SceneManager.SwitchScene("WorldScene");
        Host.Run(0.1f);
    }

    /// <summary>
    /// The example's player with the event hub and sound, and nothing else.
    /// </summary>
    protected static GameObject Alone()
    {
        Scenes.AddAssets();
        GameObject hub = new GameObject("Hub");
        hub.AddComponent<EventManager>();
        hub.AddComponent<SoundManager>();
        GameObject player = Scenes.BuildPlayer(new Vector3(0f, -3f, -1f));
        Host.Run(0.05f);
        return player;
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    protected static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }

    protected static float X { get { return Player.transform.position.x; } }

    protected static string Said { get { return Find<PopUpText>().GetComponent<TextMesh>().text; } }

    /// <summary>
    /// The axis and shift key are cleared afterwards, so later runs see no leftover input.
    /// </summary>
    protected static void Hold(string axis, float value, float seconds, bool run = false)
    {
        Input.SetAxis(axis, value);
        Input.SetKey(KeyCode.LeftShift, run);
        Host.Run(seconds);
        Input.SetAxis(axis, 0f);
        Input.SetKey(KeyCode.LeftShift, false);
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        // Positions within 0.01 units count as equal.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " is not " + actual);
    }

    /// <summary>
    /// The key is held for exactly one 1/60s step and then released.
    /// </summary>
    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Host.Step(1f / 60f);
        Input.SetKey(key, false);
    }

    protected static void MoveTo(float x)
    {
        // Keeps y at -3 and z at -1, the plane the tests place their objects on, and steps once so
        // the move is seen.
        Player.transform.position = new Vector3(x, -3f, -1f);
        Host.Step(1f / 60f);
    }

    /// <summary>
    /// Needs EventManager.Instance to exist, so call it only after a builder has created the hub.
    /// </summary>
    protected static List<T> Record<T>() where T : GameEvent
    {
        List<T> raised = new List<T>();
        EventManager.Instance.AddListener<T>(raised.Add);
        return raised;
    }

    /// <summary>
    /// The collider is added first, so it already exists when AddComponent&lt;T&gt; runs the
    /// trigger's Awake and OnEnable.
    /// </summary>
    protected static T Trigger<T>(string name, float x) where T : WorldTrigger
    {
        GameObject trigger = new GameObject(name);
        trigger.transform.position = new Vector3(x, -3f, -1f);
        trigger.AddComponent<BoxCollider2D>();
        return trigger.AddComponent<T>();
    }
}
