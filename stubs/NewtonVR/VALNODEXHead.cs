// Stand-in for NewtonVR's head, renamed VALNODEXHead by the project (device SDK stand-in, see README).
using UnityEngine;

namespace NewtonVR
{
    // Marks the headset object of the rig; the host moves its transform.
    public class VALNODEXHead : MonoBehaviour
    {
    }
}
