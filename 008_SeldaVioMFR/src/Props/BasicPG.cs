/*
 * Reads and edits an item's name, extension, folder and path, and carries out the rename or move.
 * It keeps two FileName objects: mOrg holds the item's current path, and mCur is a working copy
 * that is reset from mOrg when a preview starts. GetInitialValue reads mOrg, while GetValue and
 * SetValue use mCur. OnPreviewEnd checks mCur. Apply moves the item on disk and then sets both
 * objects up again from the new path. GenerateBatchApplyCommand writes matching ren, or mkdir and
 * move, commands.
 */
using System;
using System.IO;

namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// Summary description for BasicPG.
	/// </summary>
	public class BasicPG : PropGroup
	{
		private static char[] IllegalFileNameChars = new char[] {'*','\\','/',':','?','<','>', '|'};

		private FileName mOrg, mCur;

		/// <summary>
		/// mOrg is reused when it already exists. OnPreviewStarted then resets mCur so that it
		/// matches mOrg.
		/// </summary>
		protected override void onInitValues()
		{
			string FullPath = this.mRI.FullPath;

			if (this.mOrg == null) {
				this.mOrg = new FileName(FullPath);
			}
			else {
				this.mOrg.FullPath = FullPath;
			}

			OnPreviewStarted();
		}

		public override void OnPreviewStarted()
		{
			if (this.mCur == null) {
				// The first call clones mOrg. Later calls copy its fields into the existing mCur.
				mCur = mOrg.Clone();
			}
			else {
				this.mOrg.CopyTo(this.mCur);
			}
		}

		public override object GetInitialValue(string PropertyKey)
		{
			return GetValue(PropertyKey, this.mOrg);
		}

		public override object GetValue(string PropertyKey)
		{
			return GetValue(PropertyKey, this.mCur);
		}

		private object GetValue(string PropertyKey, FileName fn)
		{
			// ItemType comes from the rename item, not from fn, so its initial and current values
			// are the same.
			if (PropertyKey == "ItemType") 
				return (this.mRI.IsFolder ? "Folder" : "File");

			if (PropertyKey == "Name")		 return fn.Name;
			if (PropertyKey == "Extension")	 return fn.Extension;
			if (PropertyKey == "FullName")	 return fn.FullName;
			if (PropertyKey == "Folder")     return fn.Folder;
			if (PropertyKey == "FullPath")   return fn.FullPath;
			if (PropertyKey == "FileNameNumeric") return fn.FullNameNumericValue;
			if (PropertyKey == "FileNameLength") return fn.FullName.Length;
			if (PropertyKey == "FullPathLength") return fn.FullPath.Length;
			// Any key not listed here throws NotSupportedException.
			throw new NotSupportedException();
		}
	
		/// <summary>
		/// Only string values are accepted. Keys other than the five path parts are ignored without
		/// an error.
		/// </summary>
		public override void SetValue(string PropertyKey, object Value)
		{
			if (Value == null) throw new ArgumentNullException("Value");
			string S = Value as string;
			if (S == null) throw new ArgumentException("Value");

			if (PropertyKey == "Name"     ) {this.mCur.Name = S;		  return;}
			if (PropertyKey == "Extension") {this.mCur.Extension = S; return;}
			if (PropertyKey == "Folder"   ) {this.mCur.Folder = S;     return;}
			if (PropertyKey == "FullName" ) {this.mCur.FullName = S;    return;}
			if (PropertyKey == "FullPath" ) {this.mCur.FullPath = S;    return;}
		}

		private static bool IsPathValid(string path)
		{
			return path.IndexOfAny(Path.InvalidPathChars) < 0;
		}

		/// <summary>
		/// Creates the folder, including any missing parent folders. A failure is rethrown with the
		/// folder path in the message and the cause as the inner exception.
		/// </summary>
		private void EnsurePathExist(string FolderPath)
		{
			if (System.IO.Directory.Exists(FolderPath)) return;

			try
			{
				System.IO.Directory.CreateDirectory(FolderPath);
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to create parent folder: " + FolderPath, ex);
			}
		}

		/// <summary>
		/// Returns null when nothing changed or all checks pass, and an error message otherwise.
		/// For example, a path of 261 characters is rejected. A relative folder is rejected only
		/// when the folder was changed.
		/// </summary>
		private string VerifyCurrentValues()
		{
			if (!IsChanged()) return null;
			if (this.mCur.FullPath == string.Empty) return "Target path is empty";
			if (this.mCur.Folder == string.Empty) return "Target parent folder is empty";
			if (this.mCur.FullName == string.Empty) return "Target name is empty";

			if (mCur.FullPath.Length > 260) return "Full path cannot be longer than 260 characters";
			if (!IsPathValid(mCur.FullPath)) return ("Target path contains illegal characters: '" + mCur.FullPath + "'");
			if (mCur.FullName.IndexOfAny(IllegalFileNameChars) >= 0) return ("Target name contains illegal characters: '" + mCur.FullName + "'");

			if (mCur.Folder != this.mOrg.Folder && 
				!Path.IsPathRooted(mCur.Folder))
				return ("Target path must be absolute: '" + mCur.Folder + "'");

			return null;
		}

		public override Apply.FilterError OnPreviewEnd()
		{
			string S = VerifyCurrentValues();
			if (S != null) return new Apply.FilterError(S);
			return SeldaVio.MFR.Apply.FilterError.None;
		}

		public override void Apply()
		{
			if (!IsChanged()) return;

			try
			{
				// The target folder is created only for a move, not for a rename in the same
				// folder.
				if (mCur.Folder != mOrg.Folder)
					EnsurePathExist(mCur.Folder);

				System.IO.FileInfo FI;

				// For a folder, a FileInfo is built from the original path. For a file, the item's
				// own FileInfo is used.
				if (this.mRI.IsFolder) {
					FI = new System.IO.FileInfo(this.mOrg.FullPath);
				}
				else {
					FI = this.mRI.FileInfo;
				}

				FI.MoveTo(mCur.FullPath);
				// The item takes its new path from FI after the move, and a folder also reloads
				// its file system info.
				this.mRI.FullPath = FI.FullName;
				if (this.mRI.IsFolder) {
					this.mRI.ReReadFileSystemInfo();
				}
				// Setting up again makes mOrg the new path, so IsChanged returns false until the
				// next edit.
				onInitValues();
			}
			catch (Exception ex)
			{
				// The message says "rename" or "move", and "file" or "folder", and keeps the
				// original exception as the inner one.
				string Msg = string.Format(
					"Cannot {0} {1} to '{2}': \n{3}", 
					mCur.Folder == mOrg.Folder ? "rename" : "move",
					mRI.IsFolder ? "folder" : "file",
					mCur.FullPath, ex.Message);
				throw new Exception(Msg, ex);
			}
		}

		/// <summary>
		/// Compares plain strings with case sensitivity, so a change that only alters letter case
		/// still counts as a change.
		/// </summary>
		public bool IsChanged()
		{
			return mCur.FullPath != mOrg.FullPath;
		}

		/// <summary>
		/// Doubles '%' so the batch interpreter keeps it as a literal. For example, "100%" becomes
		/// "100%%".
		/// </summary>
		private static string EscapeBatchValue(string value)
		{
			if (value == null) return value;
			return value.Replace("%", "%%");
		}

		/// <summary>
		/// Returns null when nothing changed or any part is empty. It does not run the other checks
		/// from VerifyCurrentValues.
		/// </summary>
		public override string GenerateBatchApplyCommand()
		{
			if (!IsChanged()) return null;

			if (mCur.FullPath == string.Empty) return null;
			if (mCur.Folder == string.Empty) return null;
			if (mCur.FullName == string.Empty) return null;

			if (mCur.Folder != mOrg.Folder) {
				// A move writes two lines: create the folder if it is missing, then move the whole
				// path.
				string S = string.Format("if not exist \"{0}\" mkdir \"{0}\"\n", EscapeBatchValue(mCur.Folder));
				S += string.Format("move \"{0}\" \"{1}\"\n", EscapeBatchValue(mOrg.FullPath), EscapeBatchValue(mCur.FullPath));
				return S;
			}

			// ren takes only the new name, because the folder stays the same.
			return string.Format("ren \"{0}\" \"{1}\"\n", EscapeBatchValue(mOrg.FullPath), EscapeBatchValue(mCur.FullName));
		}
	}
}
