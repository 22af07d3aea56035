/*
 * Reads axis and key input each frame and drives PlayerController with it. It also tracks whether
 * the player stands in an item or interaction area, and serializes dialogue so that only one line
 * shows at a time. Area, interaction and dialogue state arrive as GameEvents through EventManager;
 * the listeners are registered in Start and removed on destroy. Dialogue lines wait in a first-in,
 * first-out list until a PlayerDialogueEndEvent releases the next one.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    [SerializeField]
    private bool _OnItemArea;
    [SerializeField]
    private bool _OnInteractArea;

    private PlayerController _Controller;
    private List<string> _DialogueQueue;
    private bool _OnDialogue = false;

    private void Start()
    {
        _Controller = GetComponent<PlayerController>();
        _DialogueQueue = new List<string>();

        EnableListeners();
    }

    private void OnDestroy()
    {
        // EventManager.Instance may already be gone during shutdown, so removal is skipped then.
        if (EventManager.Instance != null)
        {
            DisableListeners();
        }
    }

    private void EnableListeners()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.AddListener<PlayerEnterInteractionAreaEvent>(OnPlayerEnterInteractionArea);
            EventManager.Instance.AddListener<PlayerExitInteractionAreaEvent>(OnPlayerExitInteractionArea);
            EventManager.Instance.AddListener<PlayerInteractionEvent>(OnPlayerInteraction);
            EventManager.Instance.AddListener<PlayerDialogueEvent>(OnPlayerDialogue);
            EventManager.Instance.AddListener<PlayerDialogueEndEvent>(OnPlayerDialogueEnd);
        }
    }

    private void DisableListeners()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<PlayerEnterInteractionAreaEvent>(OnPlayerEnterInteractionArea);
            EventManager.Instance.RemoveListener<PlayerExitInteractionAreaEvent>(OnPlayerExitInteractionArea);
            EventManager.Instance.RemoveListener<PlayerInteractionEvent>(OnPlayerInteraction);
            EventManager.Instance.RemoveListener<PlayerDialogueEvent>(OnPlayerDialogue);
            EventManager.Instance.RemoveListener<PlayerDialogueEndEvent>(OnPlayerDialogueEnd);
        }
    }

    private void OnPlayerEnterInteractionArea(PlayerEnterInteractionAreaEvent ev)
    {
        if (ev.InteractionType == PlayerController.InteractionType.TakeItem)
        {
            _OnItemArea = true;
            // The prompt goes straight to the controller, outside the dialogue queue.
            _Controller.TellDialogue("Press 'E' to interact");
        }
    }

    private void OnPlayerExitInteractionArea(PlayerExitInteractionAreaEvent ev)
    {
        if (ev.InteractionType == PlayerController.InteractionType.TakeItem)
        {
            _OnItemArea = false;
        }
    }

    private void OnPlayerInteraction(PlayerInteractionEvent ev)
    {
        // Only Scared is forwarded; other interaction types are ignored here, including the
        // Interact event this script raises itself.
        if (ev.InteractionType == PlayerController.InteractionType.Scared)
        {
            _Controller.Interact(PlayerController.InteractionType.Scared);
        }
    }

    private void OnPlayerDialogue(PlayerDialogueEvent ev)
    {
        // A line that comes while another is showing waits in the queue.
        if (_OnDialogue)
        {
            _DialogueQueue.Add(ev.Dialogue);
        }
        else
        {
            _OnDialogue = true;
            _Controller.TellDialogue(ev.Dialogue);
        }
    }

    private void OnPlayerDialogueEnd(PlayerDialogueEndEvent ev)
    {
        // Example: lines A, B and C arrive together. A shows while B and C wait. Each end event
        // shows the front line and removes it, and the end event after C clears the busy flag.
        if (_DialogueQueue.Count > 0)
        {
            _Controller.TellDialogue(_DialogueQueue[0]);
            _DialogueQueue.RemoveAt(0);
        }
        else
        {
            _OnDialogue = false;
        }
    }

    private void Update()
    {
        // Move is called every frame, even with no input, so the controller can raise its stop or
        // exhaustion events.
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        bool running = Input.GetKey(KeyCode.LeftShift);

        _Controller.Move(horizontal, vertical, running);

        // When both flags are set, the interaction area wins over the item area. Only the
        // interaction-area branch also broadcasts a PlayerInteractionEvent.
        if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Space))
        {
            if (_OnInteractArea)
            {
                _Controller.Interact(PlayerController.InteractionType.Interact);
                EventManager.Instance.TriggerEvent(new PlayerInteractionEvent(PlayerController.InteractionType.Interact));
            }
            else if (_OnItemArea)
            {
                _Controller.Interact(PlayerController.InteractionType.TakeItem);
            }
        }

    }
}
