/*
 * After SeeDelay seconds, reports the first object found with TargetTag through OnSensorTriggered
 * at confidence 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SensorPrecognition : Sensor
{
    public float SeeDelay = 1f;
    private bool _FirstTime;

    private void Awake()
    {
        _Type = SensorType.Precognition;
    }

    private void Start()
    {
        // OnEnable runs before Start on the first activation, so the flag is still false then and
        // only Start begins the first routine; later re-enables start a new one.
        _FirstTime = true;
        this.StartCoroutine(SeeRoutine());
    }

    private void OnEnable()
    {
        if (_FirstTime)
        {
            this.StartCoroutine(SeeRoutine());
        }
    }

    private IEnumerator SeeRoutine()
    {
        yield return new WaitForSeconds(SeeDelay);
        SeeTargets();
    }

    private void SeeTargets()
    {
        GameObject[] targets = GameObject.FindGameObjectsWithTag(TargetTag);
        if (targets != null && targets.Length > 0)
        {
            if (OnSensorTriggered != null)
            {
                OnSensorTriggered(_Type, targets[0], 1f);
            }
        }
    }
}
