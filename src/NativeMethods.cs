/*
 * Wraps the Win32 SetWindowPos call so a started program's window can be raised above all
 * non-topmost windows while keeping its position and size.
 */
namespace XtuUiLauncher
{
    using System;
    using System.Runtime.InteropServices;

    internal static class NativeMethods
    {
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        /// <summary>
        /// The special insert-after handle -1, which SetWindowPos takes as the topmost band.
        /// </summary>
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        /// <summary>Places the window above all non-topmost windows, neither moving nor sizing it.</summary>
        public static bool SetWindowTopMost(IntPtr hWnd) =>
            SetWindowPos(hWnd, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE);

        /// <summary>
        /// SetLastError keeps the Win32 error code for Marshal.GetLastWin32Error when the call
        /// returns false.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);
    }
}
