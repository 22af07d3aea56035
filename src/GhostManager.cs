/*
 * Keeps at most one ghost in the scene. Each spawn method first destroys the tracked ghost,
 * instantiates a prefab loaded from Resources and writes behavior fields onto its GhostController
 * before its Start runs. ResetGhost destroys the ghost and clears the ghost effect events.
 * StartRandomSpawn runs a coroutine that rolls every 3 seconds, with odds that rise with opened
 * mementos and with time, and spawns a ghost at a random spawner trigger of the current room; it
 * stops once a ghost exists, and a room change also stops it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton for Ghost Manager. Act as generator for ghost prefabs (no object pool) and keeps track of the current ghost.
/// </summary>
public class GhostManager : MonoBehaviour
{
    public enum GhostType
    {
        Stand,
        Crouch,
        Sulk
    }

    public static readonly string GHOSTS_RESOURCES_PATH = "Ghosts/";

    private static GhostManager _Instance;

    public static GhostManager Instance
    {
        get
        {
            // Falls back to a scene search when Awake has not yet run here or the stored instance
            // was destroyed.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<GhostManager>();
            }
            return _Instance;
        }
    }

    // Content
    private GameObject GhostCrouchPrefab;
    private GameObject GhostStandPrefab;
    private GameObject GhostSulkPrefab;
    // References and Components
    // Current Ghost In The Scene

    private GameObject GhostGameObject;
    /// <summary>
    /// Set once a roll has produced a ghost, which ends the random spawn loop.
    /// </summary>
    private bool _GhostHasSpawned;
    /// <summary>
    /// Extra chance added after each 3-second round; StartRandomSpawn resets it.
    /// </summary>
    private float _TemporaryChance;
    private Coroutine _RandomSpawnRoutine;
    /// <summary>
    /// Copied into delayAnimation of ghosts made by the SpawnGhost overloads.
    /// </summary>
    public float _GhostMoveDelay = 1f;
    public float _RandomSpawnChanceIncrement = 0.1f;

    private void Awake()
    {
        // If more than one manager exists, the last one to run Awake becomes the instance.
        _Instance = this;
        LoadContent();
    }

    private void Start()
    {
        EventManager.Instance.AddListener<ChangeRoomEvent>(ChangeWorldRoomEvent);
    }

    private void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<ChangeRoomEvent>(ChangeWorldRoomEvent);
        }
    }

    public void ResetGhost()
    {
        if (GhostGameObject != null)
        {
            // Destroy takes effect at the end of the frame, and the ghost's own OnDestroy raises
            // the same three events again.
            Destroy(GhostGameObject);
            EventManager.Instance.TriggerEvent(new MeetGhostEvent(false));
            EventManager.Instance.TriggerEvent(new GlitchEvent(false));
            EventManager.Instance.TriggerEvent(new HSVEvent(false));
        }
    }

    public void LoadContent()
    {
        // Loads Ghosts/Stand, Ghosts/Crouch and Ghosts/Sulk from a Resources folder; a missing
        // asset leaves its field null.
        GhostStandPrefab = Resources.Load<GameObject>(GHOSTS_RESOURCES_PATH + "Stand");
        GhostCrouchPrefab = Resources.Load<GameObject>(GHOSTS_RESOURCES_PATH + "Crouch");
        GhostSulkPrefab = Resources.Load<GameObject>(GHOSTS_RESOURCES_PATH + "Sulk");
    }

    #region Spawning Boxes

    // Spawn alone
    public void SpawnGhost(GhostType type, GhostController.GhostBehavior behavior, Vector3 spawnPoint)
    {
        ResetGhost();
        GameObject instance = GetMonsterTypePrefab(type);
        // Every ghost type takes the Crouch prefab's rotation, so that prefab must have loaded.
        GhostGameObject = Instantiate(instance, spawnPoint, GhostCrouchPrefab.transform.rotation);
        // These fields are written on the new ghost, not on the prefab asset, and Start reads them.
        GhostController controller = GhostGameObject.GetComponent<GhostController>();
        controller._Behavior = behavior;
        controller.delayAnimation = _GhostMoveDelay;
        GhostGameObject.name = "Ghost";
    }

    // Spawn target to point
    public void SpawnGhost(GhostType type, GhostController.GhostBehavior behavior, Vector3 spawnPoint, Vector3 destinationPoint)
    {
        ResetGhost();
        GameObject instance = GetMonsterTypePrefab(type);
        GhostGameObject = Instantiate(instance, spawnPoint, GhostCrouchPrefab.transform.rotation);
        GhostController controller = GhostGameObject.GetComponent<GhostController>();
        controller._Behavior = behavior;
        controller.delayAnimation = _GhostMoveDelay;
        GhostGameObject.name = "Ghost";

        // Only RunAway ghosts use this, as the target that RunBehavior flees to.
        controller._DestinationPoint = destinationPoint;
    }

    // Spawn stand then immediately dissapear
    public void SpawnDissapearGhost(GhostController.GhostStandBehavior standBehavior, Vector3 spawnPoint, float duration)
    {
        ResetGhost();
        GameObject instance = GetMonsterTypePrefab(GhostType.Stand);
        GhostGameObject = Instantiate(instance, spawnPoint, GhostCrouchPrefab.transform.rotation);
        GhostController controller = GhostGameObject.GetComponent<GhostController>();
        controller._Behavior = GhostController.GhostBehavior.Dissapear;
        controller._StandBehavior = standBehavior;
        // Dissapear ghosts keep the prefab's delayAnimation, since it is not set here.
        controller._DissapearTime = duration;
        GhostGameObject.name = "Ghost";
    }

    public GameObject GetMonsterTypePrefab(GhostType type)
    {
        if (type == GhostType.Crouch)
        {
            return GhostCrouchPrefab;
        }
        else if (type == GhostType.Sulk)
        {
            return GhostSulkPrefab;
        }
        // Stand is returned for any other value.
        return GhostStandPrefab;
    }

    #endregion Spawning Boxes

    #region Random Spawning

    private IEnumerator RandomSpawnGhost()
    {
        // Loops until a ghost has spawned, and also exits when a ghost already exists, such as one
        // from a direct SpawnGhost call.
        while (_GhostHasSpawned == false && GhostGameObject == null)
        {
            yield return new WaitForSeconds(3f);
            int currentFinishedChallengeCount = WorldManager.Instance.SP.openedMemento;

            // The more player done challenges, the higher chance the ghost will spawn.
            float controlledChance = (currentFinishedChallengeCount - 2) * 0.2f + _TemporaryChance;
            if (Random.Range(0f, 1f) < controlledChance)
            {
                // A room without spawner triggers never spawns, but the chance keeps rising.
                if (WorldManager.Instance.CurrentRoom.SpawnerTriggers.Length > 0)
                {
                    Vector3 spawnerLocation = WorldManager.Instance.CurrentRoom.SpawnerTriggers[Random.Range(0, WorldManager.Instance.CurrentRoom.SpawnerTriggers.Length)].transform.position;

                    // The range is 0 to count*2 - 1, so case 0 spawns nothing and spawning goes
                    // on, and high counts favour chasing ghosts.
                    int chance = Random.Range(0, currentFinishedChallengeCount * 2);
                    switch (chance)
                    {
                        // Spawn Stand Ghost that does nothing
                        case 1:
                            SpawnGhost(GhostType.Stand, GhostController.GhostBehavior.DoNothing, spawnerLocation);
                            break;

                        // Spawn Stand Ghost that dissapear
                        case 2:
                            SpawnGhost(GhostType.Stand, GhostController.GhostBehavior.Dissapear, spawnerLocation);
                            break;

                        // Spawn Stand Ghost that blink
                        case 3:
                            SpawnGhost(GhostType.Stand, GhostController.GhostBehavior.Blink, spawnerLocation);
                            break;

                        // Spawn Sulks Ghosts
                        case 4:
                            SpawnGhost(GhostType.Sulk, GhostController.GhostBehavior.DoNothing, spawnerLocation);
                            break;

                        // Spawn Crouch Ghost that run away
                        case 5:
                            // This case needs at least one portal trigger in the current room.
                            Vector3 destinationLocation = WorldManager.Instance.CurrentRoom.PortalTriggers[Random.Range(0, WorldManager.Instance.CurrentRoom.PortalTriggers.Length)].transform.position;

                            SpawnGhost(GhostType.Crouch, GhostController.GhostBehavior.RunAway, spawnerLocation, destinationLocation);
                            break;
                    }

                    // Spawn Crouch Ghost that chase the player
                    if (chance > 5)
                    {
                        Instance.SpawnGhost(GhostType.Crouch, GhostController.GhostBehavior.Chase, spawnerLocation);
                    }

                    // No more spawning once a ghost is out
                    _GhostHasSpawned = GhostGameObject != null;
                }
            }
            // Grows every round, whether or not the roll spawned a ghost.
            _TemporaryChance += _RandomSpawnChanceIncrement;
        }
    }

    public void StartRandomSpawn()
    {
        _GhostHasSpawned = false;
        _TemporaryChance = 0f;
        // Resets the chance state before starting, and keeps the latest coroutine handle so
        // StopRandomSpawn can stop it.
        _RandomSpawnRoutine = StartCoroutine(RandomSpawnGhost());
    }

    public void StopRandomSpawn()
    {
        if (_RandomSpawnRoutine != null)
        {
            StopCoroutine(_RandomSpawnRoutine);
            _RandomSpawnRoutine = null;
        }
    }

    #endregion Random Spawning

    #region Listener

    public void ChangeWorldRoomEvent(ChangeRoomEvent e)
    {
        // Leaving a room ends random spawning, but the current ghost is kept.
        StopRandomSpawn();
    }

    #endregion Listener
}
