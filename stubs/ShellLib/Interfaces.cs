// Stand-in for ShellLib's COM interfaces of a shell extension (IShellExtInit, IContextMenu) and of
// the data object that carries Explorer's selection (IDataObject); ShellLib is not part of this
// source. The IIDs and the method order are Windows' own, with only the members the code calls.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ShellLib
{
	[ComImport]
	[Guid("000214E8-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IShellExtInit
	{
		[PreserveSig]
		uint Initialize(IntPtr pidlFolder, IntPtr lpdobj, uint hKeyProgID);
	}

	[ComImport]
	[Guid("000214E4-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IContextMenu
	{
		[PreserveSig]
		int QueryContextMenu(HMenu hMenu, int iMenu, int idCmdFirst, int idCmdLast, CMF uFlags);

		[PreserveSig]
		int InvokeCommand(IntPtr pici);

		void GetCommandString(int idCmd, uint uFlags, int pwReserved, StringBuilder commandString, int cchMax);
	}

	/// <summary>
	/// GetData is the first method of Windows' IDataObject, the only one the code calls.
	/// </summary>
	[ComImport]
	[Guid("0000010E-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IDataObject
	{
		[PreserveSig]
		int GetData(ref FORMATETC format, ref STGMEDIUM medium);
	}
}
