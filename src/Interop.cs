/*
 * Declares the user32 calls and structures used to send window messages and to read or change a
 * window's scroll bar, with sequential layout so fields marshal in their declared order.
 */
namespace Ixronex.Common {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Windows user32 declarations that RichTextBox43 uses.
    /// </summary>
    internal static class Interop {
        [StructLayout(LayoutKind.Sequential)]
        public struct POINTL {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCROLLINFO {
            /// <summary>
            /// Windows requires cbSize to hold the structure's byte size before either scroll-info
            /// call, and fMask picks which other fields are read or written.
            /// </summary>
            public uint cbSize;
            public uint fMask;
            public int nMin;
            public int nMax;
            public uint nPage;
            public int nPos;
            public int nTrackPos;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetScrollInfo(IntPtr hWnd, int bar, ref SCROLLINFO scrollInfo);

        [DllImport("user32.dll")]
        public static extern int SetScrollInfo(IntPtr hWnd, int bar, ref SCROLLINFO scrollInfo, bool redraw);
    }
}
