/*
 * Drives a Spine SkeletonAnimation on track 0 from an inspector list of named animations, each
 * with a loop flag, a time scale and an interrupt flag. Setting Animation starts a clip by index.
 * When Spine reports that the clip has started, a handler records its index, applies its time
 * scale and queues any default follow-up clip listed in the transitions.
 */
using UnityEngine;
using Spine;

public class SpineAnimator : MonoBehaviour
{
    [System.Serializable]
    public class SpineAnimation
    {
        public string Name;
        public bool Loop;
        public float Timescale = 1f;
        public bool Interruptable = true;
    }

    [System.Serializable]
    public class SpineTransition
    {
        public int From;
        public int To;
    }

    [SerializeField]
    private SpineAnimation[] _Animations;
    [SerializeField]
    private SpineTransition[] _DefaultTransitions;
    [SerializeField]
    private int _Animation;

    private SkeletonAnimation _Animator;

    public int Animation
    {
        get
        {
            return _Animation;
        }
        set
        {
            // Only a different index is played. _Animation itself is updated later by
            // OnAnimationStart, so the getter returns the old index until Spine reports the start.
            if(_Animation != value)
            {
                PlayAnimation(value);
            }
        }
    }

    public string AnimationName
    {
        get
        {
            return _Animations[_Animation].Name;
        }
    }

    public float AnimationTime
    {
        get
        {
            // Returns the time of whatever entry is currently playing on track 0.
            return _Animator.state.GetCurrent(0).Time;
        }
    }

    public bool IsInterruptable
    {
        get
        {
            return _Animations[_Animation].Interruptable;
        }
    }

    public AnimationState State
    {
        get
        {
            return _Animator.state;
        }
    }

    public Skeleton Skeleton
    {
        get
        {
            return _Animator.skeleton;
        }
    }
	
	private void Start()
    {
        _Animator = GetComponent<SkeletonAnimation>();
        // The start handler is what keeps _Animation and the time scale in step with Spine, so it
        // is attached before the first clip plays.
        _Animator.state.Start += OnAnimationStart;
        PlayAnimation(_Animation);
    }

    private void OnDestroy()
    {
        if(_Animator != null)
        {
            _Animator.state.Start -= OnAnimationStart;
        }
    }

    private void PlayAnimation(int anim)
    {
        _Animator.state.SetAnimation(0, _Animations[anim].Name, _Animations[anim].Loop);
    }

    /// <summary>
    /// Returns the first matching index, or -1 when no entry has that name.
    /// </summary>
    public int GetAnimationIndexFromName(string name)
    {
        for(int i = 0; i < _Animations.Length; i++)
        {
            if(_Animations[i].Name == name)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The first transition whose From matches wins; -1 means there is no follow-up.
    /// </summary>
    private int GetTransitionFromIndex(int index)
    {
        foreach(SpineTransition trans in _DefaultTransitions)
        {
            if(trans.From == index)
            {
                return trans.To;
            }
        }
        return -1;
    }

    private void OnAnimationStart(AnimationState state, int trackIndex)
    {
        int index = GetAnimationIndexFromName(_Animator.AnimationName);
        _Animation = index;
        _Animator.timeScale = _Animations[_Animation].Timescale;

        // Example: with a transition From 2 To 0, the start of clip 2 queues clip 0 behind it on
        // track 0. When clip 0 starts, its own transition is looked up the same way.
        int nextIndex = GetTransitionFromIndex(index);

        if(nextIndex != -1)
        {
            _Animator.state.AddAnimation(0, _Animations[nextIndex].Name, _Animations[nextIndex].Loop, 0f);
        }
    }
}
