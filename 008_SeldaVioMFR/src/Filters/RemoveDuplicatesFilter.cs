/*
 * Collapses each run of two or more copies of DupChar in a name into one copy, using a regex built
 * from FilterUtils.GetCharHex, and hands itself to an editor that changes DupChar directly.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace SeldaVio.MFR.Filters
{
	[FilterInfo("Remove Duplicate Characters", "Trimmer", "Replaces duplicate occurrences of a specific character with a single occurrence.", "remdupsfilter.html", 35)]
	public class RemoveDuplicatesFilter : Filter
	{
        public char DupChar = '-';

        public override void Apply(ref string CurrentName)
        {
            // A NUL DupChar is what the editor stores for an empty box, and it leaves the name
            // unchanged.
            if (DupChar == '\0') return;

            // {2,} skips single occurrences, so with '-' the name "a---b-c" becomes "a-b-c".
            Regex r = new Regex(FilterUtils.GetCharHex(DupChar) + "{2,}");
            CurrentName = r.Replace(CurrentName, DupChar.ToString());
        }

        protected override Control CreateEditor()
        {
            return new RemoveDuplicatesFilterEditor(this);
        }
	}
}
