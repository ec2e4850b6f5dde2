using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by key and its music track, at the volumes chosen in the options; it
/// lives for the whole game through DontDestroyOnLoad.
/// </summary>
public class AudioController : MonoBehaviour
{
    private static AudioController instance;

    [SerializeField]
    private List<AudioObject> sounds;

    [SerializeField]
    private AudioSource track;

    [SerializeField]
    private float trackVolume;

    /// <summary>
    /// Set by Initialize, so the static calls do nothing until the sounds' base volumes are kept.
    /// </summary>
    public static AudioController Instance { get => instance; set => instance = value; }
    public List<AudioObject> Sounds { get => sounds; set => sounds = value; }
    public AudioSource Track { get => track; set => track = value; }
    public float TrackVolume { get => trackVolume; set => trackVolume = value; }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Initialize()
    {
        // AudioObject is a struct, so each one is taken out, initialized and put back.
        for (int i = 0; i < Sounds.Count; i++)
        {
            AudioObject sound = Sounds[i];
            sound.Initialize();
            Sounds[i] = sound;
        }

        TrackVolume = Track.volume;
        Instance = this;

        Track.Play();
        Refresh();

        LoaderController.Instance.AudioReady = true;
    }

    public static void PlaySound(AudioKey key)
    {
        if (Instance == null)
        {
            return;
        }

        for (int i = 0; i < Instance.Sounds.Count; i++)
        {
            if (Instance.Sounds[i].Key == key)
            {
                Instance.Sounds[i].Source.Play();
                return;
            }
        }
    }

    /// <summary>
    /// Applies the options' volumes: each sound at its base volume times SoundVolume, the track at
    /// its base volume times MusicVolume.
    /// </summary>
    public static void Refresh()
    {
        if (Instance == null)
        {
            return;
        }

        for (int i = 0; i < Instance.Sounds.Count; i++)
        {
            Instance.Sounds[i].Source.volume = Instance.Sounds[i].Volume * Options.Instance.SoundVolume;
        }

        Instance.Track.volume = Instance.TrackVolume * Options.Instance.MusicVolume;
    }

    public static void PauseTrack()
    {
        if (Instance != null)
        {
            Instance.Track.Pause();
        }
    }

    public static void ResumeTrack()
    {
        if (Instance != null)
        {
            Instance.Track.UnPause();
        }
    }
}
