/*
 * Gives each item one line of a text file, in the order that Apply is called. BeforeGroupApply
 * reads the whole file once and sets the index to -1. Each Apply moves the index forward and
 * returns that line, or an empty string once the lines run out. AfterGroupApply drops the list. A
 * missing or unreadable file throws FilterException before any item is handled.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	[FpInfo("Name List Entry", "General", "Adds a line from a Name-List File, according to file's position in Rename List", "name-list-entry")]
	public class NameListFP : Fp
	{
		public string NameListPath = "name-list-file-path";

		protected override Control CreateEditor()
		{
			return new NameListFPEditor(this);
		}

		public override string GetFormatString()
		{
			string FP = SeldaVio.MFR.Filters.FilterUtils.EscapeFormattingParameterLiteral(this.NameListPath);
			return string.Format("{0}:{1}", this.Info.Initial, FP);
		}

		public override void SetFormatString(string Text)
		{
			FormatStringReader R = new FormatStringReader(Text);
			R.ReadInitial(Info.Initial);
			this.NameListPath = R.ReadLastParamString("name-list-file-path");
		}

		/// <summary>
		/// Cuts each line to at most 250 characters. For example, a 300-character line keeps its
		/// first 250.
		/// </summary>
		private static string FixName(string OrgName)
		{
			if (OrgName.Length == 0) return OrgName;
			if (OrgName.Length > 250) OrgName = OrgName.Substring(0, 250);
			return OrgName;
		}

		private static string[] ReadFile(string path)
		{
			System.Collections.ArrayList L = new System.Collections.ArrayList();

			// Reads with the system's default encoding, one entry per line, including empty lines.
			StreamReader R = new StreamReader(path, Encoding.Default);

			while (true) {
				string S = R.ReadLine();
				if (S == null) break;
				L.Add(FixName(S));
			}
			R.Close();

			return (string[]) L.ToArray(typeof(string));
		}

		private string[] mNameList;
		private int mCurIndex;

		public override void BeforeGroupApply()
		{
			base.BeforeGroupApply ();

			this.mNameList = null;
			this.mCurIndex = -1;

			if (!File.Exists(this.NameListPath)) {
				throw new FilterException("Cannot find Name-List file " + this.NameListPath);
			}

			try {
				this.mNameList = ReadFile(this.NameListPath);
			}
			catch (Exception ex) {
				throw new FilterException("Failed to read Name-List file " + this.NameListPath, ex);
			}
		}

		public override void AfterGroupApply()
		{
			base.AfterGroupApply (); 
			this.mNameList = null;
		}

		public override string Apply()
		{
			this.mCurIndex++;

			if (this.mNameList == null) return string.Empty;
			if (this.mNameList.Length <= this.mCurIndex) return string.Empty;

			return this.mNameList[this.mCurIndex];
		}
	}
}
