// Stand-in for Spine's runtime: animation tracks with queued entries, start and timed events, and
// SkeletonAnimation advancing them each frame. The animations' names, durations and event times
// come from AnimationData that the host gives, the placeholder for the skeleton art.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public delegate void StartEndDelegate(AnimationState state, int trackIndex);
    public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

    public class EventData
    {
        public string Name;
    }

    public class Event
    {
        public EventData Data;
    }

    public class Skeleton { }

    public class AnimationData
    {
        public readonly string Name;
        public readonly float Duration;
        public readonly (float Time, string Name)[] Events;

        public AnimationData(string name, float duration, params (float, string)[] events)
        {
            Name = name;
            Duration = duration;
            Events = events;
        }
    }

    public class TrackEntry
    {
        public float timeScale = 1f;
        internal AnimationData Animation;
        internal bool Loop;
        internal float Delay;
        public float Time;

        /// <summary>When the next entry starts: after Delay, or at the end of this loop or of the animation.</summary>
        internal float EndFor(TrackEntry next)
        {
            // With no positive delay the entry ends at the animation's end, or for a looping one
            // at the end of its current loop (at least one loop). A negative delay is ignored
            // here, while in Spine it starts the next entry that many seconds before that end.
            if (next.Delay > 0f) return next.Delay;
            return Loop ? Math.Max(1f, (float)Math.Ceiling(Time / Animation.Duration)) * Animation.Duration : Animation.Duration;
        }
    }

    public class AnimationState
    {
        public event StartEndDelegate Start;
        public event EventDelegate Event;

        private readonly Func<string, AnimationData> _Find;
        private readonly Dictionary<int, List<TrackEntry>> _Tracks = new Dictionary<int, List<TrackEntry>>();

        /// <summary>
        /// Animations are looked up by name through the host's function, not through
        /// AnimationStateData as in Spine. As in Spine, a name that is not found throws when it is
        /// set or added.
        /// </summary>
        public AnimationState(Func<string, AnimationData> find)
        {
            _Find = find;
        }

        private TrackEntry NewEntry(string name, bool loop)
        {
            AnimationData animation = _Find(name);
            if (animation == null) throw new ArgumentException("No animation named " + name);
            return new TrackEntry { Animation = animation, Loop = loop };
        }

        /// <summary>Clears the track's queue; the entry becomes current and Start fires at once.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = NewEntry(animationName, loop);
            _Tracks[trackIndex] = new List<TrackEntry> { entry };
            if (Start != null) Start(this, trackIndex);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            List<TrackEntry> track;
            if (!_Tracks.TryGetValue(trackIndex, out track)) return SetAnimation(trackIndex, animationName, loop);
            TrackEntry entry = NewEntry(animationName, loop);
            entry.Delay = delay;
            track.Add(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            List<TrackEntry> track;
            return _Tracks.TryGetValue(trackIndex, out track) ? track[0] : null;
        }

        internal void Update(float delta)
        {
            foreach (int index in _Tracks.Keys.ToArray())
            {
                List<TrackEntry> track = _Tracks[index];
                TrackEntry current = track[0];
                float from = current.Time, to = from + delta * current.timeScale;
                float end = track.Count > 1 ? current.EndFor(track[1]) : float.MaxValue;
                current.Time = to;
                FireEvents(index, current, from, Math.Min(to, end));
                if (track.Count < 2 || to < end || _Tracks[index] != track) continue;
                track.RemoveAt(0);
                if (Start != null) Start(this, index);
            }
        }

        /// <summary>Each timed event passed in (from, to], on every loop for a looping entry.</summary>
        private void FireEvents(int trackIndex, TrackEntry entry, float from, float to)
        {
            float duration = entry.Animation.Duration;
            if (!entry.Loop) to = Math.Min(to, duration);
            for (int loop = (int)(from / duration); loop * duration <= to; loop++)
            {
                foreach ((float time, string name) in entry.Animation.Events)
                {
                    float at = loop * duration + time;
                    if (at > from && at <= to && Event != null) Event(this, trackIndex, new Event { Data = new EventData { Name = name } });
                }
                if (!entry.Loop) break;
            }
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public AnimationData[] Animations = new AnimationData[0];
        public AnimationState state;
        public Skeleton skeleton;
        public float timeScale = 1f;

        /// <summary>The name of track 0's current animation.</summary>
        public string AnimationName
        {
            // Read-only here. In spine-unity, setting AnimationName also starts that animation on
            // track 0.
            get
            {
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
        }

        private void Awake()
        {
            state = new AnimationState(name => Animations.FirstOrDefault(a => a.Name == name));
            skeleton = new Skeleton();
        }

        private void Update()
        {
            state.Update(UnityEngine.Time.deltaTime * timeScale);
        }
    }
}
