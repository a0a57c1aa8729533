using System;
using System.Runtime.InteropServices;

namespace SeldaVio.MFR.WinApi
{
	/// <summary>
	/// Windows API functions used by the program.
	/// </summary>
	public class Functions
	{
		[DllImport("user32.dll")]
		public static extern bool PostMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);
	}
}
