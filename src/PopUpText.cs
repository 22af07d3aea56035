using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a line over the player for a while, then clears it and raises PlayerDialogueEndEvent.
/// </summary>
public class PopUpText : MonoBehaviour
{
    public float Duration = 3f;

    private TextMesh _Text;
    private IEnumerator _PopUpRoutine;

    private void Awake()
    {
        _Text = GetComponent<TextMesh>();
    }

    /// <summary>
    /// A new line replaces the one shown and restarts the time.
    /// </summary>
    public void StartPopUp(string text)
    {
        if (_PopUpRoutine != null)
        {
            StopCoroutine(_PopUpRoutine);
        }
        _PopUpRoutine = PopUp(text);
        StartCoroutine(_PopUpRoutine);
    }

    /// <summary>
    /// Undoes the player's turn, so the text reads the right way.
    /// </summary>
    public void ResetRotation()
    {
        transform.rotation = Quaternion.identity;
    }

    private IEnumerator PopUp(string text)
    {
        _Text.text = text;
        yield return new WaitForSeconds(Duration);
        _Text.text = string.Empty;
        _PopUpRoutine = null;
        EventManager.Instance.TriggerEvent(new PlayerDialogueEndEvent());
    }
}
