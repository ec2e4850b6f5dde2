/*
 * Pairs an AudioKey with an AudioSource and a volume. Initialize copies the source's current
 * volume into Volume, so it needs the source to be assigned first.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public struct AudioObject
{
    [SerializeField]
    private AudioKey key;

    [SerializeField]
    private AudioSource source;

    [SerializeField]
    private float volume;

    public AudioKey Key
    {
        get => key;
        set => key = value;
    }

    public AudioSource Source
    {
        get => source;
        set => source = value;
    }

    public float Volume
    {
        get => volume;
        set => volume = value;
    }

    public void Initialize()
    {
        Volume = Source.volume;
    }
}
