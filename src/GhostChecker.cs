/*
 * Watches for colliders tagged Ghost. One entering this trigger broadcasts MeetGhost, Glitch and
 * HSV events with true, and one leaving sends the same three events with false. Start and Update
 * do nothing.
 */
using UnityEngine;

public class GhostChecker : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnTriggerEnter2D(Collider2D c){
		if (c.tag == "Ghost") {
			EventManager.Instance.TriggerEvent(new MeetGhostEvent(true)); 
			EventManager.Instance.TriggerEvent(new GlitchEvent(true));
			EventManager.Instance.TriggerEvent(new HSVEvent(true));
		}
	}
	void OnTriggerExit2D(Collider2D c){
		if (c.tag == "Ghost") {
			EventManager.Instance.TriggerEvent(new MeetGhostEvent(false)); 
			EventManager.Instance.TriggerEvent(new GlitchEvent(false));
			EventManager.Instance.TriggerEvent(new HSVEvent(false));
		}	
	}
}
