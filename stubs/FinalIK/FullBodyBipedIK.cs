// Stand-in for Final IK's RootMotion.FinalIK.FullBodyBipedIK: the game only turns the component on
// and off, so it is a plain MonoBehaviour (as in Final IK) with no solver.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class FullBodyBipedIK : MonoBehaviour
    {
    }
}
