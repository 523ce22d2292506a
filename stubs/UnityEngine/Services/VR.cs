// Stand-in for Unity 5's UnityEngine.VR (VRSettings, InputTracking, VRNode) (engine stand-in, see README).
// Plain values the host sets (no headset): the settings' setters and InputTracking.SetLocalPose.
using System.Collections.Generic;

namespace UnityEngine.VR
{
    public enum VRNode
    {
        LeftEye, RightEye, CenterEye, Head, LeftHand, RightHand
    }

    public static class VRSettings
    {
        public static bool enabled { get; set; }
        public static bool isDeviceActive { get; set; }
        public static string loadedDeviceName { get; set; } = "";
        public static float renderScale { get; set; } = 1f;
        public static int eyeTextureWidth { get; set; }
        public static int eyeTextureHeight { get; set; }
    }

    public static class InputTracking
    {
        private static readonly Dictionary<VRNode, Vector3> positions = new Dictionary<VRNode, Vector3>();
        private static readonly Dictionary<VRNode, Quaternion> rotations = new Dictionary<VRNode, Quaternion>();

        // Host API: the tracked pose of a node.
        public static void SetLocalPose(VRNode node, Vector3 position, Quaternion rotation)
        {
            positions[node] = position;
            rotations[node] = rotation;
        }

        public static Vector3 GetLocalPosition(VRNode node)
        {
            Vector3 p;
            return positions.TryGetValue(node, out p) ? p : Vector3.zero;
        }

        public static Quaternion GetLocalRotation(VRNode node)
        {
            Quaternion q;
            return rotations.TryGetValue(node, out q) ? q : Quaternion.identity;
        }
    }
}
