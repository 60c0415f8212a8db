// Stand-in for Joystick Pack's FloatingJoystick: the on-screen stick's input. The host sets
// Direction where a finger would drag the handle.
using UnityEngine;

public class FloatingJoystick : MonoBehaviour
{
    private Vector2 direction;

    // The stick's offset from its centre, at most 1 long (a drag past the rim is clamped).
    public Vector2 Direction
    {
        get
        {
            return direction;
        }
        set
        {
            float length = value.magnitude;
            direction = length > 1f ? value / length : value;
        }
    }
}
