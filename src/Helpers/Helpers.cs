using UnityEngine;

namespace _Scripts.Helpers
{
    public static class Helpers
    {
        /// <summary>
        /// A 45 degree turn about Y: (0,0,1) maps to about (0.71,0,0.71).
        /// </summary>
        private static readonly Matrix4x4 _isoMatrix = Matrix4x4.Rotate(Quaternion.Euler(0, 45, 0));

        //From a vector3 in world "spaced" coordinates to a "isometric" projection
        public static Vector3 ToIso(this Vector3 input) => _isoMatrix.MultiplyPoint3x4(input);
    }
}
