using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Defines how to use dictionary to case words.
	/// </summary>
	[FilterInfo("Casing List", "Case",
		"Case words as they appear in a casing list file.", "casinglistfilter.html", 25)]
	public class CasingListFilter : Filter
	{
		/// <summary>
		/// Path to the Casing List file.
		/// </summary>
		public string CasingListPath = string.Empty;

		/// <summary>
		/// If true, first letter after sentence start is always uppercase.
		/// </summary>
		public bool AlwaysUppercaseSentenceStart = true;

		/// <summary>
		/// GetCasedWord looks words up in mWordList with this comparer. mWordList is null when no
		/// list is loaded, and mWordListError is set when the last load found an illegal line or
		/// threw.
		/// </summary>
		private IgnoreCaseStringComparer mComparer = new IgnoreCaseStringComparer();
		private string[] mWordList = null;
		private bool mWordListError = false;

		#region Filter Members

		/// <summary>
		/// Loads specified Casing List file.
		/// </summary>
		public override void BeforeGroupApply()
		{
			base.BeforeGroupApply();

			// The list is read only once and reused until LoadWords is called again. While no
			// list is loaded, the file is read again before each group.
			if (null == mWordList)
			{
				try
				{
					LoadWords(CasingListPath);
				}
				catch(IOException ex)
				{
					throw new FilterException(
						"Failed to read casing list file: '" +
						CasingListPath + "'", ex);
				}
			}

			if (mWordListError)
			{
				throw new FilterException("Invalid casing list file: " + CasingListPath);
			}
		}

		/// <summary>
		/// Returns the specified word as it appears in a Casing List file, 
		/// or as is if not found.
		/// </summary>
		/// <param name="word">Word to find.</param>
		/// <param name="PrevWord">Previous word in the filename.</param>
		/// <returns>The word as it appears in a Casing List file, or as is if not found.</returns>
		public string GetCasedWord(string word, string PrevWord)
		{
			// mWordList must not be null here, because BinarySearch throws on a null array. Apply
			// checks for that first.
			int i = Array.BinarySearch(mWordList, word, mComparer);
			if (i >= 0)
			{
				string cw = mWordList[i];
				if (AlwaysUppercaseSentenceStart)
				{
					// A null PrevWord means this is the first word of the name.
					if ((null == PrevWord) || FilterUtils.IsSentenceEndString(PrevWord))
					{
						cw = FilterUtils.FirstLetterUp(cw, false);
					}
				}
				return cw;
			}

			return word;
		}

		/// <summary>
		/// Applies filter to the file name.
		/// </summary>
		/// <param name="CurrentName"></param>
		public override void Apply(ref string CurrentName)
		{
			// There is no list when no path is set, so the name is left unchanged.
			if (null == mWordList)
			{
				return;
			}

			string[] words = FilterUtils.SplitToWords(CurrentName);
			for (int i=0; i<words.Length; i++)
			{
				// words[i-1] already holds its cased form, so the sentence-end check sees the
				// replaced word.
				string PrevWord = (0 == i) ? null : words[i-1];
				words[i] = GetCasedWord(words[i], PrevWord);
			}

			CurrentName = FilterUtils.JoinWords(words);
		}
		#endregion

		/// <summary>
		/// Checks if specified string is legal casing list file string.
		/// </summary>
		/// <param name="s">String to check.</param>
		/// <returns>True if legal string, false if not.</returns>
		public static bool IsLegalWord(string s)
		{
			// s must not be null. A legal word has 1 to 100 characters with no whitespace and no
			// char.IsSymbol characters, so "Don't" passes and "a+b" fails.
			if (s.Length==0)
			{
				return false;
			}
			
			if (s.Length>100)
			{
				return false;
			}

			foreach (char c in s)
			{
				if (char.IsWhiteSpace(c))
				{
					return false;
				}

				if (char.IsSymbol(c))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads specified file into an array of string.
		/// </summary>
		/// <returns>
		/// Array of file's words.
		/// Null if file is not correct Casing List file.
		/// </returns>
		private static string[] ReadWords(string path)
		{
			// A relative path is resolved against the program's startup folder.
			if (!Path.IsPathRooted(path))
			{
				path = Path.Combine(Application.StartupPath, path);
			}

			ArrayList al = new ArrayList();
			StreamReader reader = new StreamReader(path, Encoding.Default);
			while(true)
			{
				string line = reader.ReadLine();
				if (null == line)
				{
					break;
				}

				// One bad line rejects the whole file. A blank line counts as bad because its
				// length is 0.
				if (!IsLegalWord(line))
				{
					reader.Close();
					return null;
				}
				
				al.Add(line);
			}

			reader.Close();
			return (string[])al.ToArray(typeof(string));
		}

		/// <summary>
		/// Loads Casing List file.
		/// </summary>
		/// <param name="path">Path to file to load.</param>
		/// <returns>True is succesfull, false if failed.</returns>
		public bool LoadWords(string path)
		{
			mWordList = null;
			// The error flag is set first, so a null result or an exception leaves the filter with
			// no list and in error.
			mWordListError = true;
			
			// A null or empty path counts as success with no list, and the filter then leaves
			// names unchanged.
			if ((path != null) && (path != string.Empty))
			{
				mWordList = ReadWords(path);
				if (null == mWordList)
				{
					return false;
				}

				Array.Sort(mWordList);
			}

			mWordListError = false;
			return true;
		}
		
		/// <summary>
		/// Creates this filter's editor.
		/// </summary>
		/// <returns></returns>
		protected override Control CreateEditor()
		{
			return new CasingListFilterEditor(this);
		}
	}
}
