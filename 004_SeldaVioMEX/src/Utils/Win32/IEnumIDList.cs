/*
 * COM import of the shell's item ID list enumerator; Next has one IntPtr slot, so it returns one
 * PIDL per call and S_FALSE when none remain.
 */
using System;
using System.Runtime.InteropServices;

namespace SeldaVio.MEX.Utils.Win32
{
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
	Guid("000214f2-0000-0000-c000-000000000046")]
	internal interface IEnumIDList
	{
		[PreserveSig()]
		int Next(uint count, out IntPtr idList, out uint fetched);

		[PreserveSig()]
		int Skip(uint count);

		[PreserveSig()]
		int Reset();

		[PreserveSig()]
		int Clone(ref IEnumIDList list);
	}
}
