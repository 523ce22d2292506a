// Stand-in for the ZaldeVik glasses SDK's Win32 types (renamed CastAR SDK; device SDK stand-in, see README).
namespace ZaldeVik.Win32
{
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
