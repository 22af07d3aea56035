/*
 * Moves this object's transform by random x and y offsets for a set time, then puts it back.
 * Instance finds the component in the scene on first access. Shake() starts the coroutine, but
 * only when no shake is running. The coroutine records the start position, jitters the transform
 * with an amplitude that fades out over the last quarter of the duration, then restores the
 * position and clears the busy flag.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
	// Duration of the shake in seconds.
	public float ShakeDuration = 0.2f;

	// Amplitude of the shake. A larger value shakes the camera harder.
	public float Magnitude = 1f;
	
	private static CameraShake _Instance;
	private Transform _Transform;
	
	private Vector3 _OriginalPosition;
	
	
	private bool _IsShaking = false;
	private IEnumerator _ShakeEnumerator;

	public static CameraShake Instance {
		get {
			if (_Instance == null) {
				_Instance = FindObjectOfType<CameraShake>();
			}
			
			return _Instance;
		}
	}

	
	void Start() {
		_Transform = transform;		
	}
	
	private IEnumerator Shake (float duration, float magnitude) {
		_OriginalPosition = _Transform.position;
		
		yield return null;
		
		float elapsed = 0f;

		while (elapsed < duration) {
			
			elapsed += Time.deltaTime;			
			float percentComplete = elapsed / duration;			
			// For progress p up to 0.75 the damper stays 1. At p = 0.875 it is 1 - (3.5 - 3) =
			// 0.5, and at p = 1 it reaches 0.
			float damper = 1f - Mathf.Clamp (4f * percentComplete - 3f, 0f, 1f);
			
			// map noise to [-1, 1]
			float x = Random.Range (-1f, 1f);
			float y = Random.Range (-1f, 1f);
			
			x *= magnitude * damper;
			y *= magnitude * damper;
			
			_Transform.position = new Vector3 (_OriginalPosition.x + x, _OriginalPosition.y + y, _OriginalPosition.z);
			
			yield return null;
		}
		
		yield return null;
		
		_Transform.position = _OriginalPosition;
		
		_IsShaking = false;
		
	}

	public void Shake()
	{
		// A second shake started mid-shake would record an already offset position as
		// _OriginalPosition, so overlapping calls are dropped.
		if (_IsShaking) {
			
			return;	
		}
		
		_IsShaking = true;
		_ShakeEnumerator = Shake(ShakeDuration,Magnitude);
		StartCoroutine(_ShakeEnumerator);
		
	}
}
