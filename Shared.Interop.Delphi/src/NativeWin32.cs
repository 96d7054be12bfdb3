/*
 * Declares the user32 calls used to embed host windows. They read a window's text, rectangle and
 * style, change its style and parent, create and destroy MDI child windows, and pass on their
 * unhandled messages.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace Shared.Interop.Delphi
{
    /// <summary>
    /// user32-Aufrufe zum Einbetten von Fenstern des Delphi-Hosts.
    /// </summary>
    public static class NativeWin32
    {
        /// <summary>
        /// Indices for GetWindowLong and SetWindowLong: -16 selects the window style, -20 the
        /// extended style.
        /// </summary>
        public const int GWL_STYLE = -16;
        public const int GWL_EXSTYLE = -20;

        /// <summary>
        /// A delegate handed to native code must stay referenced for as long as the window can call
        /// it.
        /// </summary>
        public delegate IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Sequential layout with four ints in this order matches the Win32 RECT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public Size Size
            {
                // For example, Left 10 and Right 110 give a width of 100.
                get { return new Size(Right - Left, Bottom - Top); }
            }
        }

        /// <summary>
        /// nMaxCount counts the terminating null, so the StringBuilder needs at least that
        /// capacity; the call returns the number of characters copied, 0 if there is none.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// This overload takes a pointer-sized value, such as a window procedure.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// An MDI child's window procedure passes the messages it does not handle here rather than
        /// to DefWindowProcW.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr DefMDIChildProcW(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr DefWindowProcW(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// hWndParent must be the MDI client window; a zero handle means the window was not
        /// created.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateMDIWindowW(string lpClassName, string lpWindowName, uint dwStyle,
            int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hInstance, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool DestroyWindow(IntPtr hWnd);
    }
}
