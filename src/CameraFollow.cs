/*
 * Moves the camera toward a target each frame so the target stays centred horizontally and at its
 * starting screen height. The position can be clamped to a rectangle. Update eases toward the
 * target only while tracking is on, and ForceTracking jumps straight to the same destination.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	
	public Transform Target;
	public float DampTime = 0.15f;
	public bool StopAtBoundary = false;
	public Vector2	TopLeftBound;
	public Vector2	BottomRightBound;

	private Transform _Transform;
	private Camera _Camera;
	private Vector3 _TargetOffset;
	private Vector3 _Velocity = Vector3.zero;
	private bool _IsTracking = true;
	
	void Start () 
	{
		_Transform = transform;
		_Camera = GetComponent<Camera>();
		// Only y and z of this starting viewport position are used later, while x is replaced by
		// the centre, 0.5.
		_TargetOffset = _Camera.WorldToViewportPoint(Target.position);
	}
	
	// Update is called once per frame
	void Update () {
		if(_IsTracking && Target)
		{
			TrackPlayer();
		}
	}

	public void SetTracking(bool track)
	{
		_IsTracking = track;
	}

	void TrackPlayer()
	{
		// point is the world offset from the viewport spot (0.5, start y) to the target. For
		// example, with the target at x=10 and that spot at x=7, the destination lies 3 units
		// right of the camera.
		Vector3 point = Target.position - _Camera.ViewportToWorldPoint(new Vector3 (0.5f, _TargetOffset.y, _TargetOffset.z));
		Vector3 destination = _Transform.position + point;

		// TopLeftBound supplies the minimum x and maximum y, and BottomRightBound the maximum x
		// and minimum y.
		if (StopAtBoundary) {
			if(destination.x < TopLeftBound.x)
			{
				destination.x = TopLeftBound.x;
			} else if (destination.x > BottomRightBound.x)
			{
				destination.x = BottomRightBound.x;
			}
			
			if(destination.y < BottomRightBound.y)
			{
				destination.y = BottomRightBound.y;
				// Subtracting point.z cancels the z part of the offset added above, so a clamped y
				// keeps the camera's current z.
				destination.z-= point.z;
			}
			else if (destination.y > TopLeftBound.y)
			{
				destination.y = TopLeftBound.y;
				destination.z-= point.z;
			}
		}
		
		// SmoothDamp reaches the destination in roughly DampTime seconds and keeps the speed in
		// _Velocity between frames.
		_Transform.position = Vector3.SmoothDamp(transform.position, destination, ref _Velocity, DampTime);
	}

	public void ForceTracking()
	{
		Vector3 point = Target.position - _Camera.ViewportToWorldPoint(new Vector3 (0.5f, _TargetOffset.y, _TargetOffset.z));
		Vector3 destination = _Transform.position + point;

		if (StopAtBoundary) {
			if(destination.x < TopLeftBound.x)
			{
				destination.x = TopLeftBound.x;
			} else if (destination.x > BottomRightBound.x)
			{
				destination.x = BottomRightBound.x;
			}

			if(destination.y < BottomRightBound.y)
			{
				destination.y = BottomRightBound.y;
				destination.z-= point.z;
			}
			else if (destination.y > TopLeftBound.y)
			{
				destination.y = TopLeftBound.y;
				destination.z-= point.z;
			}
		}
		
		// This ignores _IsTracking and does not reset _Velocity, so smoothing picks up with the
		// old speed on the next frame.
		_Transform.position = destination;
	}
}
