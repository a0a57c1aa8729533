/*
 * Replaces SearchString with a formatted ReplaceString in each name. BeforeGroupApply builds a
 * Formatter from ReplaceString and, when any option needs it, a compiled Regex. For each name,
 * Apply formats the replacement and then uses either String.Replace or the Regex path.
 * AfterGroupApply closes the formatter's group. Apply relies on mFormatter, so BeforeGroupApply
 * must run first unless SearchString is empty.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using SeldaVio.MFR.Format;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// ReplacerFilter filter.
	/// </summary>
	[FilterInfo("Replacer", "Replace", "Perform Search && Replace text operation.", "replacerfilter.html", 10.0)]
	public class ReplacerFilter : Filter
	{
        [System.Xml.Serialization.XmlAttribute]
        public string SearchString = string.Empty;
        
        [System.Xml.Serialization.XmlAttribute]
		public string ReplaceString = string.Empty;

        public bool MatchCase;
		public bool WholeWords;        
		public bool FirstOnly;
		public bool IsRegEx;

		private string mCurrentName;
		private Regex mRegex;
        /// <summary>
        /// The maximum number of replacements passed to Regex.Replace: 1 with FirstOnly, otherwise
        /// int.MaxValue, which means all matches.
        /// </summary>
        private int ReplacesCount;
        /// <summary>
        /// Set when the pattern fails to compile, so ReplaceAdvanced returns names unchanged.
        /// </summary>
        private bool InvalidRegEx;
        private SeldaVio.MFR.Format.Formatter mFormatter;
        /// <summary>
        /// The replacement text for the current name, produced in Apply before any matching.
        /// </summary>
        private string mFormattedRepStr;

		public ReplacerFilter()  
		{            
			FilterVersion = 2; // this also define format of ReplacerString ! (because of <counter/> etc.)
		}

		static string FormatInvalidRegExMessage(Exception ex)
		{
			string msg = ex.Message;
			int pos = msg.IndexOf("\n");
			// Keeps the first line and also drops the character before the newline. For
			// "abc\r\ndef", pos is 4, so Substring(0, 3) gives "abc". A newline at index 0 leaves
			// the message whole.
			if (pos>0) msg=msg.Substring(0, pos - 1);
			return msg;
		}

		// returns null - no problem
		public static string VerifyRegEx(string pat)
		{
			// Compiling the pattern is the whole test. Only an ArgumentException is turned into a
			// message.
			try
			{
				new Regex(pat);
			}
			catch (ArgumentException ex)
			{
				return ReplacerFilter.FormatInvalidRegExMessage(ex);
			}
			return null;
		}

        #region Filter

        public override void BeforeGroupApply()
        {
            base.BeforeGroupApply();

            try
            {
                mFormatter = new Formatter(ReplaceString);
            }
            catch (FormattingException ex)
            {
                throw new FilterException("Replace string is invalid format string:\n " + ex.Message, ex);
            }
            mFormatter.BeforeGroupApply();

			// Literal, case-sensitive searches of every match without whole words skip Regex entirely.
			if (!IsAdvanced()) return;

            string pattern = SearchString;
            // Literal searches are escaped so that case-insensitive and first-only matching can
            // still use Regex; for example, "a.b" becomes "a\.b".
            if (!IsRegEx) pattern = Regex.Escape(SearchString);
            // Singleline lets "." also match newlines in regex mode.
            RegexOptions opt = RegexOptions.Compiled | RegexOptions.Singleline;
            if (!MatchCase) opt |= RegexOptions.IgnoreCase;
            try
            {
                mRegex = new Regex(pattern, opt);

            }
            catch (ArgumentException ex)
            {
                InvalidRegEx = true;
                throw new FilterException("Invalid regular expression: " + FormatInvalidRegExMessage(ex), ex);
            }
            InvalidRegEx = false;
            ReplacesCount = FirstOnly ? 1 : int.MaxValue;
        }

        public override void AfterGroupApply()
        {
            base.AfterGroupApply();
            if (mFormatter == null) return;
            mFormatter.AfterGroupApply();
        }

        private string ReplaceAdvanced(string s)
        {
            if (InvalidRegEx) return s;
            // Here the formatted string is a Regex replacement pattern, so group references such
            // as $1 are expanded. WholeWords is not consulted on this path.
            if (IsRegEx) return mRegex.Replace(s, mFormattedRepStr, ReplacesCount);
            else
            {
                // Match indices refer to this input, so the evaluator checks word boundaries
                // against it. The evaluator's return value is inserted literally.
                mCurrentName = s;
                return mRegex.Replace(s, new MatchEvaluator(WholeWordsMatchEvaluator), ReplacesCount);
            }
        }

        private string WholeWordsMatchEvaluator(Match m)
        {
            if (WholeWords && !FilterUtils.IsWholeWord(mCurrentName, m.Index, m.Length))
                return m.Value;
            return mFormattedRepStr;
        }

        protected override XmlAttributeOverrides getXmlAttributeOverrides(XmlNode pNode)
        {
            XmlAttributeOverrides overrides;
            overrides = base.getXmlAttributeOverrides(pNode);

            //FilterVersion 2 reads strings from InnerText, overriding builtin serialization
            if (pNode.InnerXml.IndexOf("FilterVersion") < 0)
            {
                // For data with no "FilterVersion" in its inner XML, empty XmlAttributes remove
                // the attribute mapping, so these fields are read as plain elements.
                overrides.Add(base.GetType(), "SearchString", new XmlAttributes());
                overrides.Add(base.GetType(), "ReplaceString", new XmlAttributes());
            }

            return overrides;
        }

        private bool IsAdvanced()
        {
            // Only a literal, case-sensitive search that replaces every occurrence, without
            // whole-word checks, takes the plain String.Replace path.
            return IsRegEx || WholeWords || FirstOnly || !MatchCase;
        }

        public override void Apply(ref string CurrentName)
        {
            // An empty search leaves the name untouched and does not run the formatter.
            if (SearchString == string.Empty) return;

            mFormatter.Apply(out mFormattedRepStr);
            if (IsAdvanced()) CurrentName = ReplaceAdvanced(CurrentName);
            else
                CurrentName = CurrentName.Replace(SearchString, mFormattedRepStr);
		}
        #endregion

        protected override Control CreateEditor() { return (new ReplacerFilterEditor(this)); }
    }
}
