using UnityEngine;

/// <summary>
/// Base class for any detector component.
/// </summary>
public class Sensor : MonoBehaviour
{
    public enum SensorType
    {
        Eye,
        Pain,
        Status,
        Precognition
    }

    public delegate void _OnSensorTriggered(SensorType type, GameObject go, float confidence);

    /// <summary>
    /// Set by each subclass in Awake; the base leaves it at Eye, the enum default.
    /// </summary>
    protected SensorType _Type;

    // Parameters
    public string TargetTag;

    public float Importance = 0.5f;

    /// <summary>
    /// A public delegate field, so assigning it replaces all listeners rather than adding one.
    /// </summary>
    public _OnSensorTriggered OnSensorTriggered;

    // Getter & Setter
    public SensorType Type
    {
        get { return _Type; }
    }
}
