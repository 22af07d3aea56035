/*
 * Plays stand ghost animations driven by the GhostController found on this object or a parent.
 * Start subscribes to OnIdle, OnScare1 and OnScare2, and OnDestroy unsubscribes. Each event maps
 * to an animation type whose animator index is looked up in GhostStandAnimations and set on the
 * SpineAnimator, and that type is recorded in CurrentAnimation.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Animation Controller for the Stand Ghost.
/// </summary>
public class GhostStandAnimation : MonoBehaviour
{
    public enum AnimationType
    {
        IDLE = 0,
        SCARE1 = 1,
        SCARE2 = 2,
        SCARE1END = 3,
    }

    [System.Serializable]
    public class Animation
    {
        public AnimationType Type;
        public int IndexInAnimator;
    }

    // Animation Index for each animation types
    public Animation[] GhostStandAnimations;
    public AnimationType CurrentAnimation;

    private GhostController _Controller;
    private SpineAnimator _Animator;

    private void Start()
    {
        // Get Reference
        _Animator = GetComponent<SpineAnimator>();
        // Searches this object and its parents; if no controller is found, no listeners are added.
        _Controller = GetComponentInParent<GhostController>();

        // Enable Animation Listener
        EnableListener();
    }

    private void OnDestroy()
    {
        DisableListener();
    }

    private void EnableListener()
    {
        if (_Controller != null)
        {
            // Subscribing to the scare events is what makes the controller play scare poses
            // instead of falling back to idle.
            _Controller.OnIdle += new GhostController._OnIdle(PlayIdleAnimation);
            _Controller.OnScare1 += new GhostController._OnScare1(PlayScare1Animation);
            _Controller.OnScare2 += new GhostController._OnScare2(PlayScare2Animation);
        }
    }

    private void DisableListener()
    {
        if (_Controller != null)
        {
            // Removing a newly built delegate works because delegates compare equal by target and
            // method.
            _Controller.OnIdle -= new GhostController._OnIdle(PlayIdleAnimation);
            _Controller.OnScare1 -= new GhostController._OnScare1(PlayScare1Animation);
            _Controller.OnScare2 -= new GhostController._OnScare2(PlayScare2Animation);
        }
    }

    private bool PlayAnimation(AnimationType type)
    {
        // Skips the change while the animator is not interruptable, and CurrentAnimation then
        // stays as it was.
        if (_Animator != null && _Animator.IsInterruptable == true)
        {
            // First throws when no entry has this type, so every played type needs an entry; if
            // there are duplicates, the earliest one wins.
            int index =
                GhostStandAnimations.Where(data => data.Type == type).First().IndexInAnimator;
            _Animator.Animation = index;
            CurrentAnimation = type;
            return true;
        }
        return false;
    }

    // IDLE
    private void PlayIdleAnimation()
    {
        PlayAnimation(AnimationType.IDLE);
    }

    // SCARE01
    private void PlayScare1Animation()
    {
        PlayAnimation(AnimationType.SCARE1);
    }

    // SCARE02
    private void PlayScare2Animation()
    {
        PlayAnimation(AnimationType.SCARE2);
    }
}
