/*
 * COM import of IUnknown, the base declared for IShellFolder and the type FreeIUnknown casts to.
 */
using System;
using System.Runtime.InteropServices;

namespace SeldaVio.MEX.Utils.Win32
{
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), 
	 Guid("00000000-0000-0000-c000-000000000046")]
	internal interface IUnknown
	{
		[PreserveSig]
		IntPtr QueryInterface(Guid riid, out IntPtr pVoid);

		[PreserveSig]
		IntPtr AddRef();

		[PreserveSig]
		IntPtr Release();
	}
}
