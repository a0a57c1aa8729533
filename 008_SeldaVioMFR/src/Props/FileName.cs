/*
 * Stores a path as separate name, extension and folder parts, and rebuilds FullName, FullPath and
 * the numeric value from them when needed, caching each result. Setting a part clears the caches
 * that depend on it, and the getters rebuild them. FullName is Name plus "." plus Extension, and
 * FullPath is Path.Combine(Folder, FullName). Setting FullPath splits it back into Folder and
 * FullName. CopyTo copies every field, including the caches.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// Summary description for FileName.
	/// </summary>
	public class FileName
	{
		/// <summary>
		/// Created on first use and shared by all instances.
		/// </summary>
		private static Regex NumericRegex;

		public FileName(string FullPath)
		{
			this.FullPath = FullPath;
		}

		protected FileName() {}

		private string mName, mExt, mFolder;
		private string mFullName, mFullPath;
		/// <summary>
		/// long.MinValue means the value has not been worked out yet.
		/// </summary>
		private long mFullNameNum;

		public string FullPath
		{
			get
			{
				if (this.mFullPath == null) {
					try {
						this.mFullPath = Path.Combine(Folder, FullName);
					} catch {
						this.mFullPath = string.Empty;
					}
				}
				return this.mFullPath;
			}
			set
			{
				if (value == null) return;
				// Trailing backslashes are removed. For example, "C:\Music\Album\" gives Folder
				// "C:\Music" and FullName "Album". An empty value, or one made only of
				// backslashes, clears both parts.
				string TrimmedValue = value.TrimEnd('\\');

				if (TrimmedValue == string.Empty)
				{
					this.Folder = string.Empty;
					this.FullName = string.Empty;
					return;
				}

				this.Folder = Path.GetDirectoryName(TrimmedValue);
				this.FullName = Path.GetFileName(TrimmedValue);
				// This is set last because the Folder and FullName setters clear mFullPath.
				this.mFullPath = TrimmedValue; // quick optimization
			}
		}

		private static string GetExtension(string fn)
		{
			string Ext = Path.GetExtension(fn);
			// "song.mp3" gives "mp3". A name without an extension gives "".
			if (Ext.Length > 0) Ext = Ext.Substring(1); // remove dot
			return Ext;
		}

		public string FullName
		{
			get
			{
				if (this.mFullName == null) {
					this.mFullName = this.Name;
					if (this.Extension != string.Empty)
						this.mFullName += "." + this.Extension;
				}
				return this.mFullName;
			}
			set
			{
				// "a.b.txt" gives Name "a.b" and Extension "txt". The cache is stored only after
				// these setters have cleared it.
				this.Name = Path.GetFileNameWithoutExtension(value);
				this.Extension = FileName.GetExtension(value);
				this.mFullName = value; // quick optimization
				this.mFullPath = null; // to be re-calculated next time
				this.mFullNameNum = long.MinValue; // to be re-calculated next time
			}
		}

		private static long GetFileNameNumeric(string fn)
		{
			// Takes the first run of 1 to 10 digits. For example, "track07 - 123.mp3" gives 7, and
			// a name with no digits gives 0.
			if (NumericRegex == null) NumericRegex = new Regex("[0-9]{1,10}");
			Match M = NumericRegex.Match(fn);
			if (!M.Success) return 0;
			return Int64.Parse(M.Value);
		}

		public string Name
		{
			get
			{
				return this.mName;
			}
			set
			{
				this.mName = value;
				this.mFullName = null; // to be re-calculated next time
				this.mFullPath = null;
			}
		}

		public string Extension
		{
			get
			{
				return this.mExt;
			}
			set
			{
				this.mExt = value;
				this.mFullName = null; // to be re-calculated next time
				this.mFullPath = null;
			}
		}

		public string Folder
		{
			get
			{
				return this.mFolder;
			}
			set
			{
				this.mFolder = value;
				this.mFullPath = null;
			}
		}

		public long FullNameNumericValue
		{
			get
			{
				if (this.mFullNameNum == long.MinValue) {
					this.mFullNameNum = FileName.GetFileNameNumeric(this.FullName);
				}
				return this.mFullNameNum;
			}
		}

		public void CopyTo(FileName fn)
		{
			fn.mName = this.mName;
			fn.mExt  = this.mExt;
			fn.mFullName = this.mFullName;
			fn.mFolder	 = this.mFolder;
			fn.mFullPath = this.mFullPath;
			fn.mFullNameNum = this.mFullNameNum;
		}

		public FileName Clone()
		{
			FileName FN = new FileName();
			this.CopyTo(FN);
			return FN;
		}
	}
}
