using System;
using System.Collections;
using System.IO;
using System.Text;

namespace SeldaVio.MFR.Items
{
	/// <summary>
	/// The record of one Apply: one LogDataEntry per applied item, in apply order.
	/// </summary>
	public class Log
	{
		public readonly ArrayList LogData = new ArrayList();

		/// <summary>
		/// Writes the entries as text to a new file, named by the time of saving, in the Logs folder
		/// of the user's data folder.
		/// </summary>
		public void Save()
		{
			string folder = Path.Combine(Context.Current.DataPath, "Logs");
			Directory.CreateDirectory(folder);

			StringBuilder sb = new StringBuilder();
			foreach (LogDataEntry entry in LogData)
				entry.GetText(sb);

			File.WriteAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".log"), sb.ToString());
		}
	}

	/// <summary>
	/// What applying one item changed: the item's path before, each logged property's old and new
	/// text, and the error that stopped the item, if any.
	/// </summary>
	public class LogDataEntry
	{
		public readonly string FullPath;
		public string Error;
		private StringBuilder mChanges = new StringBuilder();

		public LogDataEntry(string FullPath)
		{
			this.FullPath = FullPath;
		}

		public void AddChange(string PropertyName, string OldText, string NewText)
		{
			mChanges.Append("\t" + PropertyName + ": " + OldText + " -> " + NewText + Environment.NewLine);
		}

		/// <summary>
		/// Appends the entry, one line each: the path, its changes, then the error.
		/// </summary>
		public void GetText(StringBuilder sb)
		{
			sb.Append(FullPath + Environment.NewLine);
			sb.Append(mChanges.ToString());
			if (Error != null)
				sb.Append("\tError: " + Error + Environment.NewLine);
		}
	}
}
