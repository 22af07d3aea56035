using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps what child sensors report about each object and ranks those objects by a weighted aggro
/// score.
/// </summary>
public class WorkingMemory : MonoBehaviour {

	#region Public Data Structures

	/// <summary>
	/// One entry per sensed object. SensorData holds that object's latest confidence from each
	/// sensor type.
	/// </summary>
	public struct WorkingMemoryFact {
		public enum StimulusType {
			Character,
		}
		public StimulusType Stimulus;
		public GameObject ObjectCurrent;
		public Dictionary<Sensor.SensorType, float> SensorData;
	}

	#endregion // Public Data Structures

	#region Public Properties

	public bool HaveAggro {
		get { return _AggroObjects != null && _AggroObjects.Length > 0; }
	}

	public GameObject[] AggroObjects {
		get { return _AggroObjects; }
	}

	public float[] AggroMeter {
		get { return _AggroMeter; }
	}

	#endregion // Public Properties

	#region Public Delegates

	public delegate void _OnAggroChanged(GameObject[] aggroList);
	public _OnAggroChanged OnAggroChanged;

	#endregion // Delegates

	#region Private Variables

	private List<WorkingMemoryFact> _Facts;

	private Dictionary<Sensor.SensorType, float> _SensorImportance;

	private GameObject[] _AggroObjects;
	private float[] _AggroMeter;

	private Sensor[] _Sensors; // references to child sensors

	#endregion // Private Variables

	#region Unity Methods

	// Please use Awake() instead of Start() for init data structures because WorkingMemory 
	// may not be active, thus its Start routine would never run.
	private void Awake() {
		_Facts = new List<WorkingMemoryFact>();
		_SensorImportance = new Dictionary<Sensor.SensorType, float>();
		
		_Sensors = GetComponentsInChildren<Sensor>(); // get all child sensors to keep reference
	}

	private void Start() {
		// Load importance data from sensors
		foreach (Sensor sensor in _Sensors) {
			// Each child sensor needs its own Type, because Add throws on a repeated key.
			_SensorImportance.Add(sensor.Type, sensor.Importance);
		}
	}

	private void OnEnable() {
		// Awake has already run by now, so _Sensors is filled before any subscription.
		EnableListeners();
	}

	private void OnDisable() {
		DisableListeners();
	}

	#endregion // Unity Methods

	#region Private Methods

	private void EnableListeners() {
		if (_Sensors != null)
		{
			foreach (Sensor sensor in _Sensors)
			{
				sensor.OnSensorTriggered += SensorTriggered;
			}
		}
	}

	private void DisableListeners() {
		if (_Sensors != null)
		{
			foreach (Sensor sensor in _Sensors)
			{
				sensor.OnSensorTriggered -= SensorTriggered;
			}
		}
	}

	/// <summary>
	/// Stores a sensor reading on the fact for this object, creating the fact for Player-tagged
	/// objects, then recomputes aggro.
	/// </summary>
	private void SensorTriggered(Sensor.SensorType type, GameObject go, float confidence) {

		WorkingMemoryFact fact;
		// Facts are matched by GameObject name, so two objects with the same name share one fact.
		// The fact is a struct copy, but SensorData is the same dictionary, so writes below reach
		// the stored fact.
		bool found = GetFacts(go.name, out fact);
		if (found) // if there was already a fact on this gameobject
		{
			if (fact.SensorData.ContainsKey(type)) // if there was previous data on this sensory
			{
				if (fact.SensorData[type] != confidence)
				{
					fact.SensorData[type] = confidence;
				}
			}
			else // else add new data on this sensory
			{
				fact.SensorData.Add(type, confidence);
			}

		}

		else if (go.tag == "Player") // Currently, only Character stimulus is recognized
		{
			WorkingMemoryFact newFact;
			newFact = new WorkingMemoryFact();
			newFact.Stimulus = WorkingMemoryFact.StimulusType.Character;
			newFact.ObjectCurrent = go;
			newFact.SensorData = new Dictionary<Sensor.SensorType, float>();
			newFact.SensorData.Add(type, confidence);
			_Facts.Add(newFact);
			fact = newFact;

		}

		// For an unseen object that is not Player, fact is the default struct, whose Stimulus is
		// Character (enum value 0), so aggro is still recomputed.
		if (fact.Stimulus == WorkingMemoryFact.StimulusType.Character) // Currently, only Character stimulus is recognized
		{
			UpdateAggro();
		}

	}

	private bool GetFacts(string gameobject, out WorkingMemoryFact returnedFact) {
		foreach (WorkingMemoryFact fact in _Facts) {
			if (fact.ObjectCurrent.name == gameobject) {
				returnedFact = fact;
				return true;
			}
		}
		returnedFact = new WorkingMemoryFact();
		return false;
	}

	/// <summary>
	/// Each score is the sum of confidence times importance. For example, sight 0.8 × importance 2
	/// plus hearing 0.5 × importance 1 gives 2.1.
	/// </summary>
	private void UpdateAggro() {
		// if any of fact has Character stimulus, update aggro list
		if (_Facts.Count > 0) {

			List<GameObject> aggroObject = new List<GameObject>();
			List<float> aggroData = new List<float>();

			int counter;
			int factsCount = _Facts.Count;
			WorkingMemoryFact fact;

			for (counter = 0; counter < factsCount; counter++) {
				
				fact = _Facts[counter];

				if (fact.Stimulus == WorkingMemoryFact.StimulusType.Character) { // Currently, only Character stimulus is recognized
					
					aggroObject.Add(fact.ObjectCurrent);

					float aggroValue = 0;
					foreach (KeyValuePair<Sensor.SensorType, float> sensorData in fact.SensorData) {
						Sensor.SensorType key = sensorData.Key;
						
						// Throws if a fact holds a sensor type with no importance loaded in Start.
						float importance = _SensorImportance[key];

						aggroValue +=  sensorData.Value * importance; // input information times its importance
					}

					aggroData.Add(aggroValue);

				}
			}

			GameObject[] newAggroObjects = aggroObject.ToArray();
			float[] newAggroData = aggroData.ToArray();

			// sorting between aggro data and aggro object based on aggro data, highest first.
			Array.Sort(newAggroData, newAggroObjects, Comparer<float>.Create((a, b) => b.CompareTo(a)));

			// Decide if we need to broadcast the event. e.g., has the target changed?
			bool broadcast = _AggroObjects == null; // broadcast anyway if this is the first time we calculate aggro
			if (!broadcast) {
				// Both arrays are ordered by descending score, so index 0 holds the highest score.
				// A broadcast happens only when that object's name changes.
				if (_AggroObjects[0].name != newAggroObjects[0].name)
					broadcast = true;
			}

			_AggroObjects = newAggroObjects;
			_AggroMeter = newAggroData;

			if (broadcast && OnAggroChanged != null)
				OnAggroChanged(_AggroObjects);
		
		}
	}

	/// <summary>
	/// After this HaveAggro is false, and the next UpdateAggro always broadcasts because
	/// _AggroObjects is null.
	/// </summary>
	public void Initialize() {

		_Facts.Clear();
		_AggroObjects = null;
		_AggroMeter = null;
	}

	#endregion


}
