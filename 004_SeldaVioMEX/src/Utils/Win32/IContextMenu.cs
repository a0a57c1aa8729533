using System;
using System.Runtime.InteropServices;

namespace SeldaVio.MEX.Utils.Win32
{
	///<summary>
	/// Using this interface you can populate menus, invoke querycommand, and modify the menus.
	///<br>Search for IContextMenu in MSDN for info.</br>
	///</summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
	Guid("000214e4-0000-0000-c000-000000000046")]
	internal interface IContextMenu
	{
		/// <summary>
		/// On success, HRESULT_CODE of the result is the highest offset used plus one. A chosen
		/// command is later invoked by its offset from idFirstCommand. cchMax in GetCommandString
		/// counts characters.
		/// </summary>
		[PreserveSig()]
		int QueryContextMenu(IntPtr hMenu, uint indexMenu, uint idFirstCommand, 
			uint idLastCommand, QueryContextMenuFlags flags);

		[PreserveSig()]
		int InvokeCommand(ref CMINVOKECOMMANDINFO ici);

		[PreserveSig()]
		int GetCommandString(uint idCommand, uint type, uint reserved, IntPtr commandName, 
			uint cchMax);
	}
}
