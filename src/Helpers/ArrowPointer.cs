using UnityEngine;

namespace _Scripts.Helpers
{
    public class ArrowPointer : MonoBehaviour
    {
        public Transform target;

        private void LateUpdate()
        {
            transform.LookAt(target);
            //Invert location effect of Vectors (Facing object works but arrow cannot find the target when it's behind) 
            Vector3 vec = transform.localEulerAngles;
            // Negating pitch and roll after LookAt leaves only the heading toward the target.
            vec.x *= -1;
            vec.z *= -1;
            transform.localEulerAngles = vec;
        }
    }
}
