using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the clips under Resources/Sounds, each effect on its own AudioSource so effects overlap.
/// The static calls do nothing when the scene has no SoundManager.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static readonly string SOUNDS_RESOURCES_PATH = "Sounds/";

    private static SoundManager _Instance;

    public AudioSource BackgroundMusic;
    public float FadeOutDuration = 1f;

    private List<AudioSource> _SoundEffects = new List<AudioSource>();

    private static SoundManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<SoundManager>();
            }
            return _Instance;
        }
    }

    public static void PlaySoundEffect(string name)
    {
        if (Instance != null)
        {
            Instance.Play(name, false);
        }
    }

    /// <summary>
    /// Plays the clip, looping when asked, and stops it after duration seconds.
    /// </summary>
    public static void PlaySoundEffectOneShot(string name, bool loop, float duration)
    {
        if (Instance != null)
        {
            Instance.StartCoroutine(Instance.StopAfter(Instance.Play(name, loop), duration));
        }
    }

    public static void StopSoundEffect(string name)
    {
        if (Instance != null)
        {
            foreach (AudioSource source in Instance._SoundEffects)
            {
                if (source.clip != null && source.clip.name == name)
                {
                    source.Stop();
                }
            }
        }
    }

    public static void StopAllSoundEffects()
    {
        if (Instance != null)
        {
            foreach (AudioSource source in Instance._SoundEffects)
            {
                source.Stop();
            }
        }
    }

    public static void StopBackgroundMusic(bool fadeOut)
    {
        if (Instance != null && Instance.BackgroundMusic != null)
        {
            if (fadeOut)
            {
                Instance.StartCoroutine(Instance.FadeOutMusic());
            }
            else
            {
                Instance.BackgroundMusic.Stop();
            }
        }
    }

    /// <summary>
    /// Takes a source that is not playing, or adds one.
    /// </summary>
    private AudioSource Play(string name, bool loop)
    {
        AudioSource source = _SoundEffects.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            _SoundEffects.Add(source);
        }
        source.clip = Resources.Load<AudioClip>(SOUNDS_RESOURCES_PATH + name);
        source.loop = loop;
        source.Play();
        return source;
    }

    private IEnumerator StopAfter(AudioSource source, float duration)
    {
        AudioClip clip = source.clip;
        yield return new WaitForSeconds(duration);
        // The source may have been taken by another effect since.
        if (source.clip == clip)
        {
            source.Stop();
        }
    }

    private IEnumerator FadeOutMusic()
    {
        float volume = BackgroundMusic.volume;
        while (BackgroundMusic.volume > 0f)
        {
            BackgroundMusic.volume = Mathf.Clamp(BackgroundMusic.volume - volume * Time.deltaTime / FadeOutDuration, 0f, 1f);
            yield return null;
        }
        BackgroundMusic.Stop();
    }
}
