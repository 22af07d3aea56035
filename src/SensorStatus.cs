/*
 * Sensor that only sets its type to Status.
 */
using UnityEngine;

public class SensorStatus : Sensor
{
    private void Awake()
    {
        _Type = SensorType.Status;
    }
}
