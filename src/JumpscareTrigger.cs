/*
 * Plays a jump scare and then returns to the title scene. When fired it loads one of two prefabs
 * by JumpScareType and places the copy at the main camera's x and y. It may record its name with
 * the story, and a coroutine loads TitleScene one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JumpscareTrigger : WorldTrigger {
	public JumpScareType _JumpScareType;
	private StoryProgression story;

	// Use this for initialization
	private void Start (){
		OpenTriggerListener();
		OnTrigger += StartJumpscare;

		story = FindObjectOfType <StoryProgression> ();
	}

	private void StartJumpscare(WorldTrigger trigger, GameObject onObjectTriggered)
	{
		string jumpScare = string.Empty;
		
		// Only the two listed values map to a path, and any other value leaves jumpScare empty for
		// Resources.Load.
		switch(_JumpScareType)
		{
			case JumpScareType.TwoImages:
			jumpScare = "Prefabs/Jumpscare1";
			break;
		case JumpScareType.Shake:
			jumpScare = "Prefabs/Jumpscare2";
			break;
		}

		GameObject prefab = Resources.Load(jumpScare) as GameObject;
		GameObject obj = Instantiate(prefab,prefab.transform.position,Quaternion.identity);
		
		// Stripping "(Clone)" gives the copy the prefab's own name.
		obj.name = obj.name.Replace("(Clone)",string.Empty);
		obj.transform.localPosition = new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y,5.0f);

		if(DestroyAfterTrigger)
		{
			story.AddTrigger(name);
		}

		StartCoroutine (ShowTitleScene ());
	}

	private IEnumerator ShowTitleScene()
	{
		// The trigger object is kept alive through this wait so the routine can finish.
		yield return new WaitForSeconds(1.0f);
		
		Application.LoadLevel("TitleScene");

		// Only now: destroying the trigger stops this routine.
		if(DestroyAfterTrigger)
		{
			Destroy(gameObject);
		}
	}

	[System.Serializable]
	public enum JumpScareType{
		TwoImages,
		Shake,
	}

}
