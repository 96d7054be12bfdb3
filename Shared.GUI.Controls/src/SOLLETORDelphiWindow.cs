/*
 * Wraps an existing native window by its handle and, right after attaching, records its caption,
 * window and client sizes and its original style values, then rewrites those styles. The
 * constructor attaches the handle first because SetStyles reads through Handle. Six bits are
 * cleared in the value at index -16 and one in the value at index -20. Style and ExStyle keep the
 * values read before the change, and both are printed in hex to the console.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Shared.Interop.Delphi;

namespace Shared.GUI.Controls
{
    public class SOLLETORDelphiWindow : NativeWindow
    {
        public String Caption;
        private Size Size;
        public Size ClientSize;
        public Int32 ExStyle;
        public Int32 Style;

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr hWnd, out NativeWin32.RECT lpRect);

        public SOLLETORDelphiWindow(IntPtr hWnd)
        {
            AssignHandle(hWnd);
            SetStyles();
        }
        private void SetStyles()
        {
            if (Handle != IntPtr.Zero)
            {
                StringBuilder sb = new StringBuilder(256);

                // Caption stays null when the call returns 0.
                if (NativeWin32.GetWindowText(Handle, sb, 256) > 0)
					Caption = sb.ToString();

				NativeWin32.RECT windowRect = new NativeWin32.RECT();
				NativeWin32.RECT clientRect = new NativeWin32.RECT();

				NativeWin32.GetWindowRect(Handle, out windowRect);
				GetClientRect(Handle, out clientRect);

                Size = windowRect.Size;
                ClientSize = clientRect.Size;
                Int32 style = (Int32)NativeWin32.GetWindowLong(Handle, -16);

                Style = style;

                System.Console.WriteLine("Creating Window: " + Caption + " " + style.ToString("X"));

                style &= ~0x400000;
                style &= ~0x800000;
                style &= ~0x80000;
                style &= ~0x20000;
                style &= ~0x10000;
                style &= ~0x40000;

                NativeWin32.SetWindowLong(Handle, -16, style);

				int exStyle = (int)NativeWin32.GetWindowLong(Handle, -20);

				ExStyle = exStyle;

                System.Console.WriteLine("Creating Window: " + Caption + " " + exStyle.ToString("X"));

				exStyle &= ~0x40;

				NativeWin32.SetWindowLong(Handle, -20, exStyle);
			}
        }

        /// <summary>
        /// Passes every message through to base handling unchanged.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            
        }
    }
}
