// Stand-in for NewtonVR's player rig, renamed VALNODEXPlayer by the project (device SDK stand-in, see README).
using UnityEngine;

namespace NewtonVR
{
    // The VR rig: the host builds it and sets the head and the two hands.
    public class VALNODEXPlayer : MonoBehaviour
    {
        public static VALNODEXPlayer Instance { get; private set; }

        public VALNODEXHead Head;
        public VALNODEXHand LeftHand;
        public VALNODEXHand RightHand;

        private void Awake()
        {
            Instance = this;
            if (Head == null)
            {
                Head = GetComponentInChildren<VALNODEXHead>();
            }
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
