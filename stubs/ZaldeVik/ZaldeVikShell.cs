// Stand-in for the ZaldeVik glasses SDK's shell helpers (renamed CastAR SDK; device SDK stand-in, see README).
namespace ZaldeVik
{
    public static class ZaldeVikShell
    {
        // Maps value from [inLow, inHigh] onto [outLow, outHigh] linearly.
        public static float MapRange(float value, float inLow, float inHigh, float outLow, float outHigh)
        {
            return outLow + (value - inLow) * (outHigh - outLow) / (inHigh - inLow);
        }
    }
}
