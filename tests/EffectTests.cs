/*
 * Drives the effect scripts through timed host runs and checks what they leave behind: jumpscare
 * prefabs cloned from Resources show two images in turn, shake the camera and then remove
 * themselves; the camera follow keeps within its bounds; a candle light pulses; a child keeps its
 * rotation; and the event hub dispatches to listeners. Each test builds its objects by hand and
 * reads positions, enabled flags and fake-null checks after each run.
 */
using UnityEngine;
using Xunit;

public class EffectTests : GameTest
{
    /// <summary>
    /// The test camera carries a CameraShake, so the jumpscare test can see the shake move it off
    /// its starting point.
    /// </summary>
    private static Transform Camera(Vector3 at)
    {
        GameObject camera = new GameObject("Camera");
        camera.transform.position = at;
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();
        return camera.transform;
    }

    [Fact]
    public void JumpscaresShowTheirImagesInTurnShakeTheCameraAndRemoveThemselves()
    {
        Transform camera = Camera(new Vector3(1f, 2f, -10f));
        Scenes.AddAssets();
        // Timeline after the clone: at 0.1s the first image is shown and the camera is off its
        // start; by 0.6s the camera is back and the second image shows; by 1.1s the object is
        // gone.
        JumpScareController1 two = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Jumpscare1")).GetComponent<JumpScareController1>();
        Host.Run(0.1f);
        Assert.True(two.jumpScare1.enabled);
        Assert.False(two.jumpScare2.enabled);
        // The cast to Vector2 compares only x and y, so the camera's z of -10 plays no part.
        Assert.NotEqual(new Vector2(1f, 2f), (Vector2)camera.position);
        Host.Run(0.5f);
        Near(new Vector3(1f, 2f, -10f), camera.position);
        Assert.False(two.jumpScare1.enabled);
        Assert.True(two.jumpScare2.enabled);
        Host.Run(0.5f);
        // The reference is still held, but the overloaded == counts a destroyed object as null.
        Assert.True(two == null);

        JumpScareController2 one = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Jumpscare2")).GetComponent<JumpScareController2>();
        // After 0.55s the sprite is hidden but the object still exists; it is destroyed within the
        // next 0.5s.
        Host.Run(0.55f);
        Assert.False(one.GetComponent<SpriteRenderer>().enabled);
        Assert.True(one != null);
        Host.Run(0.5f);
        Assert.True(one == null);
    }

    [Fact]
    public void CameraFollowKeepsItsTargetCentredWithinItsBoundsUntilTrackingStops()
    {
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(0f, -3f, -1f);
        Transform camera = Camera(new Vector3(0f, 0f, -10f));
        CameraFollow follow = camera.gameObject.AddComponent<CameraFollow>();
        follow.Target = target;
        follow.StopAtBoundary = true;
        follow.TopLeftBound = new Vector2(-5f, 2f);
        follow.BottomRightBound = new Vector2(5f, -2f);
        // One step lets the new components wake and start before the target moves.
        Host.Step(1f / 60f);

        target.position = new Vector3(-9f, -2f, -1f);
        Host.Run(0.1f);
        // After 0.1s the camera is only part of the way from 0 toward -5, so it is expected to
        // ease toward its target rather than jump.
        Assert.InRange(camera.position.x, -4.5f, -0.5f);
        Host.Run(1f);
        // The camera's x stops at the left bound of -5 even though the target sits at -9.
        Near(new Vector3(-5f, 1f, -10f), camera.position);
        target.position = new Vector3(9f, -6f, -1f);
        follow.ForceTracking();
        // No step runs between ForceTracking and this check, so the move must happen at once: the
        // target at (9,-6) gives the right bound of 5 and the bottom bound of -2.
        Near(new Vector3(5f, -2f, -10f), camera.position);
        follow.SetTracking(false);
        target.position = Vector3.zero;
        Host.Run(1f);
        // Once tracking is off, a full second with the target at the origin leaves the camera
        // where it was.
        Near(new Vector3(5f, -2f, -10f), camera.position);
    }

    [Fact]
    public void CandleLightSwellsToItsMaximumAndFallsBackOverAndOver()
    {
        Light light = new GameObject("Candle").AddComponent<Light>();
        light.gameObject.AddComponent<Candle>();
        Host.Step(1f / 60f);
        // The range is checked to one decimal: 3 at start, 4 at 0.5s, 5 at 1s, 3 again at 2s and 5
        // at 3s. That is a 3-to-5 swing of two units per second in each direction.
        Assert.Equal(3f, light.range, 1);
        Host.Run(0.5f);
        Assert.Equal(4f, light.range, 1);
        Host.Run(0.5f);
        Assert.Equal(5f, light.range, 1);
        Host.Run(1f);
        Assert.Equal(3f, light.range, 1);
        Host.Run(1f);
        Assert.Equal(5f, light.range, 1);
    }

    [Fact]
    public void FixRotationKeepsTheStartingRotationWhateverItsParentDoes()
    {
        Transform parent = new GameObject("Parent").transform;
        Transform child = new GameObject("Child").transform;
        child.SetParent(parent);
        child.gameObject.AddComponent<FixRotation>();
        // The parent turns 180° after the child is attached; after one frame the child still faces
        // +z while the parent faces -z.
        parent.rotation = Quaternion.Euler(0f, 180f, 0f);
        Host.Step(1f / 60f);
        Assert.Equal(1f, child.forward.z, 4);
        Assert.Equal(-1f, parent.forward.z, 4);
    }

    [Fact]
    public void EventManagerKeepsAHandlerOnceAndSkipsOnesRemovedDuringAnEvent()
    {
        EventManager events = new GameObject("Events").AddComponent<EventManager>();
        int first = 0, second = 0;
        EventManager.EventDelegate<GlitchEvent> secondHandler = e => second++;
        EventManager.EventDelegate<GlitchEvent> firstHandler = e =>
        {
            first++;
            events.RemoveListener(secondHandler);
        };
        // The same handler is added twice but must run only once per event.
        events.AddListener(firstHandler);
        events.AddListener(firstHandler);
        events.AddListener(secondHandler);
        // The first handler removes the second while the event is being dispatched, and the second
        // is expected not to run for that same event.
        events.TriggerEvent(new GlitchEvent(true));
        Assert.Equal(1, first);
        Assert.Equal(0, second);
        // An event type with no listeners is expected to pass without error.
        events.TriggerEvent(new HSVEvent(true));
        events.RemoveAll();
        events.TriggerEvent(new GlitchEvent(true));
        Assert.Equal(1, first);
        Assert.Same(events, EventManager.Instance);
    }
}
