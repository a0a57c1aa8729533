/*
 * Pads each run of digits in a name with leading zeros until it has TargetLen digits.
 * BeforeGroupApply must run first, because it builds the shared regex and the evaluator that Apply
 * uses. Apply resets FirstMatch and keeps the name so that Replacer can test each run against it.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace SeldaVio.MFR.Filters {
	/// <summary>
	/// Pads numbers in a name with leading zeros.
	/// </summary>
	[FilterInfo("Fix Leading 0's", "Misc", "Ensures that all numbers have the same number of digits by adding leading zeros.", 
							"fixlzfilter.html", Image = Constants.ICON_DIR + "numbersign.png")]
	public class FixLZFilter : Filter {
		public int TargetLen= 2;
		public bool FirstOnly = true;

		private static Regex	mFindNumbers;
		MatchEvaluator mME=null;
		private bool FirstMatch;
		private string mCurrentName;

		public override void BeforeGroupApply() {
			if(mME == null)
				mME = new MatchEvaluator(Replacer);

			if(mFindNumbers == null)
				mFindNumbers = new Regex("[0-9]+");
		}

		public override void Apply(ref string CurrentName) {
			FirstMatch = true;
			mCurrentName = CurrentName;
			CurrentName = mFindNumbers.Replace(CurrentName, mME);
		}

		private string Replacer(Match m) {
			string c = m.Value;
			if(FirstOnly && !FirstMatch)
				return c;

			if(m.Value.Length >= TargetLen)
				return c;

			// Only a run that FilterUtils.IsWholeWord accepts is padded. For example, with
			// TargetLen 3 the run "7" becomes "007".
			if(FilterUtils.IsWholeWord(mCurrentName, m.Index, m.Length))	{
				while(c.Length < TargetLen) 
						c = "0" + c;

			} else {
				return c;
			}

			// Runs returned unchanged above leave FirstMatch true, so with FirstOnly the only run
			// padded is the first one that actually needs padding.
			FirstMatch = false;
			return c;
		}

		protected override Control CreateEditor() {
			return new FixLZFilterEditor(this);
		}
	}
}
