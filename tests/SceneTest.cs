using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test loads the example's restaurant into a fresh world, as the game starts it.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected SceneTest(bool load = true)
        {
            Host.Reset();
            if (!load) return;
            Restaurant.Build();
            Host.Step();
        }

        public void Dispose() => Host.Reset();

        protected static T Find<T>() where T : Component => Restaurant.Find<T>();

        protected static GameObject Named(string name) => Restaurant.Named(name);

        protected static int Cash => int.Parse(Restaurant.CashText.text);

        /// <summary>
        /// The joystick held for that long, then let go for a frame.
        /// </summary>
        protected static void Walk(float x, float z, float seconds)
        {
            Restaurant.Joystick.Direction = new Vector2(x, z);
            Host.Run(seconds);
            Restaurant.Joystick.Direction = Vector2.zero;
            Host.Step();
        }

        /// <summary>
        /// Puts the player at a spot, as a walk there would, and runs the frames.
        /// </summary>
        protected static void StandAt(string spot, float seconds)
        {
            Find<_Scripts.Systems.Player.PlayerMovement>().transform.position = Named(spot).transform.position;
            Host.Run(seconds);
        }

        /// <summary>
        /// What the game printed while the action ran.
        /// </summary>
        protected static string Output(Action action)
        {
            var before = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(before);
            }

            return writer.ToString();
        }
    }
}
