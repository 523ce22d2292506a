// Stand-in for Vuforia's CameraDevice (device SDK stand-in, see README).
using System.Collections.Generic;

namespace Vuforia
{
    // The device camera. The host says which focus modes it accepts (all, by default); a refused
    // mode leaves the current one unchanged.
    public class CameraDevice
    {
        public enum FocusMode
        {
            FOCUS_MODE_NORMAL,
            FOCUS_MODE_CONTINUOUSAUTO,
        }

        private static readonly CameraDevice instance = new CameraDevice();

        public static CameraDevice Instance
        {
            get { return instance; }
        }

        public List<FocusMode> SupportedFocusModes = new List<FocusMode> { FocusMode.FOCUS_MODE_NORMAL, FocusMode.FOCUS_MODE_CONTINUOUSAUTO };

        public FocusMode CurrentFocusMode { get; private set; }

        public bool SetFocusMode(FocusMode mode)
        {
            if (!SupportedFocusModes.Contains(mode))
            {
                return false;
            }
            CurrentFocusMode = mode;
            return true;
        }
    }
}
