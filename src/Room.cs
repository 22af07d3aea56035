using UnityEngine;

/// <summary>
/// One room of the world: where ghosts may spawn, its doors, and the bounds the camera keeps to.
/// </summary>
public class Room : MonoBehaviour
{
    public GameObject[] SpawnerTriggers;
    public PortalTrigger[] PortalTriggers;

    /// <summary>
    /// As in CameraFollow: TopLeftBound gives min x and max y, BottomRightBound max x and min y.
    /// </summary>
    public Vector2 TopLeftBound;
    public Vector2 BottomRightBound;
}
