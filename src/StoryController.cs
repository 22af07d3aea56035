using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a story's lines one by one on its TextMesh, then raises StoryCompletedEvent.
/// </summary>
public class StoryController : MonoBehaviour {

	public string[] Prologue;
	public string[] Epilogue;
	public float LineDuration = 3f;

	public void StartPrologue () {
		StartCoroutine(ShowStory(Prologue));
	}

	public void StartEpilogue () {
		StartCoroutine(ShowStory(Epilogue));
	}

	IEnumerator ShowStory(string[] lines){
		TextMesh text = GetComponent<TextMesh>();
		foreach(string line in lines)
		{
			text.text = line;
			yield return new WaitForSeconds(LineDuration);
		}
		text.text = string.Empty;
		EventManager.Instance.TriggerEvent(new StoryCompletedEvent());
	}
}
