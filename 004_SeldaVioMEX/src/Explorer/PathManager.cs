/*
 * Tracks the current and previous folder in two modes. While no window handle is set, Path and
 * PathID only store strings. Assigning a non-zero WindowHandle resolves the stored string into a
 * ShellIFolder, falls back to the desktop if that fails, and then clears both strings. After that,
 * setting Path or PathID resolves the string at once and throws PathNotFoundException on failure.
 * CurrentFolder raises CurrentFolderChanged only when the new folder's ID list differs from the
 * old one.
 */
using System;
using System.IO;
using SeldaVio.MEX.Utils.Win32;

namespace SeldaVio.MEX.Explorer
{
	/// <summary>
	/// The message carries the string that could not be resolved. The constructors are internal, so
	/// only this assembly creates it.
	/// </summary>
	public class PathNotFoundException : Exception {
		internal PathNotFoundException(string msg) : base(msg) { }
		internal PathNotFoundException(string msg, Exception InnerException) : base(msg, InnerException) { }
	}

	internal class PathManager {
		private IntPtr hWnd = IntPtr.Zero;

		private string mPreLoadPath = null;
		private string mPreLoadPathID = null;

		private ShellIFolder mCurFolder = null;
		private ShellIFolder mPrevFolder = null;

		public event EventHandler CurrentFolderChanged;

		public PathManager() {
		}

		public bool IsPreLoad {
			get { return (WindowHandle == IntPtr.Zero); }
		}

		/// <summary>
		/// The catch-all turns any lookup failure into false, which lets the Path setter go on to
		/// its next strategy.
		/// </summary>
		private bool SetPathFromParsingDisplayName(string ParsingDisplayName) {
			try {
				CurrentFolder = ShellIFolder.FromParsingDisplayName(hWnd, ParsingDisplayName);
				return true;
			}
			catch {
				return false;
			}
		}

		private bool SetPathFromSpecialFolderName(string SpecialFolderName) {
			try {
				CurrentFolder = ShellIFolder.FromSpecialFolderName(hWnd, SpecialFolderName);
				return true;
			}
			catch {
				return false;
			}
		}

		private bool PreLoadPathValid {
			// Tests for null only, so an empty string counts as a stored path. PathIDValid, by
			// contrast, rejects empty strings.
			get { return !(mPreLoadPath == null); }
		}

		private bool PreLoadPathIDValid {
			get { return (mPreLoadPathID != null && mPreLoadPathID != String.Empty); }
		}

		public string Path {
			get {
				if(IsPreLoad) {
					return mPreLoadPath;
				} else {
					if(CurrentFolder == null) throw new Exception("CurrentFolder is not set");

					return CurrentFolder.GetFullName();
				}
			}
			// In preload mode, Path and PathID are mutually exclusive: setting one clears the
			// other, so the value set last wins.
			set {
				if(IsPreLoad) {
					mPreLoadPath = value;
					mPreLoadPathID = null;
				} else {
					// Tries the parsing display name first, then the special folder name, and
					// throws only if both fail.
					if(this.SetPathFromParsingDisplayName(value)) return;
					if(this.SetPathFromSpecialFolderName(value)) return;

					throw new PathNotFoundException(value);
				}
			}
		}

		public string PathID {
			get {
				if(IsPreLoad) {
					return mPreLoadPathID;
				} else {
					if(CurrentFolder == null) throw new Exception("CurrentFolder is not set");

					return CurrentFolder.GetLongParsingName();
				}
			}
			set {
				if(IsPreLoad) {
					mPreLoadPathID = value;
					mPreLoadPath = null;
				} else {
					// PathID is resolved only as a parsing name, not as a special folder name.
					if(this.SetPathFromParsingDisplayName(value)) return;

					throw new PathNotFoundException(value);
				}
			}
		}

		/// <summary>
		/// A missing old folder always counts as a change, and the same object never does.
		/// Otherwise the two ID lists are compared byte by byte.
		/// </summary>
		private bool IsCurFolderChanged(ShellIFolder NewFolder, ShellIFolder OldFolder) {
			if(OldFolder == null) return true;
			if(OldFolder == NewFolder) return false;
			return (!ShellIDList.CompareIDLs(OldFolder.MyAbsIDL, NewFolder.MyAbsIDL));
		}

		public ShellIFolder PreviousFolder {
			get {
				if(IsPreLoad) throw new Exception();
				// Without a recorded previous folder, returns a new desktop folder.
				if(mPrevFolder == null) {
					return ShellIFolder.FromDesktop(hWnd);
				} else {
					return mPrevFolder;
				}
			}
		}

		public ShellIFolder CurrentFolder {
			get { return mCurFolder; }
			set {
				if(value == null) throw new Exception("value cannot be null");
				if(!IsCurFolderChanged(value, mCurFolder)) return;

				// History moves only on a real change, so setting the same folder again keeps the
				// previous one intact.
				mPrevFolder = mCurFolder;
				mCurFolder = value;

				if(CurrentFolderChanged != null)
					CurrentFolderChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Path takes precedence over PathID. If the chosen one throws PathNotFoundException, or
		/// neither was stored, the desktop becomes current.
		/// </summary>
		private void SetInitialPath() {
			try {
				if(PreLoadPathValid) {
					this.Path = mPreLoadPath;
					return;
				}
				if(PreLoadPathIDValid) {
					this.PathID = mPreLoadPathID;
					return;
				}
			}
			catch { }

			CurrentFolder = ShellIFolder.FromDesktop(hWnd);
		}

		public IntPtr WindowHandle {
			get {
				return hWnd;
			}
			set {
				// The mode is captured before hWnd changes. hWnd is assigned before
				// SetInitialPath, so the Path and PathID setters it calls resolve the strings
				// instead of storing them again.
				bool wasOffline = this.IsPreLoad;
				hWnd = value;
				if(wasOffline) {
					SetInitialPath();
					mPreLoadPath = null;
					mPreLoadPathID = null;
				}
			}
		}
	}
}
