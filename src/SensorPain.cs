/*
 * Keeps a running damage total for each attacker name and reports it through OnSensorTriggered as
 * a fraction of the health set by Initialize.
 */
using System.Collections.Generic;
using UnityEngine;

public class SensorPain : Sensor
{
    private float _HealthValue;

    // Checking how much damage received by the specific entity.
    private Dictionary<string, float> _DamagingEntity;

    private void Awake()
    {
        _Type = SensorType.Pain;
        _DamagingEntity = new Dictionary<string, float>();
    }

    public void Initialize(float maxHealth)
    {
        _HealthValue = maxHealth;
        _DamagingEntity.Clear();
    }

    public void ReceiveDamage(GameObject owner, float damage)
    {
        if (_DamagingEntity.ContainsKey(owner.name) == true)
        {
            _DamagingEntity[owner.name] += damage;
        }
        else
        {
            _DamagingEntity.Add(owner.name, damage);
        }

        if (OnSensorTriggered != null)
        {
            // Example: after Initialize(100), two hits of 20 from one object report 0.2 and then
            // 0.4; objects that share a name share one total.
            OnSensorTriggered(_Type, owner, _DamagingEntity[owner.name] / _HealthValue);
        }
    }
}
