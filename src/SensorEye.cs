using UnityEngine;

/// <summary>
/// Mock vision detector of the ghost.
/// </summary>
public class SensorEye : Sensor
{
    private Transform _Transform;
    private float _HalfAngle;
    private float _ConeDistance;
    private int _Frame;

    public float Angle = 90f;

    public LayerMask IgnoreLayer;

    private void Awake()
    {
        _Type = SensorType.Eye;
        _Transform = transform;

        _HalfAngle = Angle / 2f;

        SphereCollider col = GetComponent<SphereCollider>();
        // The cone reaches across the trigger sphere's diameter, used to scale confidence.
        _ConeDistance = col.radius * 2f;

        _Frame = UnityEngine.Random.Range(0, 60);
    }

    // Warning, not received if this gameobject is deactivated!
    private void OnTriggerStay(Collider col)
    {
        // Only every 30th stay callback is processed; the random start spreads checks between
        // sensors.
        _Frame = _Frame > 60 ? 0 : _Frame + 1;
        if (_Frame % 30 != 0)
        {
            return;
        }

        if (col.tag != TargetTag)
        {
            return;
        }

        Vector3 p0 = _Transform.position;
        Vector3 p1 = _Transform.forward;
        Vector3 p2 = col.transform.position;
        Vector3 p = p2 - p0;

        float length = Vector3.SqrMagnitude(p1) * Vector3.SqrMagnitude(p);
        if (length == 0)
        {
            return;
        }

        // Get the angle between the forward and the actual vector
        // Dot product, get the angle
        float dot = Vector3.Dot(p1, p);

        // Bad way to keep the actual direction of the dot product. Aka (-) or (+)
        bool doNegate = dot < 0f;

        // Squaring with the sign kept lets the cosine be taken from squared lengths; the square
        // root of their ratio, with that sign, is the cosine.
        dot *= dot;
        if (doNegate)
        {
            dot *= -1f;
        }

        // Get the theta of the angle
        float theta = Mathf.Rad2Deg * Mathf.Acos(Mathf.Sign(dot) * Mathf.Sqrt(Mathf.Abs(dot) / length));

        // Cone of vision
        bool isInsideTheta = theta < _HalfAngle;

        Debug.DrawLine(p0, p2, isInsideTheta ? Color.green : Color.red);

        if (isInsideTheta)
        {

            // Ignore layer is already a mask of layers.
            // Cut the beam from the ghost to the player object.
            // If it hitted, then the player is behind the cover based on the flag.
            bool isHit = Physics.Linecast(p0, p2, IgnoreLayer);

            if (isHit == false)
            {
                if (OnSensorTriggered != null)
                {
                    // Normalize confidence to 1.
                    float len = p.magnitude / _ConeDistance;
                    // Confidence is 1 at the eye, 0.5 at one radius and 0 at the sphere diameter.
                    len = 1f - len;

                    // Calculate the confidence
                    OnSensorTriggered(_Type, col.gameObject, len);
                }
            }
        }
    }
}
