/*
 * Keeps the last GameManager to wake in a static field, with its serialized PersonalValues, and
 * vibrates the handheld device when asked.
 */
using System;
using UnityEngine;

namespace _Scripts
{
    /// <summary>
    /// Game-wide settings and the device feedback.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance;

        public PersonalValues PersonalValues;

        private void Awake()
        {
            Instance = this;
        }

        public void Vibrate()
        {
            Handheld.Vibrate();
        }
    }

    [Serializable]
    public class PersonalValues
    {
        public float jumpingDuration;
    }
}
