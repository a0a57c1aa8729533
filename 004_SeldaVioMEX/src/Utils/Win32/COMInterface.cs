using System;

namespace SeldaVio.MEX.Utils.Win32
{
	/// <summary>
	/// Class implementing IDisposable to dispose a COM interface
	/// </summary>
	internal class COMInterface: IDisposable
	{
		protected IUnknown iUnknown = null;

		/// <summary>
		/// Takes over one reference, so the caller must not release it again.
		/// </summary>
		protected COMInterface(IUnknown iUnknown)
		{
			this.iUnknown = iUnknown;
		}

		~COMInterface()
		{
			Dispose(false);
		}

		/// <summary>
		/// Disposes a given object
		/// </summary>
		/// <param name="disposing">Managed resources are released if this parameter is true</param>
		protected virtual void Dispose(bool disposing)
		{
			// Releases that reference at most once. A later Dispose or the finalizer finds null
			// and does nothing.
			lock (this)
			{
				// Cleanup unmanaged resources
				if (this.iUnknown != null)
				{
					WindowsAPI.FreeIUnknown(this.iUnknown);
					this.iUnknown = null;
				}
			}
		}

		/// <summary>
		/// Disposes this instance of the object
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
			Dispose(true);
		}
	}
}
