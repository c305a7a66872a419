using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's interface sounds, each an AudioSource named after the sound; plays them by name
/// while sound is on.
/// </summary>
public class AudioCollection : MonoBehaviour
{
    public static AudioCollection _instance;

    [SerializeField]
    private List<AudioSource> sounds = new List<AudioSource>();

    private void Awake()
    {
        _instance = this;
    }

    public void Play(string _soundName)
    {
        if (!ConfigGeneral.IsSoundEnabled)
        {
            return;
        }
        AudioSource sound = sounds.Find(s => s.name == _soundName);
        if (sound != null)
        {
            sound.Play();
        }
    }
}
