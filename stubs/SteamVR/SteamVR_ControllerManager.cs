// Stand-in for the SteamVR plugin's SteamVR_ControllerManager (device SDK stand-in, see README).
using UnityEngine;

// Sits on the camera rig and names the two controller objects; the host builds the rig and sets them.
public class SteamVR_ControllerManager : MonoBehaviour
{
    public GameObject left;
    public GameObject right;
}
