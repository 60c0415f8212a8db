/*
 * Drives the player Animator's "move" float, hashed once, from a blend value that the movement
 * code supplies.
 */
using UnityEngine;
using _Scripts.Enumerators;

namespace _Scripts.Systems.Player
{
    public class PlayerAnimation : MonoBehaviour
    {
        private static readonly int Move = Animator.StringToHash("move");
        [SerializeField] private Animator playerAnim;
        
        public void PlayStrafeAnim(float value)
        {
            playerAnim.SetFloat(Move, value);
        }
    }
}
