/*
 * Owns a COM task-memory block and frees it with FreeCoTaskMem on Dispose or finalization.
 * Afterwards the handle is zeroed, so later calls free nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace SeldaVio.MEX.Utils.Win32 {
	internal class ShellHandle : IDisposable {
		protected IntPtr handle = IntPtr.Zero;

		protected ShellHandle(IntPtr handle) {
			this.handle = handle;
		}

		~ShellHandle() {
			Dispose(false);
		}

		public IntPtr Handle {
			get {
				return this.handle;
			}
		}

		protected virtual void Dispose(bool disposing) {
			lock(this) {
				if(this.handle != IntPtr.Zero) {
					Marshal.FreeCoTaskMem(this.handle);
					this.handle = IntPtr.Zero;
				}
			}
		}

		public void Dispose() {
			GC.SuppressFinalize(this);
			Dispose(true);
		}
	}
}
