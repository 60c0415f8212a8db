using System;
using UnityEngine;

namespace _Scripts.Helpers
{
    /// <summary>
    /// One named sound of AudioManager; the source is made for it in AudioManager.Awake.
    /// </summary>
    [Serializable]
    public class Sounds
    {
        public string name;
        public AudioClip clip;
        [Range(0f, 1f)] public float volume = 1f;
        [Range(0.1f, 3f)] public float pitch = 1f;
        public bool loop;
        [HideInInspector] public AudioSource source;
    }
}
