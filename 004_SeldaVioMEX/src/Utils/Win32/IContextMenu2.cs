/*
 * COM import of the shell's IContextMenu2 with raw HRESULT returns. The three IContextMenu methods
 * are listed first to match the vtable layout, followed by HandleMenuMsg, which passes menu
 * messages to the handler.
 */
using System;
using System.Runtime.InteropServices;

namespace SeldaVio.MEX.Utils.Win32
{
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
	Guid("000214f4-0000-0000-c000-000000000046")]
	internal interface IContextMenu2
	{
		[PreserveSig()]
		int QueryContextMenu(IntPtr hMenu, uint indexMenu, 
			uint idFirstCommand, uint idLastCommand, QueryContextMenuFlags flags);

		[PreserveSig()]
		int InvokeCommand(ref CMINVOKECOMMANDINFO ici);

		[PreserveSig()]
		int GetCommandString(uint idCommand, GetCommandStringFlags type, uint reserved, 
			IntPtr commandName, uint cchMax);

		[PreserveSig()]
		int HandleMenuMsg(uint message, IntPtr wParam, IntPtr lParam);
	}
}
