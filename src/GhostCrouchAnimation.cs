/*
 * Plays crouch ghost animations driven by the GhostController found on this object or a parent.
 * Start subscribes to OnIdle and OnMoving and OnDestroy unsubscribes. Each event looks up the
 * animator index for its type in GhostCrouchAnimations and sets it on the SpineAnimator.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Animation Controller for the Crouch Ghost.
/// </summary>
public class GhostCrouchAnimation : MonoBehaviour
{
    public enum AnimationType
    {
        RUN = 0,
        IDLE = 1
    }

    [System.Serializable]
    public class Animation
    {
        public AnimationType Type;
        public int IndexInAnimator;
    }

    // Animation Index for each animation types
    public Animation[] GhostCrouchAnimations;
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
            _Controller.OnIdle += new GhostController._OnIdle(PlayIdleAnimation);
            _Controller.OnMoving += new GhostController._OnMoving(PlayRunAnimation);
        }
    }

    private void DisableListener()
    {
        if (_Controller != null)
        {
            // Removing a newly built delegate works because delegates compare equal by target and
            // method.
            _Controller.OnIdle -= new GhostController._OnIdle(PlayIdleAnimation);
            _Controller.OnMoving -= new GhostController._OnMoving(PlayRunAnimation);
        }
    }

    private bool PlayAnimation(AnimationType type)
    {
        // Skips the change while the animator is not interruptable, and CurrentAnimation then
        // stays as it was.
        if (_Animator != null && _Animator.IsInterruptable == true)
        {
            // First throws when no entry has this type, so the array needs entries for RUN and
            // IDLE; if there are duplicates, the earliest one wins.
            int index =
                GhostCrouchAnimations.Where(data => data.Type == type).First().IndexInAnimator;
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

    // RUN
    private void PlayRunAnimation()
    {
        PlayAnimation(AnimationType.RUN);
    }
}
