/*
 * Switches two screen effects on the camera in response to hub events. Awake caches the effect
 * components on this object, Start registers handlers for GlitchEvent and HSVEvent, and OnDestroy
 * removes them if the hub still exists.
 */
using UnityEngine;

public class CameraEffect : MonoBehaviour {

	private CC_DoubleVision doubleVision;
	private CC_Vintage vintage;
	private CC_RGBSplit RGBSplit;
	private CC_Glitch glitch;
	private CC_HueSaturationValue HSV;

	void Awake () {
		doubleVision = gameObject.GetComponent<CC_DoubleVision>();
		vintage = gameObject.GetComponent<CC_Vintage>();
		RGBSplit =gameObject.GetComponent<CC_RGBSplit>();
		glitch = gameObject.GetComponent<CC_Glitch>();
		HSV = gameObject.GetComponent<CC_HueSaturationValue>();
	}

	void Start () {
		EventManager.Instance.AddListener<GlitchEvent>(SetGlitchActive);
		EventManager.Instance.AddListener<HSVEvent>(SetHSVActive);
	}

	void OnDestroy()
	{
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<GlitchEvent> (SetGlitchActive);
			EventManager.Instance.RemoveListener<HSVEvent>(SetHSVActive);
		}
	}

	void Update () {

	}

	/// <summary>
	/// The glitch effect follows the event's flag. True also starts the "Glitch" sound, and false
	/// stops it.
	/// </summary>
	public void SetGlitchActive(GlitchEvent g)
	{
		glitch.enabled = g.Active;
		if (g.Active) {
			SoundManager.PlaySoundEffect ("Glitch");
		} else {
			SoundManager.StopSoundEffect("Glitch");
		}
	}

	public void SetHSVActive(HSVEvent g)
	{
		HSV.enabled = g.Active;
	}
}
