using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Resources;


using Shared.Interop.Delphi;
using Shared.Bl.Common;
using System.Security.Permissions;
using Shared.BL.SOLLETOR;


namespace Shared.GUI.Controls
{
	/// <summary>
	/// Owns a native MDI window made by CreateMDIWindowW; Dispose destroys it and clears the
	/// handle.
	/// </summary>
	public class SOLLETORCustomWindow: IDisposable
		{
			NativeWin32.WndProc newWndProc;
			IntPtr oldWndProc = IntPtr.Zero;
			IntPtr m_hwnd;

			public SOLLETORCustomWindow(string class_name, IntPtr parent)
			{
				// Null and empty class names are rejected before any native call is made.
				if (class_name==null)
					
				{
					throw new Exception("class_name is null");
				}
				if (class_name==string.Empty)
				{
					throw new Exception("class_name is empty");
				}

				
				newWndProc = new NativeWin32.WndProc(CustomWndProc);
				
			
				m_hwnd=NativeWin32.CreateMDIWindowW(class_name,
					"rr",
					// WS_CHILD | WS_VISIBLE | WS_CLIPSIBLINGS | WS_CLIPCHILDREN | WS_CAPTION | WS_SYSMENU | WS_MINIMIZEBOX
					0x56CA0000u,

					0, 0, 500, 500,
					parent,
					IntPtr.Zero,
					IntPtr.Zero
					);
			}

		
			/// <summary>
			/// Sends every message to default window handling.
			/// </summary>
			static IntPtr CustomWndProc(IntPtr hWnd, int msg,
				IntPtr wParam, IntPtr lParam)
			{
				return NativeWin32.DefWindowProcW(hWnd, msg, wParam, lParam);
			}
			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}


			private void Dispose(bool disposing)
			{
				// Zeroing the handle makes a second Dispose do nothing.
				if (m_hwnd != IntPtr.Zero)
				{
					NativeWin32.DestroyWindow(m_hwnd);					
					m_hwnd = IntPtr.Zero;
				}
			}
		}
}
