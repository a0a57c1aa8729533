/*
 * Keeps only the last TrimLen characters of a name and leaves names of TrimLen characters or fewer
 * whole.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SeldaVio.MFR.Filters
{
	[FilterInfo("Extract Right", "Trimmer", "Extract characters from the right side.", "rightextractfilter.html", 25)]
	public class RightExtractFilter : Filter
	{
        public int TrimLen = 1;

        public override void Apply(ref string CurrentName)
        {
            // For example, TrimLen 3 turns "report" into "ort", while "ab" returns here unchanged.
            if (CurrentName.Length <= TrimLen) return;
            CurrentName = CurrentName.Substring(CurrentName.Length - TrimLen);
        }

        protected override Control CreateEditor()
        {
            return new RightExtractFilterEditor(this);
        }
	}
}
