// Stand-in for the Unity engine (UnityEngine.Handheld): the device's vibration, printed as a line.
using System;

namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("[device] vibrate");
        }
    }
}
