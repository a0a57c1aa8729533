/*
 * Gives a ListView the system image lists, so icon indices from ShellIDList.GetIconIndex can be
 * shown directly. GetSystemImageListHandle asks SHGetFileInfo for the desktop with
 * SHGFI_SYSICONINDEX, whose return value is the image list handle, then frees the desktop ID list
 * through ShellIDList.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SeldaVio.MEX.Utils.Win32;

namespace SeldaVio.MEX.Explorer {
	sealed class ShellTools {
		internal static IntPtr GetSystemImageListHandle(ShellFileInfoFlags IconSize) {
			SHFILEINFO shfi = new SHFILEINFO();
			ShellFileInfoFlags uFlags = ShellFileInfoFlags.SHGFI_SYSICONINDEX | IconSize;
			IntPtr pidlDesktopFolder;

			WindowsAPI.SHGetSpecialFolderLocation(IntPtr.Zero, (uint)SpecialFolder.Desktop, out pidlDesktopFolder);
			IntPtr result = WindowsAPI.SHGetFileInfo(
				pidlDesktopFolder,
				0,
				out shfi,
				(uint)Marshal.SizeOf(shfi),
				uFlags
			);

			// The ID list is freed before the result is checked, so the failure path does not leak
			// it.
			ShellIDList desktop = new ShellIDList(pidlDesktopFolder, IntPtr.Zero);
			desktop.Dispose();

			if(result == IntPtr.Zero) {
				throw new Exception("GetSystemImageListHandle failed");
			} else {
				return result;
			}
		}

		/// <summary>
		/// The small list serves the small-icon views and the large list serves icon view. Either
		/// lookup can throw before its message is sent.
		/// </summary>
		internal static void SetListViewImageLists(ListView lv) {
			WindowsAPI.SendMessage(
				new System.Runtime.InteropServices.HandleRef(null, lv.Handle),
				WindowsAPI.LVM_SETIMAGELIST,
				WindowsAPI.LVSIL_SMALL,
				new System.Runtime.InteropServices.HandleRef(
					null, GetSystemImageListHandle(ShellFileInfoFlags.SHGFI_SMALLICON)
				)
			);

			WindowsAPI.SendMessage(
				new System.Runtime.InteropServices.HandleRef(null, lv.Handle),
				WindowsAPI.LVM_SETIMAGELIST,
				WindowsAPI.LVSIL_NORMAL,
				new System.Runtime.InteropServices.HandleRef(
					null, GetSystemImageListHandle(ShellFileInfoFlags.SHGFI_LARGEICON)
				)
			);
		}
	}
}
