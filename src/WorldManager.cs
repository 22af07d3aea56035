using UnityEngine;

/// <summary>
/// Singleton for the world: the rooms, which one the player is in, and the doors between them.
/// </summary>
public class WorldManager : MonoBehaviour
{
    private static WorldManager _Instance;

    public static WorldManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<WorldManager>();
            }
            return _Instance;
        }
    }

    public StoryProgression SP;
    public ScreenFader ScreenFader;
    public Room[] Rooms;
    public Room CurrentRoom;

    private void Awake()
    {
        _Instance = this;
        // The fader lives on the persistent object, not in this scene.
        ScreenFader = FindObjectOfType<ScreenFader>();
    }

    private void Start()
    {
        foreach (Room room in Rooms)
        {
            foreach (PortalTrigger portal in room.PortalTriggers)
            {
                portal.OnTrigger += GoThroughPortal;
            }
        }

        EnterRoom(CurrentRoom);
    }

    /// <summary>
    /// Moves the player, not the collider that touched the portal, to the portal plus its
    /// ArriveOffset, and enters the room that holds that point.
    /// </summary>
    private void GoThroughPortal(WorldTrigger trigger, GameObject objectOnTrigger)
    {
        PortalTrigger portal = (PortalTrigger)trigger;
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        Vector3 arrival = portal.transform.position + (Vector3)portal.ArriveOffset;
        player.position = new Vector3(arrival.x, arrival.y, player.position.z);

        foreach (Room room in Rooms)
        {
            if (arrival.x >= room.TopLeftBound.x && arrival.x <= room.BottomRightBound.x &&
                arrival.y >= room.BottomRightBound.y && arrival.y <= room.TopLeftBound.y)
            {
                EnterRoom(room);
                return;
            }
        }
    }

    private void EnterRoom(Room room)
    {
        CurrentRoom = room;
        EventManager.Instance.TriggerEvent(new ChangeRoomEvent(SP.triggerList));

        CameraFollow follow = Camera.main.GetComponent<CameraFollow>();
        follow.TopLeftBound = room.TopLeftBound;
        follow.BottomRightBound = room.BottomRightBound;
        follow.ForceTracking();

        GhostManager.Instance.StartRandomSpawn();
    }
}
