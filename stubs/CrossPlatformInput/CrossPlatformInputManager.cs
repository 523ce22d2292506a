// Stand-in for Unity Standard Assets' UnityStandardAssets.CrossPlatformInput namespace, which
// MetaverseLauncher imports without using a member of it.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
    }
}
