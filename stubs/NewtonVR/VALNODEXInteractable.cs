// Stand-in for NewtonVR's interactable, renamed VALNODEXInteractable by the project (device SDK stand-in, see README).
using UnityEngine;

namespace NewtonVR
{
    // An object a hand can hold (see VALNODEXHand.CurrentlyInteracting).
    public class VALNODEXInteractable : MonoBehaviour
    {
    }
}
