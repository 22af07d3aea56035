/*
 * Starts a death timer when a MeetGhostEvent reports contact and cancels it when contact ends. If
 * the timer runs out, all event listeners are cleared. Sound effects then give way to a shock
 * effect, and a jump-scare prefab is placed in front of the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerHealthController : MonoBehaviour
{
    public IEnumerator enumerator;

    public float _DieTime = 5f;

	// Use this for initialization
	void Start () {

        EventManager.Instance.AddListener<MeetGhostEvent>(SeeGhost);

        enumerator = CountDownToDie();
	
    }

    private void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<MeetGhostEvent>(SeeGhost);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    void SeeGhost(MeetGhostEvent m)
    {
        if (m._IsMeet == true)
        {
            SoundManager.PlaySoundEffect("Violin_In_Ghost");
            // Stopping before starting restarts the countdown at its full length. Both calls use
            // the method name, because a coroutine started by string is stopped by that string.
            StopCoroutine("CountDownToDie");
            StartCoroutine("CountDownToDie");
        }
        else
        {
            StopCoroutine("CountDownToDie");
        }
    }

    public IEnumerator CountDownToDie()
    {

        yield return new WaitForSeconds(_DieTime);

        // Clearing every listener first means no further game events are handled once the jump
        // scare begins.
        EventManager.Instance.RemoveAll();

        SoundManager.StopAllSoundEffects();

        SoundManager.PlaySoundEffect("Shock");

        string prefabPath = "Prefabs/JumpScareEnd";

        //Load Prefabs 

        GameObject instance = Resources.Load(prefabPath) as GameObject;
        GameObject PrefabSceneInstance = Instantiate(instance, instance.transform.position, Quaternion.identity);

        //Change the tranform to fit in camera screen
        PrefabSceneInstance.name = PrefabSceneInstance.name.Replace("(Clone)", string.Empty);

        // The prefab is centred on the camera's x and y at depth 5.
        PrefabSceneInstance.transform.localPosition = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 5f);
    }
}
