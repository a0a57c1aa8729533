/*
 * Reads pairs of search and replace lines from a file and applies each pair, in file order, as a
 * ReplacerFilter to every name. BeforeGroupApply loads the file unless the lists are already
 * loaded, then builds one replacer per pair using this filter's matching options. BeforeApply,
 * Apply and AfterApply forward to every replacer, and AfterGroupApply forwards and then discards
 * them. When no path is set or the file fails to parse, Replacers stays null and the per-name
 * calls do nothing.
 */
using System;
using System.Collections;
using System.IO;

using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	[FilterInfo("Replace List", "Replace",
		"Use a replace list file to perform multiple search and replace operations.",
		"replacelistfilter.html", 20)] public class ReplaceListFilter : Filter
	{
		/// <summary>
		/// Count of lines read from the current file, used in the error message.
		/// </summary>
		int CurLine;

		public string ReplaceListPath = null;
		public bool MatchCase = false;
		public bool WholeWords = false;
		public bool FirstOnly = false;
		public bool IsRegEx  = false;

		ArrayList SearchList = null;
		ArrayList ReplaceList = null;

		/// <summary>
		/// Same as ReadNextLine, but does not return empty lines and comments
		/// </summary>
		/// <param name="sr"></param>
		/// <returns></returns>
		string ReadNext(StreamReader sr)
		{
			string str;
			// Skips empty lines and lines starting with two backslashes, so search strings can
			// never be empty or start that way.
			do
			{
				CurLine++;
				str = sr.ReadLine();
				
				if( str == null ) 
				{
					return null;
				} 
			} while ((str == String.Empty) || ((str.Length >= 2) && (str.Substring(0, 2) == @"\\")));

			return str;
		}

		/// <summary>
		/// Unlike ReadNext this returns empty lines too, so a replacement can be empty and delete
		/// the match.
		/// </summary>
		string ReadNextLine(StreamReader sr)
		{
			CurLine ++;
			string str = sr.ReadLine();

			if(str == null) return null;

			return str;
		}

		private string LoadFileInternal(string path)
		{
			if (path == null) 
			{
				throw new ArgumentNullException("path");
			}

			CurLine = 0;

			SearchList = new ArrayList();
			ReplaceList = new ArrayList();

			string str1 = null;
			string str2 = null;

			using(StreamReader sr = new StreamReader(path,System.Text.Encoding.Default)) 
			{
				while(true) 
				{
                    if ((str1 = ReadNext(sr)) == null) break;

					if( ( str2 = this.ReadNextLine(sr) ) == null )
					{
						return "Line " + CurLine + ": Replace string expected but end of file reached";
					}

					SearchList.Add(str1);
					ReplaceList.Add(str2);
				}
			}

			return null;
		}
		/// <summary>
		/// Returns null on success or an error message; on either an error or an exception both
		/// lists are cleared, so the next BeforeGroupApply tries loading again.
		/// </summary>
		public string LoadFile(string path)
		{
			try
			{
				string failed = LoadFileInternal(path);
				
				if(failed != null)
				{
					this.SearchList = null;
					this.ReplaceList = null;
				}

				return failed;
			}
			catch
			{
				this.SearchList = null;
				this.ReplaceList = null;
				throw;
			}
		}

		ArrayList Replacers = null;


		/// <summary> try to load the file and make sure we can parse it </summary>
		public override void BeforeGroupApply()
		{
			base.BeforeGroupApply ();
			
			Replacers = null;

			if(ReplaceListPath == null || ReplaceListPath == String.Empty) return;
			
			//only load replace list if not already set
			if(SearchList == null)
			{
				try
				{
					// A parse error leaves Replacers null, so this filter does nothing for the
					// group.
					if(LoadFile(ReplaceListPath) != null) return;
				}
				catch(IOException e)
				{
					// Only IOException is wrapped; other exceptions propagate unchanged.
					throw new global::FilterException("Failed to read replace list file: '" + ReplaceListPath + "'", e);
				}
			}

			//prepare the replacer filters
			PrepareReplacers();
		}

		private void PrepareReplacers()
		{
			this.Replacers = new ArrayList();
			// Order matters: each replacer works on the name left by the previous ones.
			for(int t = 0;t < SearchList.Count ;t++)
			{
				ReplacerFilter rf = new ReplacerFilter();
				rf.FirstOnly = FirstOnly;
				rf.IsRegEx = IsRegEx;
				rf.MatchCase = MatchCase;
				rf.WholeWords = WholeWords;
				rf.SearchString = (string)SearchList[t];
				rf.ReplaceString = (string)ReplaceList[t];
				rf.BeforeGroupApply();

				Replacers.Add(rf);
			}

		}

		public override void BeforeApply()
		{
			base.BeforeApply();

			if(Replacers == null) return;
			foreach(ReplacerFilter f in this.Replacers) f.BeforeApply();
		}

		public override void Apply(ref string CurrentName)
		{
			if(Replacers == null) return;
			foreach (ReplacerFilter f in this.Replacers) f.Apply(ref CurrentName);
		}

		public override void AfterApply()
		{
			base.AfterApply();
			if(Replacers == null) return;
			foreach(ReplacerFilter f in this.Replacers) f.AfterApply();
		}

		public override void AfterGroupApply()
		{
			base.AfterGroupApply ();
			if(Replacers == null) return;

			try
			{
				foreach(ReplacerFilter f in this.Replacers) f.AfterGroupApply();
			}
			finally
			{
				// Cleared even if a replacer throws, so the next group starts from a fresh set.
				Replacers = null;
			}
		}

		protected override Control CreateEditor() { return new ReplaceListFilterEditor(this); }
	}
}
