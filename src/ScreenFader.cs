/*
 * Moves the colour of this object's SpriteRenderer from one value to another over FadeDuration
 * seconds, one fade at a time: StartScene goes from black to clear, EndScene from clear to black,
 * and SetColor jumps straight to a colour. Each call stops any fade in progress first, and
 * IsInTransition stays true from the start of a fade until it ends or is stopped.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the full-screen SpriteRenderer on this object between clear and black for scene changes.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    public float FadeDuration = 1f;

    private SpriteRenderer _Renderer;
    private IEnumerator _FadeRoutine;
    private bool _IsInTransition;

    public bool IsInTransition
    {
        get { return _IsInTransition; }
    }

    private void Awake()
    {
        _Renderer = GetComponent<SpriteRenderer>();
    }

    public void StartScene()
    {
        Fade(Color.black, Color.clear);
    }

    public void EndScene()
    {
        Fade(Color.clear, Color.black);
    }

    /// <summary>
    /// Sets the colour at once and ends any fade.
    /// </summary>
    public void SetColor(Color color)
    {
        StopFade();
        _Renderer.color = color;
    }

    private void Fade(Color from, Color to)
    {
        // Stopping first keeps two routines from writing the colour at once.
        StopFade();
        _IsInTransition = true;
        _FadeRoutine = FadeRoutine(from, to);
        StartCoroutine(_FadeRoutine);
    }

    private void StopFade()
    {
        if (_FadeRoutine != null)
        {
            StopCoroutine(_FadeRoutine);
            _FadeRoutine = null;
        }
        _IsInTransition = false;
    }

    private IEnumerator FadeRoutine(Color from, Color to)
    {
        float elapsed = 0f;
        // Time is added after the yield, so the first frame shows the from colour exactly; a
        // FadeDuration of zero or less skips the loop and sets the to colour at once.
        while (elapsed < FadeDuration)
        {
            _Renderer.color = Color.Lerp(from, to, elapsed / FadeDuration);
            yield return null;
            elapsed += Time.deltaTime;
        }
        // The last lerp stops short of 1, so the end colour is set exactly here.
        _Renderer.color = to;
        _FadeRoutine = null;
        _IsInTransition = false;
    }
}
