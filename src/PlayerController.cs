/*
 * Moves a 2D character from per-frame input, turns it toward its horizontal direction, drains and
 * restores stamina through a Health component, and reports moving, stopping, exhaustion and
 * interaction through C# events. An input component calls Move every frame. The four block
 * counters and BlockMoving are set from outside through their properties, and they veto motion
 * before any speed is applied. Start must run before Move, because Move reads the cached
 * Rigidbody2D, Transform and Health.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour
{
    public delegate void _OnMoving(float horizontal, float vertical, bool running);
    public delegate void _OnStopMoving();
    public delegate void _OnExhausted();
    public delegate void _OnInteracting(InteractionType type);

    public enum InteractionType { Interact, TakeItem, Scared }
    public enum FaceDirection { Left, Right }

    public event _OnMoving OnMoving;
    public event _OnStopMoving OnStopMoving;
    public event _OnExhausted OnExhausted;
    public event _OnInteracting OnInteracting;

    public Vector2 WalkSpeed = new Vector2(2.5f, 2.5f);
    public Vector2 RunSpeed = new Vector2(5.0f, 5.0f);
    public float StaminaDecreaseRate = 20f;

    private FaceDirection _Face;
    private bool _BlockMoving;
    /// <summary>
    /// Any positive value blocks motion in that direction, and ResetCollision sets it back to zero.
    /// </summary>
    private int _BlockUp;
    private int _BlockDown;
    private int _BlockLeft;
    private int _BlockRight;

    private Rigidbody2D _Rigidbody;
    private Transform _Transform;
    private Health _Stamina;
    private PopUpText _DialogueText;

    public FaceDirection Face
    {
        get { return _Face; }
    }

    public bool BlockMoving
    {
        set { this._BlockMoving = value; }
        get { return this._BlockMoving; }
    }

    public int BlockUp
    {
        set { this._BlockUp = value; }
        get { return this._BlockUp; }
    }

    public int BlockDown
    {
        set { this._BlockDown = value; }
        get { return this._BlockDown; }
    }

    public int BlockLeft
    {
        set { this._BlockLeft = value; }
        get { return this._BlockLeft; }
    }

    public int BlockRight
    {
        set { this._BlockRight = value; }
        get { return this._BlockRight; }
    }

	private void Start()
    {
        _Rigidbody = GetComponent<Rigidbody2D>();
        // Interpolation smooths the drawn position between physics steps.
        _Rigidbody.interpolation = RigidbodyInterpolation2D.Interpolate;

        _Transform = transform;
        _Stamina = GetComponent<Health>();

        _DialogueText = GetComponentInChildren<PopUpText>();

        // The starting face matches the unrotated transform, which FlipFace treats as facing
        // right.
        _Face = FaceDirection.Right;
    }

    public void Move(float horizontal, float vertical, bool running)
    {
        if (_BlockMoving)
        {
            return;
        }

        // Motion needs positive stamina and nonzero input; otherwise the else branch chooses
        // between exhaustion and stopping.
        if (_Stamina.Value > 0 && (horizontal != 0 || vertical != 0))
        {
            // Facing is chosen from the raw input before blocking, so the character still turns
            // toward a blocked side.
            if (horizontal != 0f)
            {
                if (horizontal > 0)
                {
                    FlipFace(FaceDirection.Right);
                }
                else
                {
                    FlipFace(FaceDirection.Left);
                }
            }

            // The new position starts from the physics body's position rather than the
            // transform's.
            Vector3 position = _Rigidbody.position;

            if (vertical < 0f && _BlockDown > 0)
            {
                vertical = 0f;
            }
            else if (vertical > 0f && _BlockUp > 0)
            {
                vertical = 0f;
            }

            if (horizontal < 0f && _BlockLeft > 0)
            {
                horizontal = 0f;
            }
            else if (horizontal > 0f && _BlockRight > 0)
            {
                horizontal = 0f;
            }

            float deltaTime = Time.deltaTime;

            Vector3 walkSpeed = WalkSpeed;
            bool run = false;

            if (running && _Stamina != null)
            {
                _Stamina.Decrease(StaminaDecreaseRate * deltaTime);
                walkSpeed = RunSpeed;
                run = true;
            }

            // Example: walking right at full axis with a 0.02 s frame adds 1 × 2.5 × 0.02 = 0.05
            // units to x. Running uses 5 instead, giving 0.1, and drains 20 × 0.02 = 0.4 stamina.
            float addX = horizontal * walkSpeed.x * deltaTime;
            float addY = vertical * walkSpeed.y * deltaTime;

            float posX = position.x + addX;
            float posY = position.y + addY;
            // Depth is pinned at -1 on every move, whatever it was before.
            float posZ = -1;

            _Transform.position = new Vector3(posX, posY, posZ);

            if(OnMoving != null)
            {
                // Listeners receive the values after blocking, so a fully blocked move still
                // reports, with zero axes.
                OnMoving(horizontal, vertical, run);
            }
        }
        else
        {
            // Only an exact zero counts as exhaustion, and it is checked first, so an exhausted
            // player with no input raises OnExhausted rather than OnStopMoving.
            if (_Stamina.Value == 0)
            {
                if (OnExhausted != null)
                {
                    OnExhausted();
                }
                _Stamina.StartRegeneration();
            }
            else if (horizontal == 0 && vertical == 0)
            {
                if (OnStopMoving != null)
                {
                    OnStopMoving();
                }

                _Stamina.StartRegeneration();
            }

        }
    }

    /// <summary>
    /// Right is the identity rotation and left is a 180° turn about Y, which mirrors the character.
    /// The child pop-up text's rotation is reset after the parent turns.
    /// </summary>
    private void FlipFace(FaceDirection direction)
    {   
        _Face = direction;

        if(_Face == FaceDirection.Right)
        {
            _Transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (_Face == FaceDirection.Left)
        {
            _Transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        _DialogueText.ResetRotation();
    }

    /// <summary>
    /// Lifts every movement block at once.
    /// </summary>
    public void ResetCollision()
    {
        _BlockMoving = false;
        _BlockUp = 0;
        _BlockDown = 0;
        _BlockLeft = 0;
        _BlockRight = 0;
    }

    /// <summary>
    /// Only raises OnInteracting; what the type does is left to listeners.
    /// </summary>
    public void Interact(InteractionType type)
    {
        if (OnInteracting != null)
        {
            OnInteracting(type);
        }
    }

    /// <summary>
    /// Shows the text at once through the child pop-up; any queuing is up to callers.
    /// </summary>
    public void TellDialogue(string dialogue)
    {
        _DialogueText.StartPopUp(dialogue);
    }
}
