// Project's own (missing from the first commit), written from its caller WindowframeMediator:
// the Win32 calls (user32.dll) behind the hall's own window frame: finding windows, moving,
// minimising, the cursor position, and WM_COPYDATA to the companion light window.
// These are Windows calls; elsewhere they answer as Windows does when there is no such window.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace GameHall
{
	public static class WindowsOpeator
	{
		public enum SWP_FLAGS : uint
		{
			SWP_NOSIZE = 0x0001,
			SWP_NOMOVE = 0x0002,
			SWP_NOZORDER = 0x0004,
			SWP_FRAMECHANGED = 0x0020,
			SWP_SHOWWINDOW = 0x0040,
		}

		public enum ShowWindowEnum : uint
		{
			Minimize = 6,
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct COPYDATASTRUCT
		{
			public IntPtr dwData;
			public int cbData;
			[MarshalAs(UnmanagedType.LPStr)]
			public string lpData;
		}

		const int WM_COPYDATA = 0x004A;
		const int GWL_STYLE = -16;
		const int WS_CAPTION = 0x00C00000;
		const int WS_THICKFRAME = 0x00040000;

		/// <summary>
		/// Whether user32 is there; elsewhere each call answers as Windows does when there is no such
		/// window (no handle, nothing moved), so that the callers take their own path.
		/// </summary>
		static readonly bool hasUser32 = Environment.OSVersion.Platform == PlatformID.Win32NT;

		public static int FindWindow(string lpClassName, string lpWindowName)
		{
			return hasUser32 ? User32.FindWindow(lpClassName, lpWindowName) : 0;
		}

		public static IntPtr GetForegroundWindow()
		{
			return hasUser32 ? User32.GetForegroundWindow() : IntPtr.Zero;
		}

		public static bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags)
		{
			return hasUser32 && User32.SetWindowPos(hWnd, hWndInsertAfter, X, Y, cx, cy, uFlags);
		}

		public static bool ShowWindow(IntPtr hWnd, uint nCmdShow)
		{
			return hasUser32 && User32.ShowWindow(hWnd, nCmdShow);
		}

		public static bool GetCursorPos(out Point lpPoint)
		{
			lpPoint = Point.Empty;
			return hasUser32 && User32.GetCursorPos(out lpPoint);
		}

		public static bool GetWindowRect(IntPtr hWnd, ref RECT lpRect)
		{
			return hasUser32 && User32.GetWindowRect(hWnd, ref lpRect);
		}

		static class User32
		{
			[DllImport("user32.dll")]
			public static extern int FindWindow(string lpClassName, string lpWindowName);

			[DllImport("user32.dll")]
			public static extern IntPtr GetForegroundWindow();

			[DllImport("user32.dll")]
			public static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

			[DllImport("user32.dll")]
			public static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow);

			[DllImport("user32.dll")]
			public static extern bool GetCursorPos(out Point lpPoint);

			[DllImport("user32.dll")]
			public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

			[DllImport("user32.dll")]
			public static extern int SendMessage(int hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);

			[DllImport("user32.dll")]
			public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

			[DllImport("user32.dll")]
			public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
		}

		/// <summary>
		/// Sends the text to the window as WM_COPYDATA.
		/// </summary>
		public static int SendMessageToWinform(int hWnd, COPYDATASTRUCT data)
		{
			return hasUser32 ? User32.SendMessage(hWnd, WM_COPYDATA, 0, ref data) : 0;
		}

		/// <summary>
		/// Takes the system caption and border off the game window, whose frame the hall draws
		/// itself (close, minimise, drag).
		/// </summary>
		public static void Create()
		{
			if (!hasUser32) return;
			IntPtr hWnd = GetForegroundWindow();
			int style = User32.GetWindowLong(hWnd, GWL_STYLE);
			User32.SetWindowLong(hWnd, GWL_STYLE, style & ~WS_CAPTION & ~WS_THICKFRAME);
			SetWindowPos(hWnd, 0, 0, 0, 0, 0, (uint)(SWP_FLAGS.SWP_NOMOVE | SWP_FLAGS.SWP_NOSIZE | SWP_FLAGS.SWP_NOZORDER | SWP_FLAGS.SWP_FRAMECHANGED));
		}
	}
}
