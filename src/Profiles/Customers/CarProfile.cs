/*
 * Drives a drive-through car forward every physics step and sends it back once it has been served.
 * Until StartMoving runs, the car eases toward a stop while another car is close ahead and
 * otherwise eases back to moveSpeed. After StartMoving it shows one of two looks, drives at full
 * moveSpeed and turns around once. A Bounds trigger takes it off the manager's list and returns it
 * to the pool.
 */
using System.Collections;
using Cinemachine;
using DG.Tweening;
using _Scripts.Managers;
using Lean.Pool;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace _Scripts.Profiles.Customers
{
    public class CarProfile : MonoBehaviour
    {
        public bool isServed;
        
        [SerializeField] private Transform carCheckingPos;
        [SerializeField] private GameObject[] graphics;
        [SerializeField] private LayerMask carLayer;
    
        [SerializeField] private float moveSpeed;
        [SerializeField] private float turnDelay;
        [SerializeField] private float checkingDistance;
        
        private float curSpeed;
        private bool turnTaken;
        private bool hasReached;

        private void Start()
        {
            // Each car gets its own starting speed between moveSpeed-3 and moveSpeed, for example
            // 7 to 10 when moveSpeed is 10.
            curSpeed = Random.Range(moveSpeed-3, moveSpeed);
        }

        private void LateUpdate()
        {
            if (!hasReached)
            {
                if (Physics.Raycast(carCheckingPos.position, carCheckingPos.forward, out var hit,
                        checkingDistance,
                        carLayer))
                {
                    // The blend factor 0.5*deltaTime closes about 0.8% of the gap per frame at 60
                    // fps, so a car at 10 slows to about 9.92 in one frame instead of stopping at
                    // once.
                    curSpeed = Mathf.Lerp(curSpeed, 0, 0.5f * Time.deltaTime);
                }
                else
                {
                    curSpeed = Mathf.Lerp(curSpeed, moveSpeed, 0.5f * Time.deltaTime);
                }
            }
        }
    
        private void FixedUpdate()
        {
            if (!hasReached)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step.
                transform.position += transform.forward * curSpeed * Time.deltaTime;
            }
            else
            {
                transform.position += transform.forward * moveSpeed * Time.deltaTime;
            }
        }
    
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("MainCamera") && hasReached)
            {
                CameraHandler.instance.ChangeCameraDistance(7, 0.5f);
            }
            if (other.gameObject.CompareTag("Bounds"))
            {
                // Both flags are cleared, so a reused instance slows for traffic again and can
                // turn again.
                turnTaken = false;
                hasReached = false;
                DriveThruCustomerManager.Instance.cars.Remove(this);
                this.gameObject.SetActive(false);
                LeanPool.Despawn(this.gameObject);
            }
        }

        public void StartMoving()
        {
            var useFirst = Random.Range(0, 2) == 0;

            foreach (var graphic in graphics)
            {
                // Only graphics[0] or only graphics[1] stays active, so the array needs at least
                // two entries.
                graphic.SetActive(useFirst ? graphic == graphics[0] : graphic == graphics[1]);
            }
            
            hasReached = true;

            StartCoroutine(WaitForMoving());
        }
        
        IEnumerator WaitForMoving()
        {
            yield return new WaitForSeconds(Random.Range(0.5f, 1.75f));

            // If StartMoving runs again before the car leaves, this stops a second half-turn.
            if (turnTaken) yield break;
            
            this.transform.DORotate(this.transform.rotation.eulerAngles + new Vector3(0, 180, 0),
                turnDelay);
                    
            turnTaken = true;
        }
    }
}
