/*
 * Holds a path split into folder, name without extension and extension. It derives the full name,
 * the full path and the first number in the name on demand and caches them. Each setter clears the
 * caches that depend on what it changed, so the next getter rebuilds them. CopyTo and Clone copy
 * every field, caches included, which lets BasicPG keep an original and a working copy.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace SeldaVio.MFR.Filters.PropertyGroups.Fille
{
	public class FileName
	{
		private static Regex NumericRegex;
		private string mName;
		private string mExt;
		private string mFolder;
		// The fields below are computed lazily from the values above
		private string mFullName;
		private string mFullPath;
		/// <summary>
		/// Int64.MinValue marks the number as not yet computed.
		/// </summary>
		private long mFullNameNum;

		public FileName(string FullPath)
		{
			this.FullPath = FullPath;
		}
		public string FullPath
		{
			get
			{
				if (mFullPath == null)
				{
					try
					{
						// If Path.Combine throws, an empty path is cached, which BasicPG reports
						// as an empty target path.
						mFullPath = Path.Combine(this.Folder, this.FullName);
					}
					catch
					{
						mFullPath = String.Empty;
					}
				}
				return mFullPath;
			}
			set
			{
				if (value == null)
					return;

				// Most apps usually treat C:\Pictures and C:\Pictures\ the same way.
				// This is suppose to imitate that behaviour.
				// trim the last trailing backslash 
				value = value.TrimEnd(new char[] {'\\'});

				if (value == String.Empty)
				{
					this.Folder = String.Empty;
					this.FullName = String.Empty;
					return;
				}
				// Example: "C:\Pics\a.jpg" gives Folder "C:\Pics" and FullName "a.jpg".
				this.Folder     = Path.GetDirectoryName(value);
				this.FullName   = Path.GetFileName(value);
				// Set last because the setters above cleared mFullPath; this keeps the trimmed
				// string as given.
				mFullPath       = value;
			}
		}
		public string FullName
		{
			get
			{
				if (mFullName == null)
				{
					mFullName = this.Name;
					// No dot is added when the extension is empty, so "README" stays "README".
					if (this.Extension != String.Empty)
						mFullName = mFullName + "." + this.Extension;
				}
				return mFullName;
			}
			set
			{
				// Example: "a.tar.gz" gives Name "a.tar" and Extension "gz".
				Name      = Path.GetFileNameWithoutExtension(value);
				Extension = GetExtension(value);

				mFullName     = value;
				mFullPath     = null;
				mFullNameNum  = Int64.MinValue;
			}
		}
		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				mName      = value;
				mFullName  = null;
				mFullPath  = null;
				mFullNameNum = Int64.MinValue;
			}
		}
		public string Extension
		{
			get
			{
				return mExt;
			}
			set
			{
				mExt       = value;
				mFullName  = null;
				mFullPath  = null;
				mFullNameNum = Int64.MinValue;
			}
		}
		public string Folder
		{
			get
			{
				return mFolder;
			}
			set
			{
				mFolder  = value;
				// The folder does not affect the full name or the number, so those caches stay
				// valid.
				mFullPath = null;
			}
		}
		public long FullNameNumericValue
		{
			get
			{
				if (mFullNameNum == Int64.MinValue)
				{
					mFullNameNum  = GetFileNameNumeric(this.FullName);
				}
				return mFullNameNum;
			}
		}
		/// <summary>
		/// Gets the extension without dot.
		/// In other words, remove the first character.
		/// </summary>
		/// <param name="fn"></param>
		/// <returns></returns>
		private static string GetExtension(string fn)
		{
			string ext = System.IO.Path.GetExtension(fn);
			if (ext.Length > 0)
				ext = ext.Substring(1);
			return ext;
		}
		/// <summary>
		/// Takes the first run of digits, at most 10 long, so Int64.Parse cannot overflow;
		/// "v12b345" gives 12, "abc" gives 0, and "12345678901" gives 1234567890.
		/// </summary>
		private static long GetFileNameNumeric(string fn)
		{
			if (NumericRegex == null)
			{
				NumericRegex = new Regex("[0-9]{1,10}");
			}
			Match m = NumericRegex.Match(fn);
			if (!m.Success)
			{
				return 0;
			}
			return Int64.Parse(m.Value);
		}
		/// <summary>
		/// Used by Clone; fields stay unset until CopyTo fills them.
		/// </summary>
		protected FileName()
		{
		}
		public void CopyTo(FileName fn)
		{
			fn.mName      = mName;
			fn.mExt       = mExt;
			fn.mFullName  = mFullName;
			fn.mFolder    = mFolder;
			fn.mFullPath  = mFullPath;
			fn.mFullNameNum = mFullNameNum;
		}
		public FileName Clone()
		{
			FileName nfn = new FileName();
			this.CopyTo(nfn);
			return nfn;
		}
	}
}
