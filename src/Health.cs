using UnityEngine;
using System.Collections;

public class Health : MonoBehaviour {

	public delegate void _OnReduced(float percent);
	public event _OnReduced OnReduced;

	public delegate void _OnZero(GameObject go);
	public event _OnZero OnZero;

	public string Name;

	[SerializeField]
	private float _MaximumValue;	// The maximum value of the health

	// Gets the current health value
	public float Value { get { return _CurrentValue; } }
	[SerializeField]
	private float _CurrentValue;	// The current health value

	// The max health
	public float MaxValue { get { return _MaximumValue; } }

	public bool RegenerateAutomatically;	// If true, regeneration starts automatically after damage
	public float RegenerationRate;		// The amount regenerated every TickTime

	public float TickTime = 1.0f; // every TickTime health regenerate by ``RegenerationRate`` if auto regeneration true
	private IEnumerator RegenerationEnumerator;	// The regeneration routine

	// Use this for initialization
	void Start () {
		// Start refills to the maximum, overriding any serialized current value.
		ChangeMaximumValue(_MaximumValue);
	}

	public void ChangeMaximumValue(float max) {
		_MaximumValue = max;
		_CurrentValue = _MaximumValue;
	}

	// Calculate regeneration every TickTime
	IEnumerator Regenerate() {
		// The first heal comes one TickTime after regeneration starts.
		yield return new WaitForSeconds(TickTime);
		while (true)
		{
			if (_CurrentValue < _MaximumValue)
				Increase(RegenerationRate);

			yield return new WaitForSeconds(TickTime);
		}
	}

	// Decreases the health meter
	public void Decrease(float dec) {
		_CurrentValue -= dec;

		// Every further Decrease at zero fires OnZero again.
		if (_CurrentValue <= 0) {

			_CurrentValue = 0;

			if (OnZero != null) OnZero(gameObject);

			StopRegeneration();

		}
		else {

			if (OnReduced != null)
				OnReduced(dec/_MaximumValue);

			if (RegenerateAutomatically)
				StartRegeneration();
		
		}
	}

	// Increases the health meter
	public void Increase(float inc) {
		_CurrentValue += inc;
		// Health is clamped to the maximum, and reaching it ends regeneration.
		if (_CurrentValue >= _MaximumValue) {
			_CurrentValue = _MaximumValue;
			StopRegeneration();
		}
	}

	// Starts the regeneration routine
	public void StartRegeneration() {
		// Does nothing while a routine is already running or when RegenerationRate is 0 or less.
		if (RegenerationEnumerator == null && RegenerationRate > 0) {
			RegenerationEnumerator = Regenerate();
			StartCoroutine(RegenerationEnumerator);
		}
	}

	// Halts the regeneration routine
	public void StopRegeneration() {
		if (RegenerationEnumerator != null) {
			StopCoroutine(RegenerationEnumerator);
			RegenerationEnumerator = null;
		}
	}
}
