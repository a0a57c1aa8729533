/*
 * Drops the last TrimLen characters from a name and empties the name when it has TrimLen
 * characters or fewer.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SeldaVio.MFR.Filters
{
	[FilterInfo("Trim Right", "Trimmer", "Remove characters from the right side.", "righttrimfilter.html", 15)]
    public class RightTrimFilter : Filter
    {
        public int TrimLen = 1;

        public override void Apply(ref string CurrentName)
        {
            // For example, TrimLen 2 turns "photo1" into "phot", while "ab" becomes empty here
            // instead of reaching Substring.
            if (CurrentName.Length <= TrimLen) 
            {
                CurrentName = string.Empty;
                return;
            }
            CurrentName = CurrentName.Substring(0, CurrentName.Length - TrimLen);
        }

        protected override Control CreateEditor()
        {
            return new RightTrimFilterEditor(this);
        }
    }
}
