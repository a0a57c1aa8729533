/*
 * Owns one GDI object handle and deletes it via DeleteObject on Dispose or finalization; zeroing
 * the handle under the lock makes later disposes do nothing.
 */
using System;

namespace SeldaVio.MEX.Utils.Win32
{
	internal class GdiHandle: IDisposable
	{
		protected IntPtr handle = IntPtr.Zero;
		
		protected GdiHandle(IntPtr handle)
		{
			this.handle = handle;
		}
		
		~GdiHandle()
		{
			Dispose(false);
		}

		public IntPtr Handle
		{
			get { return this.handle; }
		}
	
		protected virtual void Dispose(bool disposing)
		{
			lock (this)
			{
				if (this.handle != IntPtr.Zero)
				{
					WindowsAPI.DeleteObject(this.handle);
					this.handle = IntPtr.Zero;
				}
			}
		}


		public void Dispose()
		{
			GC.SuppressFinalize(this);
			Dispose(true);
		}
	}
}
