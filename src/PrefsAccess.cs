/*
 * Gives one shared instance whose two indexers read and write PlayerPrefs by string key, ints and
 * floats apart. Nothing is cached here, so every read goes straight to PlayerPrefs and sees the
 * last write at once.
 */
using UnityEngine;

namespace _Scripts
{
    /// <summary>
    /// Saved values indexed by key, kept in PlayerPrefs; an unset key reads as 0.
    /// </summary>
    public class PrefsAccess
    {
        public static readonly PrefsAccess Instance = new PrefsAccess();

        public readonly IntPrefsAccess IntPrefs = new IntPrefsAccess();
        public readonly FloatPrefsAccess FloatPrefs = new FloatPrefsAccess();

        public class IntPrefsAccess
        {
            public int this[string key]
            {
                get => PlayerPrefs.GetInt(key, 0);
                set => PlayerPrefs.SetInt(key, value);
            }
        }

        public class FloatPrefsAccess
        {
            public float this[string key]
            {
                get => PlayerPrefs.GetFloat(key, 0f);
                set => PlayerPrefs.SetFloat(key, value);
            }
        }
    }
}
