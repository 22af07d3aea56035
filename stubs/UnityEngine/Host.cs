// Stand-in for the Unity engine's player loop. Host is the host side, not Unity API: it runs the
// frames (time, input edges, Start, trigger messages, Update, coroutines, LateUpdate, tweens, then
// destroys and scene loads), resets the world and sets serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<GameObject> PendingDestroy = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static int Frame;

        private static HashSet<(BoxCollider2D, BoxCollider2D)> _Contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _Messages = new Dictionary<(Type, string, int), MethodInfo>();
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The names of the clips that AudioSources started, oldest first.</summary>
        public static readonly List<string> Played = new List<string>();

        public static void Run(float seconds)
        {
            for (int i = 0, frames = (int)Math.Round(seconds * 60f); i < frames; i++) Step(1f / 60f);
        }

        public static void Step(float deltaTime)
        {
            Frame++;
            Time.Advance(deltaTime);
            Input.NextFrame();
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.Started && IsLive(mb))
                {
                    mb.Started = true;
                    Send(mb, "Start");
                }
            }
            // Trigger messages are checked once per rendered frame, between Start and Update.
            // Unity sends them from the fixed-rate physics step, which can run zero or several
            // times in a frame.
            Triggers2D();
            TriggerStays();
            foreach (MonoBehaviour mb in Behaviours()) if (mb.Started && IsLive(mb)) Send(mb, "Update");
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                // A coroutine whose object is inactive is only skipped, and it resumes once the
                // object is active again. Unity stops all of an object's coroutines when the
                // object is deactivated.
                if (!coroutine.Done && coroutine.Owner.gameObject.activeInHierarchy && coroutine.Ready) coroutine.Step();
            }
            foreach (MonoBehaviour mb in Behaviours()) if (mb.Started && IsLive(mb)) Send(mb, "LateUpdate");
            DG.Tweening.DOTween.Update(deltaTime);
            EndOfFrame();
        }

        /// <summary>An empty world: no objects, assets, scenes, input, time or tweens.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects) MarkDestroyed(go);
            Objects.Clear();
            PendingDestroy.Clear();
            Coroutines.Clear();
            _Contacts.Clear();
            Played.Clear();
            Frame = 0;
            Resources.Assets.Clear();
            Application.Reset();
            Input.Reset();
            Time.Now = 0;
            DG.Tweening.DOTween.Tweens.Clear();
        }

        /// <summary>The engine's serializer: sets a field, private ones too.</summary>
        public static void SetField(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Members);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        private static MonoBehaviour[] Behaviours()
        {
            return Objects.ToArray().SelectMany(go => go.Components.OfType<MonoBehaviour>()).ToArray();
        }

        private static bool IsLive(Behaviour behaviour)
        {
            return !behaviour._Destroyed && behaviour.EnabledField && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>Finds a message on the class or its base classes; the most derived wins.</summary>
        internal static MethodInfo FindMessage(Type type, string name, int parameters)
        {
            MethodInfo method;
            if (_Messages.TryGetValue((type, name, parameters), out method)) return method;
            for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }
            _Messages[(type, name, parameters)] = method;
            return method;
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = FindMessage(target.GetType(), message, args.Length);
            if (method == null) return;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
        }

        private static void SendAll(GameObject target, string message, object arg)
        {
            if (!target.activeInHierarchy) return;
            foreach (MonoBehaviour mb in target.Components.OfType<MonoBehaviour>().ToArray()) Send(mb, message, arg);
        }

        internal static void StopCoroutines(Func<Coroutine, bool> match)
        {
            foreach (Coroutine coroutine in Coroutines.Where(match).ToArray())
            {
                coroutine.Done = true;
                Coroutines.Remove(coroutine);
            }
        }

        private static T[] Live<T>() where T : Behaviour
        {
            return Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.Components.OfType<T>()).Where(c => c.EnabledField).ToArray();
        }

        /// <summary>Enter and exit messages for overlapping 2D boxes, one of them with a Rigidbody2D.</summary>
        private static void Triggers2D()
        {
            BoxCollider2D[] colliders = Live<BoxCollider2D>();
            HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    // No collider is checked for being a trigger, so any overlapping pair with a
                    // Rigidbody2D gets trigger messages. In Unity, a pair where neither collider
                    // is a trigger gets collision messages instead.
                    if (a.GetComponentInParent<Rigidbody2D>() == null && b.GetComponentInParent<Rigidbody2D>() == null) continue;
                    contacts.Add((a, b));
                    if (_Contacts.Contains((a, b))) continue;
                    SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in _Contacts)
            {
                if (contacts.Contains((a, b))) continue;
                SendAll(a.gameObject, "OnTriggerExit2D", b);
                SendAll(b.gameObject, "OnTriggerExit2D", a);
            }
            _Contacts = contacts;
        }

        /// <summary>OnTriggerStay to a sphere's object while another collider's position lies inside it.</summary>
        private static void TriggerStays()
        {
            Collider[] colliders = Live<Collider>();
            foreach (SphereCollider sphere in colliders.OfType<SphereCollider>())
            {
                foreach (Collider other in colliders)
                {
                    // Only the sphere's volume and the other collider's transform position are
                    // compared, with no Rigidbody needed and no enter or exit messages. Unity
                    // compares the volumes of both colliders, needs a Rigidbody and also sends
                    // OnTriggerEnter and OnTriggerExit.
                    if (other.gameObject != sphere.gameObject && sphere.Holds(other.transform.position)) SendAll(sphere.gameObject, "OnTriggerStay", other);
                }
            }
        }

        private static void EndOfFrame()
        {
            while (PendingDestroy.Count > 0)
            {
                GameObject[] doomed = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (GameObject go in doomed) DestroyNow(go);
            }
            string scene = Application.PendingScene;
            if (scene == null) return;
            Application.PendingScene = null;
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.transform.parent == null && !go.KeepOnLoad) DestroyNow(go);
            }
            Application.loadedLevelName = scene;
            Action build;
            if (Application.Scenes.TryGetValue(scene, out build)) build();
            else Report(new ArgumentException("Scene '" + scene + "' couldn't be loaded"));
            Application.PendingOperation.isDone = true;
        }

        private static void DestroyNow(GameObject root)
        {
            if (root._Destroyed) return;
            GameObject[] all = root.Hierarchy().ToArray();
            foreach (GameObject go in all)
            {
                foreach (MonoBehaviour mb in go.Components.OfType<MonoBehaviour>().Where(mb => mb.Awoken).ToArray())
                {
                    if (mb.EnabledField && go.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
            }
            foreach (GameObject go in all)
            {
                MarkDestroyed(go);
                Objects.Remove(go);
            }
            StopCoroutines(c => c.Owner._Destroyed);
            if (root.transform.parent != null) root.transform.parent.Children.Remove(root.transform);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go._Destroyed = true;
            foreach (Component component in go.Components) component._Destroyed = true;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal string MethodName;
        internal bool Done;
        private int _Frame;
        private double _WakeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
        }

        /// <summary>Any yielded value waits a frame; WaitForSeconds also waits game time.</summary>
        internal bool Ready { get { return Host.Frame > _Frame && Time.Now >= _WakeTime - 1e-6; } }

        internal void Step()
        {
            bool more;
            try
            {
                more = Routine.MoveNext();
            }
            catch (Exception e)
            {
                Host.Report(e);
                more = false;
            }
            if (Done) return;
            if (!more)
            {
                Host.StopCoroutines(c => c == this);
                return;
            }
            // Only WaitForSeconds is told apart. Any other yielded value, including a nested
            // coroutine or WaitForEndOfFrame, waits a single frame, whereas Unity would wait for
            // that coroutine to finish or resume at the end of the same frame.
            WaitForSeconds wait = Routine.Current as WaitForSeconds;
            _Frame = Host.Frame;
            _WakeTime = Time.Now + (wait != null ? wait.Seconds : 0f);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
