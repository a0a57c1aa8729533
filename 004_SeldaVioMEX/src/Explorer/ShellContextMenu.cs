/*
 * Builds a WinForms ContextMenu whose items are supplied by the shell's IContextMenu for a set of
 * items in a folder, and runs the chosen shell command. Construction asks the folder for the COM
 * object, then lets it fill this menu's handle with IDs from FIRST_COMMAND to LAST_COMMAND. The
 * owner window must forward draw, measure, popup and WM_COMMAND messages to HandleMenuMessage. An
 * in-range command goes back to the shell as an offset, except the rename ID, which raises
 * RenameCommandInvoked instead. Dispose releases the COM objects.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using SeldaVio.MEX.Utils.Win32;

namespace SeldaVio.MEX.Explorer {
	[ToolboxItem(false)]
	internal class ShellContextMenu : ContextMenu {
		internal const int FIRST_COMMAND = 20000;
		internal const int LAST_COMMAND = 21000;
		public event EventHandler RenameCommandInvoked;

		IContextMenu iContextMenu = null;
		IContextMenu2 iContextMenu2 = null;

		int lastCommand = 0;
		IntPtr hOwner = IntPtr.Zero;
		private IntPtr hOldWinProc = IntPtr.Zero;

		private bool mShowRenameCommand = true;

		internal ShellContextMenu(ShellIFolder folder, IntPtr[] PIDListArr, bool ShowRenameCommand) {
			this.mShowRenameCommand = ShowRenameCommand;
			Initialize(folder, PIDListArr);
		}

		private void Initialize(ShellIFolder folder, IntPtr[] PIDListArr) {
			// Interface ID passed to GetUIObjectOf for the requested menu object.
			Guid guIContextMenu = new Guid(
				0x000214E4, 0x0000, 0x0000,
				0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46
			);

			folder.GetUIObjectOf(
				IntPtr.Zero, (uint)PIDListArr.Length, ref PIDListArr,
				guIContextMenu, out iContextMenu
			);

			if(iContextMenu == null) throw new Exception("Could not get IContextMenu object");

			// Handlers that lack IContextMenu2 make the cast fail. iContextMenu2 then stays null
			// and owner-draw messages are ignored.
			try {
				iContextMenu2 = (IContextMenu2)iContextMenu;
			}
			catch { }

			QueryContextMenu();
		}

		~ShellContextMenu() {
			this.Dispose();
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);

			if(iContextMenu2 != null) Marshal.ReleaseComObject(iContextMenu2);
			if(iContextMenu != null) Marshal.ReleaseComObject(iContextMenu);
		}

		private void InvokeCommand(IntPtr lpVerb) {
			if(iContextMenu == null) return;

			CMINVOKECOMMANDINFO invoke;
			invoke = new CMINVOKECOMMANDINFO();
			invoke.cbSize = (uint)Marshal.SizeOf(typeof(CMINVOKECOMMANDINFO));
			invoke.hwnd = hOwner;
			invoke.nShow = ShowWindowStyles.SW_SHOWNORMAL;
			invoke.lpVerb = lpVerb;

			iContextMenu.InvokeCommand(ref invoke);
		}

		public void InvokeCommand(int commandID) {
			// The shell numbers its verbs from zero, so command 20005 becomes MAKEINTRESOURCE(5).
			IntPtr lpVerb = (IntPtr)WindowsAPI.MAKEINTRESOURCE(commandID - ShellContextMenu.FIRST_COMMAND);
			InvokeCommand(lpVerb);
		}

		public void InvokeCommand(string command) {
			// The string verb is marshaled as ANSI and freed after the call returns.
			IntPtr lpVerb = Marshal.StringToHGlobalAnsi(command);
			InvokeCommand(lpVerb);
			Marshal.FreeHGlobal(lpVerb);
		}

		private void QueryContextMenu() {
			QueryContextMenuFlags flags = QueryContextMenuFlags.CMF_NORMAL | QueryContextMenuFlags.CMF_EXPLORE;
			// Rename is offered only when the constructor asked for it.
			if(this.mShowRenameCommand) {
				flags |= QueryContextMenuFlags.CMF_CANRENAME;
			}

			int result =
				iContextMenu.QueryContextMenu(Handle, 0, FIRST_COMMAND, LAST_COMMAND, flags);

			// The low word of the result is one past the highest offset used. A code of 12 gives
			// 20000 + 12 - 1 = 20011.
			lastCommand = FIRST_COMMAND + WindowsAPI.HRESULT_CODE(result) - 1;
		}

		public void HandleMenuMessage(uint message, IntPtr wParam, IntPtr lParam) {
			if(iContextMenu2 != null)
				iContextMenu2.HandleMenuMsg(message, wParam, lParam);
		}

		public void HandleMenuMessage(ref System.Windows.Forms.Message message) {
			switch(message.Msg) {
				case (int)Msg.WM_DRAWITEM:
				case (int)Msg.WM_MEASUREITEM:
				case (int)Msg.WM_INITMENUPOPUP:
					HandleMenuMessage(
						(uint)message.Msg, message.WParam, message.LParam
					);
					break;
				case (int)Msg.WM_COMMAND:
					int Command = message.WParam.ToInt32();
					// Rename is not passed to the shell; subscribers handle it instead.
					if(Command == FIRST_COMMAND + (int)KnownIDs.RenameID) {
						if(this.RenameCommandInvoked != null)
							this.RenameCommandInvoked(this, EventArgs.Empty);
					} else {
						// IDs outside the shell's range belong to other menu items and are left
						// alone.
						if(Command < ShellContextMenu.FIRST_COMMAND) break;
						if(Command > ShellContextMenu.LAST_COMMAND) break;
						InvokeCommand(Command);
					}
					break;
				default:
					break;
			}
		}

		private void Release() {
		}
	}
}
