/*
 * Moves the player from a floating joystick: each physics step reads the stick, eases an animation
 * value between 2 and 5, turns toward the input and moves the rigidbody forward. The working speed
 * and turn rate live in curSpeed and curRotSpeed. Update sets them from the base values or zeroes
 * them according to a shared pop-up flag, and a counter event can also zero them. A speed event
 * raises the base speed.
 */
using _Scripts.Enumerators;
using _Scripts.Helpers;
using _Scripts.Managers;
using _Scripts.Profiles.Counters;
using _Scripts.Profiles.ProductProfiles;
using _Scripts.Systems;
using UnityEngine;

namespace _Scripts.Systems.Player
{
    [RequireComponent(typeof(PlayerAnimation), typeof(Rigidbody))]
    public class PlayerMovement : MonoBehaviour
    {
        [SerializeField] private Rigidbody rb;
        [SerializeField] private float speed;
        [SerializeField] private float turnSpeed;
        [SerializeField] private float animLerpSpeed;
        [SerializeField] private float incrementAmount;
        [SerializeField] private PlayerAnimation playerAnimation;
        [SerializeField] private bool useSkewedInput;
        [SerializeField] private FloatingJoystick joystick;
        public Transform cashSpawnPos;
        private Vector3 input;
        private float curSpeed;
        private float curRotSpeed;
        private float animSpeed;

        private void Awake()
        {
            animSpeed = 2;
        }

        private void Start()
        {
            curRotSpeed = turnSpeed;
            curSpeed = speed;
        }

        private void SetMovement()
        {
            GatherInputs();
            if (input == Vector3.zero)
            {
                playerAnimation.PlayStrafeAnim(0);
                // Resets to 2 so the next walk starts again from the same low blend value.
                animSpeed = 2;
            }
            else
            {
                // Ramps the blend value by animLerpSpeed per second and clamps it at 5; with
                // animLerpSpeed 3 and a 0.02 s step it gains 0.06 each step, taking 50 steps (1 s)
                // to go from 2 to 5.
                if (animSpeed >= 5)
                {
                    animSpeed = 5;
                }
                else animSpeed += animLerpSpeed * Time.deltaTime;

                if (animSpeed >= 5) animSpeed = 5;
                    
                playerAnimation.PlayStrafeAnim(animSpeed);
            }
        }

        private void FixedUpdate()
        {
            SetMovement();
            Look();
            Move();
        }

        private void Update()
        {
            // A shared static flag decides each frame whether the player may move; true restores
            // both rates from the base values.
            if (!ProfitPopUpScript.isPlayerMoving)
            {
                {
                    StopMovement(ResourceType.None);
                }
            }
            else
            {
                ResumeMovement();
            }
        }

        private void Look()
        {
            if (input == Vector3.zero)
                return;

            // Turns by at most curRotSpeed degrees per physics step, so a zero curRotSpeed freezes
            // the facing.
            var rotation = Quaternion.LookRotation(input.ToIso(), Vector3.up);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, curRotSpeed);
        }

        private void Move()
        {
            // normalized.magnitude is 1 for any stick tilt and 0 at rest, so the player always
            // moves at full curSpeed along its facing, not along the stick direction;
            // Time.deltaTime here equals the fixed step.
            rb.MovePosition(transform.position + transform.forward * (input.normalized.magnitude * (curSpeed * Time.deltaTime)));
        }

        private void GatherInputs()
        {
            var joystickValues = joystick.Direction;
            input.x = joystickValues.x;
            input.z = joystickValues.y;
            // Stick x maps to world x and stick y to world z, with y kept at zero.
            input = new Vector3(input.x, 0, input.z);
        }

        private void OnEnable()
        {
            CounterHandler.OnPlayerHandlingCounter += StopMovement;
            EventsManager.OnIncrementSpeedPlayer += IncreaseSpeed;
        }
        
        private void OnDisable()
        {
            CounterHandler.OnPlayerHandlingCounter -= StopMovement;
            EventsManager.OnIncrementSpeedPlayer -= IncreaseSpeed;
        }

        public void StopMovement(ResourceType obj)
        {
            curSpeed = 0f;
            curRotSpeed = 0f;
        }
        
        public void ResumeMovement()
        {
            curSpeed = speed;
            curRotSpeed = turnSpeed;
        }

        /// <summary>
        /// Raises only the base speed; curSpeed picks it up the next time ResumeMovement runs.
        /// </summary>
        private void IncreaseSpeed() => speed += incrementAmount;
    }
}
