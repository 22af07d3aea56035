/*
 * Plays a footstep sound for each PlayerSteppingEvent, alternating between footstep_1 and
 * footstep_2.
 */
using UnityEngine;

public class SoundEventListener : MonoBehaviour
{
    private int StepSounds = 1;

	// Use this for initialization
	void Start () {

        EnableListeners();
	
	}

    /// <summary>
    /// Unregisters so the handler is not called on a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        DisableListeners();
    }

    void EnableListeners()
    {
        if(EventManager.Instance != null)
        {
            EventManager.Instance.AddListener<PlayerSteppingEvent>(OnPlayerStepping);
        }
    }

    void DisableListeners()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<PlayerSteppingEvent>(OnPlayerStepping);
        }
    }

    void OnPlayerStepping(PlayerSteppingEvent ev)
    {
        SoundManager.PlaySoundEffect("footstep_" + StepSounds);

        StepSounds++;

        // Wrapping at 3 gives the sequence 1, 2, 1, 2 across steps.
        if (StepSounds == 3)
            StepSounds = 1;
    }
}
