// Stand-in for the CastAR glasses SDK's Win32 window helpers (device SDK stand-in, see README).
using System;
using System.Collections.Generic;

namespace CastAR
{
    // Windows as plain records: a window's rect is what SetWindowPos last gave it (a window never
    // placed has an empty rect), and window longs are kept per handle and index.
    public static class Win32
    {
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        public static IntPtr DesktopWindow = new IntPtr(0x10010);

        private static readonly Dictionary<IntPtr, RECT> windowRects = new Dictionary<IntPtr, RECT>();
        private static readonly Dictionary<KeyValuePair<IntPtr, int>, IntPtr> windowLongs = new Dictionary<KeyValuePair<IntPtr, int>, IntPtr>();

        public static IntPtr GetDesktopWindow()
        {
            return DesktopWindow;
        }

        public static bool GetWindowRect(IntPtr hWnd, out RECT rect)
        {
            return windowRects.TryGetValue(hWnd, out rect);
        }

        public static IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            KeyValuePair<IntPtr, int> key = new KeyValuePair<IntPtr, int>(hWnd, nIndex);
            IntPtr previous;
            windowLongs.TryGetValue(key, out previous);
            windowLongs[key] = dwNewLong;
            return previous;
        }

        public static bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags)
        {
            windowRects[hWnd] = new RECT { left = x, top = y, right = x + cx, bottom = y + cy };
            return true;
        }

        public static bool RedrawWindow(IntPtr hWnd, ref RECT lprcUpdate, IntPtr hrgnUpdate, uint flags)
        {
            return true;
        }
    }
}
