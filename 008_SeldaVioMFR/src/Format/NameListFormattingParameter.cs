/*
 * Supplies each item in a rename group with the matching line of a text file, taking lines in the
 * order the items are processed. BeforeGroupApply reads the whole file into memory and throws a
 * FilterException if the file is missing or cannot be read. Apply then steps an index forward on
 * every call, and AfterGroupApply drops the loaded lines.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	[FormattingParameterInfo("Name List Entry", "General", "Adds a line from a Name-List File, according to file's position in Rename List", "name-list-entry")]
	public class NameListFormattingParameter : FormattingParameter
	{
		// format string : >|:<name-list-file-path>
		public string NameListPath = "name-list-file-path";

		/// <summary>
		/// Lines of the file; it is filled only between BeforeGroupApply and AfterGroupApply.
		/// </summary>
		private string[] mNameList;
		/// <summary>
		/// Starts at -1 so the first Apply moves it to 0, the first line.
		/// </summary>
		private int mCurIndex;

		protected override Control CreateEditor()
		{
			return new NameListFPEditor(this);
		}

		public override string GetFormatString()
		{
			return string.Format("{0}:{1}", FormattingParameterInfo.Initial, FilterUtils.EscapeFormattingParameterLiteral(NameListPath));
		}

		public override void SetFormatString(string Text)
		{
			FormatStringReader fsp = new FormatStringReader(Text);
			fsp.ReadInitial(this.FormattingParameterInfo.Initial);
			this.NameListPath = fsp.ReadLastParamString("name-list-file-path");
		}

		/// <summary>
		/// Cuts lines longer than 250 characters down to their first 250.
		/// </summary>
		private static string FixName(string OrgName)
		{
			if (OrgName.Length == 0)
			{
				return OrgName;
			}
			if (OrgName.Length > 250)
			{
				OrgName = OrgName.Substring(0, 250);
			}
			return OrgName;
		}

		private static string[] ReadFile(string path)
		{
			ArrayList names = new ArrayList();
			// Reads with the platform's default encoding.
			StreamReader r = new StreamReader(path, Encoding.Default);
			while (true)
			{
				string line = r.ReadLine();
				if (line == null)
				{
					break;
				}
				names.Add( FixName(line) );
			}
			r.Close();
			return (string[])names.ToArray(typeof(string));
		}

		public override void BeforeGroupApply()
		{
			base.BeforeGroupApply();
			mNameList = null;
			mCurIndex = -1;
			// Checked first, so a missing file gets its own message rather than the generic read
			// failure.
			if (!File.Exists(NameListPath))
			{
				throw new FilterException("Cannot find Name-List file " + NameListPath);
			}
			try
			{
				mNameList = NameListFormattingParameter.ReadFile(NameListPath);
			}
			catch (Exception ex)
			{
				throw new FilterException("Failed to read Name-List file " + NameListPath, ex);
			}
		}

		public override void AfterGroupApply()
		{
			base.AfterGroupApply();
			mNameList = null;
		}

		public override string Apply()
		{
			// The index advances even when the list is missing, so each call still moves on by one
			// item.
			mCurIndex++;
			if (mNameList == null)
			{
				return string.Empty;
			}
			// Items past the end of the file get an empty string; for example, with 3 lines and 5
			// items, items 4 and 5 get "".
			if (mNameList.Length <= mCurIndex)
			{
				return string.Empty;
			}
			return mNameList[mCurIndex];
		}
	}
}
