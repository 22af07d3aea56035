/*
 * Moves one ghost body and reports what it is doing through events. Awake caches the Rigidbody and
 * the spawn point. Start plays a random laugh and starts one coroutine chosen by _Behavior: a
 * standing pose, a timed vanish, chasing the object tagged Player, or fleeing to _DestinationPoint
 * once that object comes within 6 units. The moving coroutines call MoveToward, which turns the
 * body with FlipFace and steps it in x and y, raising OnMoving on each step or OnIdle on arrival.
 * Animation components subscribe to these events, and GhostManager.ResetGhost removes vanishing
 * and fleeing ghosts.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Movement Controller for the Ghost. Receive a target, will chase the object until it is arrived on their position.
/// </summary>
public class GhostController : MonoBehaviour
{
    public enum FaceDirection
    {
        Left,
        Right
    }

    public enum GhostBehavior
    {
        DoNothing,
        Chase,
        RunAway,
        Dissapear,
        Blink,
        Scream
    }

    public enum GhostStandBehavior
    {
        Stand,
        LiftHand,
        Crazy
    }

    // References and Components
    [HideInInspector]
    public Vector3 SpawnPosition;
    /// <summary>
    /// Set by FlipFace, and also chooses the sign of FrontOffset.x in Position.
    /// </summary>
    private FaceDirection _Face;
    private Rigidbody _Rigidbody;

    /// <summary>
    /// Read only by the standing coroutines to choose between OnIdle, OnScare1 and OnScare2.
    /// </summary>
    public GhostStandBehavior _StandBehavior;
    /// <summary>
    /// Start reads this once, so it must be set before the first frame, as GhostManager does right
    /// after Instantiate; MoveToward also reads it on every step to choose Blink stepping and the
    /// RunAway reset.
    /// </summary>
    public GhostBehavior _Behavior;
    public Vector3 _DestinationPoint;
    /// <summary>
    /// Seconds a Dissapear ghost stays after its pose before it is removed; ScreamBehavior waits
    /// the same time.
    /// </summary>
    public float _DissapearTime = 1f;
    /// <summary>
    /// Units per second on each axis, used by MoveToward only while _IsRun is false.
    /// </summary>
    public Vector2 WalkSpeed = new Vector2(5, 5);
    /// <summary>
    /// Units per second on each axis while _IsRun is true; Start sets _IsRun for Chase, Blink and
    /// RunAway.
    /// </summary>
    public Vector2 RunSpeed = new Vector2(10, 10);
    /// <summary>
    /// Units per step, not per second, because Blink steps ignore Time.deltaTime: with (1,1), each
    /// step moves one unit along the normalized direction.
    /// </summary>
    public Vector2 BlinkSpeed = new Vector2(1, 1);
    /// <summary>
    /// Seconds between Blink steps in ChaseBehavior.
    /// </summary>
    public float _BlinkDelay = 1f;
    public bool _IsRun;
    /// <summary>
    /// Offset of the ghost's front from its pivot, mirrored in x by facing; MoveToward aims the
    /// pivot so that Position, the front, lands on the target.
    /// </summary>
    public Vector2 FrontOffset = Vector2.zero;

    // Delay
    public float delayAnimation = 1f;

    // Event Listener
    public delegate void _OnMoving();

    /// <summary>
    /// Raised by MoveToward after each step that actually moves the body.
    /// </summary>
    public event _OnMoving OnMoving;

    public delegate void _OnStopMoving();

    public event _OnStopMoving OnStopMoving;

    public delegate void _OnIdle();

    /// <summary>
    /// Raised on arrival, by RunBehavior when it starts, and by the standing coroutines as the pose
    /// or as the fallback when a scare event has no subscriber.
    /// </summary>
    public event _OnIdle OnIdle;

    public delegate void _OnScare1();

    /// <summary>
    /// Raised for LiftHand poses.
    /// </summary>
    public event _OnScare1 OnScare1;

    public delegate void _OnScare2();

    /// <summary>
    /// Raised for Crazy poses.
    /// </summary>
    public event _OnScare2 OnScare2;

    public delegate void _OnScare3();

    public event _OnScare3 OnScare3;

    // Getter & Setter
    public Vector2 Position
    {
        // The front point, found from the Rigidbody position plus FrontOffset with x mirrored by
        // facing; for example, pivot (4,0) and offset (1,0.5) give (5,0.5) facing Left and (3,0.5)
        // facing Right.
        get
        {
            Vector2 result = Vector2.zero;

            if (_Face == FaceDirection.Left)
            {
                result = new Vector2(_Rigidbody.position.x + FrontOffset.x, _Rigidbody.position.y + FrontOffset.y);
            }
            else if (_Face == FaceDirection.Right)
            {
                result = new Vector2(_Rigidbody.position.x - FrontOffset.x, _Rigidbody.position.y + FrontOffset.y);
            }

            return result;
        }
    }

    public FaceDirection Face
    {
        get { return _Face; }
    }

    private void Awake()
    {
        // Requires a Rigidbody on this object, because every method below moves or turns the body
        // through it.
        _Rigidbody = GetComponent<Rigidbody>();
        // Starts facing Left without setting the rotation; the first FlipFace call sets the
        // rotation.
        _Face = FaceDirection.Left;
        SpawnPosition = _Rigidbody.position;
    }

    private void Start()
    {
        // With int bounds Random.Range excludes 3, so each of the three laughs has an equal
        // chance, and each plays two seconds later.
        switch (Random.Range(0, 3))
        {
            case 0:
                StartCoroutine(SpawnSound("Girl_Laugh1"));
                break;
            case 1:
                StartCoroutine(SpawnSound("Girl_Laugh2"));
                break;
            case 2:
                StartCoroutine(SpawnSound("Girl_Laugh3"));
                break;
        }

        // Only one behavior coroutine is started, chosen by _Behavior.
        if (_Behavior == GhostBehavior.DoNothing)
        {
            StartCoroutine(DoNothingBehavior());
        }
        else if (_Behavior == GhostBehavior.Dissapear)
        {
            StartCoroutine(DissapearBehavior());
        }
        else if (_Behavior == GhostBehavior.Chase || _Behavior == GhostBehavior.Blink)
        {
            // Chase and Blink share ChaseBehavior, which switches to timed Blink steps when
            // _Behavior is Blink.
            _IsRun = true;
            StartCoroutine(ChaseBehavior());
        }
        else if (_Behavior == GhostBehavior.RunAway)
        {
            _IsRun = true;
            StartCoroutine(RunBehavior());
        }
        else if (_Behavior == GhostBehavior.Scream)
        {
            StartCoroutine(ScreamBehavior(string.Empty));
        }
    }

    private void OnDestroy()
    {
        // Clears the three effect events whenever a ghost object is destroyed, so the effects end
        // however it is removed; ResetGhost raises the same events as well.
        EventManager.Instance.TriggerEvent(new MeetGhostEvent(false));
        EventManager.Instance.TriggerEvent(new GlitchEvent(false));
        EventManager.Instance.TriggerEvent(new HSVEvent(false));
    }

    // Behaviors
    //
    // <--------- SPAWN BOXES -------->
    //
    public IEnumerator SpawnSound(string sound)
    {
        yield return new WaitForSeconds(2f);
        SoundManager.PlaySoundEffect(sound);
    }

    // STAND & SULK
    public IEnumerator DoNothingBehavior()
    {
        // Looks up the player once and turns only when the x positions differ, keeping the current
        // facing when they are equal.
        GameObject targetObject = GameObject.FindGameObjectWithTag("Player");

        if (_Rigidbody.position.x < targetObject.transform.position.x)
        {
            FlipFace(FaceDirection.Right);
        }
        else if (_Rigidbody.position.x > targetObject.transform.position.x)
        {
            FlipFace(FaceDirection.Left);
        }

        // The standing pose begins after 0.5 s plus delayAnimation, whereas DissapearBehavior
        // waits only delayAnimation.
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(delayAnimation);
        if (_StandBehavior == GhostStandBehavior.Stand)
        {
            if (OnIdle != null)
            {
                OnIdle();
            }
        }
        else if (_StandBehavior == GhostStandBehavior.LiftHand)
        {
            // A LiftHand ghost with no OnScare1 subscriber, such as one whose animator listens
            // only to OnIdle, falls back to the idle pose.
            if (OnScare1 != null)
            {
                OnScare1();
            }
            else if (OnIdle != null)
            {
                OnIdle();
            }
        }

        // Crazy uses OnScare2 in the same way, with the same idle fallback.
        if (_StandBehavior == GhostStandBehavior.Crazy)
        {
            if (OnScare2 != null)
            {
                OnScare2();
            }
            else if (OnIdle != null)
            {
                OnIdle();
            }
        }
    }

    public IEnumerator DissapearBehavior()
    {
        GameObject targetObject = GameObject.FindGameObjectWithTag("Player");

        if (_Rigidbody.position.x < targetObject.transform.position.x)
        {
            FlipFace(FaceDirection.Right);
        }
        else if (_Rigidbody.position.x > targetObject.transform.position.x)
        {
            FlipFace(FaceDirection.Left);
        }

        yield return new WaitForSeconds(delayAnimation);
        if (_StandBehavior == GhostStandBehavior.Stand)
        {
            if (OnIdle != null)
            {
                OnIdle();
            }
        }
        else if (_StandBehavior == GhostStandBehavior.LiftHand)
        {
            if (OnScare1 != null)
            {
                OnScare1();
            }
            else if (OnIdle != null)
            {
                OnIdle();
            }
        }

        if (_StandBehavior == GhostStandBehavior.Crazy)
        {
            if (OnScare2 != null)
            {
                OnScare2();
            }
            else if (OnIdle != null)
            {
                OnIdle();
            }
        }

        // After _DissapearTime seconds the manager destroys the ghost it tracks; destroying this
        // object also stops this coroutine.
        yield return new WaitForSeconds(_DissapearTime);
        GhostManager.Instance.ResetGhost();
    }

    // CHASE
    public IEnumerator ChaseBehavior()
    {
        // The player is looked up once after the delay, and the loop keeps following its transform
        // until the ghost is destroyed.
        yield return new WaitForSeconds(delayAnimation);

        GameObject targetObject = GameObject.FindGameObjectWithTag("Player");

        while (true)
        {
            // The arrival result is ignored, so the chase never ends by itself; while the ghost is
            // near the target, each step only raises OnIdle.
            MoveToward(targetObject.transform.position);

            if (_Behavior != GhostBehavior.Blink)
            {
                yield return null;
            }
            else
            {
                // Blink ghosts make one fixed BlinkSpeed jump every _BlinkDelay seconds instead of
                // moving every frame.
                yield return new WaitForSeconds(_BlinkDelay);
            }
        }
    }

    // RUN
    public IEnumerator RunBehavior()
    {
        // Holds in the idle pose after delayAnimation until the player comes near.
        yield return new WaitForSeconds(delayAnimation);

        OnIdle();

        bool run = false;

        while (true)
        {
            // Unlike ChaseBehavior, this looks the player up again every frame.
            GameObject targetObject = GameObject.FindGameObjectWithTag("Player");
            float distance = Vector3.Distance(_Rigidbody.position, targetObject.transform.position);
            // Example: at distance 5.9, run latches true and stays true, so the ghost keeps
            // fleeing even if the player moves away again.
            if (distance < 6f)
            {
                run = true;
            }

            if (run)
            {
                // Reaching _DestinationPoint makes MoveToward reset the ghost.
                MoveToward(_DestinationPoint);
            }

            yield return null;
        }
    }

    public IEnumerator ScreamBehavior(string screamName)
    {
        yield return new WaitForSeconds(_DissapearTime);
    }

    /// <summary>
    /// Steps the pivot toward the point that puts the front on position and returns true, without
    /// moving, when that step would leave 2 units or less on both axes.
    /// </summary>
    public bool MoveToward(Vector2 position)
    {
        bool isArrived = false;

        // Converting the Rigidbody position to Vector2 drops z; the step writes z as -1.
        Vector2 currPos = _Rigidbody.position;
        Vector2 targetPos = position;

        Vector2 frontOffset = FrontOffset;

        if (currPos.x < targetPos.x)
        {
            // Facing Right aims the pivot FrontOffset.x past the target and facing Left aims it
            // short of the target, so Position lands on it; when x is equal, the facing is kept
            // and the Left-style offset is used.
            frontOffset.x *= -1f;
            FlipFace(FaceDirection.Right);
        }
        else if (currPos.x > targetPos.x)
        {
            FlipFace(FaceDirection.Left);
        }

        Vector2 direction = new Vector2(targetPos.x - frontOffset.x - currPos.x, targetPos.y - frontOffset.y - currPos.y);
        // Normalizing makes the step length independent of distance; a zero-length vector stays
        // zero, so the body does not move.
        direction = direction.normalized;

        // Walk and run steps are scaled by frame time so their speeds are per second.
        float time = Time.deltaTime;

        float moveX;
        float moveY;

        if (_Behavior != GhostBehavior.Blink)
        {
            if (_IsRun == false)
            {
                moveX = direction.x * WalkSpeed.x * time;
                moveY = direction.y * WalkSpeed.y * time;
            }
            else
            {
                moveX = direction.x * RunSpeed.x * time;
                moveY = direction.y * RunSpeed.y * time;
            }
        }
        else
        {
            moveX = direction.x * BlinkSpeed.x;
            moveY = direction.y * BlinkSpeed.y;
        }

        float positionX = currPos.x + moveX;
        float positionY = currPos.y + moveY;

        // The remaining distance is measured from the stepped position, and an axis whose
        // direction is zero counts as arrived. Example: at (0,0) with target (10,0), FrontOffset
        // (1,0), WalkSpeed (5,5) and deltaTime 0.02, the aim is (11,0), the step is 0.1, remainX
        // is 10.9 and remainY is 0, so the body moves to (0.1,0,-1).
        float remainX = direction.x == 0 ? 0 : Mathf.Abs((targetPos.x - frontOffset.x) - positionX);
        float remainY = direction.y == 0 ? 0 : Mathf.Abs((targetPos.y - frontOffset.y) - positionY);

        // Inside the 2-unit margin the step is skipped rather than taken.
        if (remainX <= 2f && remainY <= 2f)
        {
            isArrived = true;
            if (OnIdle != null)
            {
                OnIdle();
            }

            if (_Behavior == GhostBehavior.RunAway)
            {
                // Fleeing ghosts are removed when they reach their destination.
                GhostManager.Instance.ResetGhost();
            }
        }
        else
        {
            // Writing Rigidbody.position moves the body directly, with z fixed at -1.
            _Rigidbody.position = new Vector3(positionX, positionY, -1f);
            if (OnMoving != null)
            {
                OnMoving();
            }
        }

        return isArrived;
    }

    public void FlipFace(FaceDirection direction)
    {
        _Face = direction;

        // Right is the identity rotation and Left is a 180 degree turn about y, which mirrors the
        // body.
        if (_Face == FaceDirection.Right)
        {
            _Rigidbody.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
        else if (_Face == FaceDirection.Left)
        {
            _Rigidbody.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
    }

    public void EnableCollider(bool enable)
    {
        // Requires a Collider on this same object.
        GetComponent<Collider>().enabled = enable;
    }
}
