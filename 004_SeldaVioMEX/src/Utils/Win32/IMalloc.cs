/*
 * COM import of the shell allocator obtained from SHGetMalloc; memory the shell returns, such as
 * PIDLs, is released through its Free, and the methods keep vtable order.
 */
using System;
using System.Runtime.InteropServices;

namespace SeldaVio.MEX.Utils.Win32
{
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
	 Guid("00000002-0000-0000-C000-000000000046")]
	internal interface IMalloc
	{
		[PreserveSig]
		IntPtr Alloc(uint cb);

		[PreserveSig]
		IntPtr Realloc(IntPtr pv, uint cb);

		[PreserveSig]
		void Free(IntPtr pv);

		[PreserveSig]
		uint GetSize(IntPtr pv);

		[PreserveSig]
		int DidAlloc(IntPtr pv);

		[PreserveSig]
		void HeapMinimize();
	}
}
