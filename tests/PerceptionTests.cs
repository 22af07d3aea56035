/*
 * Tests a ghost's working memory and its sensors. Each test builds a ghost whose child sensors all
 * look for the "Player" tag, places tagged targets, and advances simulated time. It then checks
 * the aggro meter, the order of the aggro list, and each broadcast of a new front-runner.
 * `_Broadcasts` collects the first name of every broadcast list and is shared by both tests, so
 * the cone test clears it before each case.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PerceptionTests : GameTest
{
    private readonly List<string> _Broadcasts = new List<string>();

    private WorkingMemory Memory(params System.Type[] sensors)
    {
        GameObject ghost = new GameObject("Ghost");
        // The ghost stays inactive until every sensor and the memory are attached, so none of its
        // components starts before all the others exist.
        ghost.SetActive(false);
        foreach (System.Type type in sensors)
        {
            GameObject child = new GameObject(type.Name);
            child.transform.SetParent(ghost.transform);
            if (type == typeof(SensorEye))
            {
                child.AddComponent<SphereCollider>().radius = 5f;
            }
            // The sensor type is only known at run time, so the generic `AddComponent` is built
            // and invoked through reflection.
            Sensor sensor = (Sensor)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(child, null);
            sensor.TargetTag = "Player";
            // Pain sensors get importance 1 and every other sensor gets 2, which the expected
            // meter values below depend on.
            sensor.Importance = type == typeof(SensorPain) ? 1f : 2f;
        }
        WorkingMemory memory = ghost.AddComponent<WorkingMemory>();
        ghost.SetActive(true);
        // Only the top-ranked entry of each broadcast list is recorded.
        memory.OnAggroChanged += list => _Broadcasts.Add(list[0].name);
        Host.Step(1f / 60f);
        return memory;
    }

    private static GameObject Target(string name, Vector3 at)
    {
        GameObject target = new GameObject(name);
        target.tag = "Player";
        target.transform.position = at;
        target.AddComponent<Collider>();
        return target;
    }

    [Fact]
    public void WorkingMemoryRanksWhatItsSensorsReportHighestFirst()
    {
        WorkingMemory memory = Memory(typeof(SensorEye), typeof(SensorPain), typeof(SensorPrecognition), typeof(SensorStatus));
        GameObject seen = Target("Seen", new Vector3(0f, 0f, 2.5f));
        Host.Run(0.6f);
        Assert.Equal(new[] { "Seen" }, _Broadcasts);
        // After 0.6 s the eye's target has a meter of 1.5 (2 × 0.75), and the next 0.6 s adds the
        // eye's full importance of 2.
        Assert.Equal(2f * 0.75f, memory.AggroMeter[0], 2);
        Host.Run(0.6f);
        Assert.Equal(2f * 0.75f + 2f, memory.AggroMeter[0], 2);

        // At z = -20 this target is far outside the eye's radius of 5, so only pain can report it.
        GameObject hurt = Target("Hurt", new Vector3(0f, 0f, -20f));
        SensorPain pain = memory.GetComponentInChildren<SensorPain>();
        pain.Initialize(10f);
        // A hit of 2 adds a second entry without overtaking "Seen", so no new broadcast is made.
        pain.ReceiveDamage(hurt, 2f);
        Assert.Equal(2, memory.AggroObjects.Length);
        Assert.Equal("Seen", memory.AggroObjects[0].name);
        Assert.Single(_Broadcasts);
        pain.ReceiveDamage(hurt, 50f);
        Assert.Equal("Hurt", memory.AggroObjects[0].name);
        Assert.Equal(new[] { "Seen", "Hurt" }, _Broadcasts);
        // Hurting the object already in second place does not change the leader, so the broadcast
        // count stays at 2.
        pain.ReceiveDamage(seen, 1f);
        Assert.Equal(2, _Broadcasts.Count);
        memory.Initialize();
        Assert.False(memory.HaveAggro);
    }

    [Fact]
    public void TheEyeSeesATargetInsideItsConeAndRangeButNotBehindCover()
    {
        // The cases are: 40° at range 3 is seen, 50° is outside the cone, range 6 is beyond the
        // radius of 5, and a wall in the way hides the target.
        foreach ((float degrees, float distance, bool cover, bool seen) in new[] { (40f, 3f, false, true), (50f, 3f, false, false), (0f, 6f, false, false), (0f, 3f, true, false) })
        {
            Host.Reset();
            _Broadcasts.Clear();
            WorkingMemory memory = Memory(typeof(SensorEye));
            memory.GetComponentInChildren<SensorEye>().IgnoreLayer = 1 << 8;
            double radians = degrees * System.Math.PI / 180.0;
            // The angle is measured from +z, so 0° puts the target straight ahead at (0, 0,
            // distance).
            Target("Player", new Vector3(distance * (float)System.Math.Sin(radians), 0f, distance * (float)System.Math.Cos(radians)));
            if (cover)
            {
                GameObject wall = new GameObject("Cover");
                wall.layer = 8;
                // The wall sits at z = 1.5, halfway along the line to a target 3 units straight
                // ahead.
                wall.transform.position = new Vector3(0f, 0f, 1.5f);
                wall.AddComponent<SphereCollider>();
            }
            Host.Run(1f);
            Assert.Equal(seen, memory.HaveAggro);
        }
    }
}
