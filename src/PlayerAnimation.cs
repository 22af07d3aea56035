/*
 * Drives the player's Spine animations from PlayerController events. Each AnimationType maps to an
 * animator index through PlayerAnimations. PlayAnimation switches only while the current animation
 * is interruptible and reports whether it did. Moving subscribes a step handler once and idle
 * removes it, turning Spine "step" events into PlayerSteppingEvent. Exhausted, take-item and
 * scared animations hook the Start callback, so that when an idle animation next starts, movement
 * is unblocked and those hooks are removed.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class PlayerAnimation : MonoBehaviour {

	[System.Serializable]
	public class Animation {
		public AnimationType Type;
		public int IndexInAnimator;
	}

	public enum AnimationType {
		IDLE,
		WALK,
		RUN,
		EXHAUSTED,
		TAKE_ITEM,
		SCARED
	}


	public Animation[] PlayerAnimations;
	public AnimationType CurrentAnimation;

	private PlayerController _Controller;
	private SpineAnimator _Animator;
	private bool _IsMoving = false;
	private readonly string SPINE_IDLE = "idle";
	private readonly string SPINE_EVENT_STEP = "step";
	private readonly string SPINE_EVENT_INTERACT = "interact";

	// Use this for initialization
	void Start () {
		_Animator = GetComponent<SpineAnimator>();
		_Controller = GetComponentInParent<PlayerController>();
		EnableListener();
	}


	void OnDestroy() {
		DisableListener();
	}

	private void EnableListener() {
		if (_Controller != null) {
			_Controller.OnMoving += PlayMovingAnimation;
			_Controller.OnStopMoving += PlayIdleAnimation;
			_Controller.OnExhausted += PlayExhaustedAnimation;
			_Controller.OnInteracting += PlayInteractionAnimation;
		}
	}

	private void DisableListener() {
		if (_Controller != null) {
			_Controller.OnMoving -= PlayMovingAnimation;
			_Controller.OnStopMoving -= PlayIdleAnimation;
			_Controller.OnExhausted -= PlayExhaustedAnimation;
			_Controller.OnInteracting -= PlayInteractionAnimation;
		}
	}

	private bool PlayAnimation(AnimationType type) {
		if (_Animator != null && _Animator.IsInterruptable) {
			// Every AnimationType that gets played needs an entry in PlayerAnimations, because
			// First throws InvalidOperationException when none matches. If there are duplicates,
			// the first entry listed wins.
			int ind = PlayerAnimations.Where(data => data.Type == type).First().IndexInAnimator;
			_Animator.Animation = ind;

			// Don't allow user to move while the exhausted animation plays
			_Controller.BlockMoving = (!_Animator.IsInterruptable);

			CurrentAnimation = type;
			return true;
		}
		return false;
	}

	private void PlayMovingAnimation(float h, float v, bool running) {
		// Without this flag, each OnMoving call would add another CheckStepEvent subscription and
		// fire duplicate stepping events.
		if (!_IsMoving) {
			_Animator.State.Event += CheckStepEvent;
			_IsMoving = true;
		}
		if (running) {
			PlayAnimation(AnimationType.RUN);	
		}
		else {
			PlayAnimation(AnimationType.WALK);
		}
	}

	private void PlayIdleAnimation() {

		if (_IsMoving) {
			_Animator.State.Event -= CheckStepEvent;
		}

		PlayAnimation(AnimationType.IDLE);
		_IsMoving = false;
	}

	private void PlayExhaustedAnimation() {
		if (PlayAnimation(AnimationType.EXHAUSTED)) {
			_Animator.State.Start += CheckIdleAnimation;
		}
	}

	private void PlayInteractionAnimation(PlayerController.InteractionType type) {

		// PlayAnimation runs only for TakeItem, and the hooks are added only if the animation
		// actually switched.
		if (type == PlayerController.InteractionType.TakeItem && PlayAnimation (AnimationType.TAKE_ITEM)) {
			_Animator.State.Start += CheckIdleAnimation;
			_Animator.State.Event += CheckInteractEvent;
		}
		else if (type == PlayerController.InteractionType.Scared) {

			// Cancels any pending delayed scare, so repeated Scared interactions restart the 0.25
			// second delay instead of queueing several.
			StopAllCoroutines ();
			StartCoroutine (PlayDelayedScaredAnimation (0.25f));

		}


	}

	private IEnumerator PlayDelayedScaredAnimation(float delay){
		yield return new WaitForSeconds (delay);
		if (PlayAnimation (AnimationType.SCARED)) {
			_Animator.State.Start += CheckIdleAnimation;
		}
	}

	// Restore player back to IDLE if we already done the interaction
	private void CheckIdleAnimation(Spine.AnimationState state, int trackIndex) {
		// Any Spine animation name containing "idle" counts. Removing CheckInteractEvent when it
		// was never added does nothing in C#, so the exhausted and scared paths share this
		// cleanup.
		bool isIdle = _Animator.AnimationName.Contains(SPINE_IDLE);

		if (isIdle) {
			if (_Controller.BlockMoving)
				_Controller.BlockMoving = false;	// player can move now

			_Animator.State.Start -= CheckIdleAnimation;
			_Animator.State.Event -= CheckInteractEvent;
		}
	}

	private void CheckStepEvent(Spine.AnimationState state, int trackIndex, Spine.Event e) {
		if (e.Data.Name == SPINE_EVENT_STEP) {
			EventManager.Instance.TriggerEvent(new PlayerSteppingEvent());	// broadcast the event that player is walking
		}
	}

	private void CheckInteractEvent(Spine.AnimationState state, int trackIndex, Spine.Event e) {
		if (e.Data.Name == SPINE_EVENT_INTERACT) {
			EventManager.Instance.TriggerEvent (new InteractObjectEvent ());
		}
	}


	/// <summary>
	/// Public way to force the idle path, with the same effect as OnStopMoving.
	/// </summary>
	public void PaksaIdle(){
		PlayIdleAnimation ();
	}


}
