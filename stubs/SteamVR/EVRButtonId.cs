// Stand-in for the SteamVR plugin's Valve.VR.EVRButtonId (device SDK stand-in, see README).
namespace Valve.VR
{
    // Controller buttons by OpenVR id; the project reads the touchpad (Axis0) and the trigger (Axis1).
    public enum EVRButtonId
    {
        k_EButton_Axis0 = 32,
        k_EButton_Axis1 = 33,
    }
}
