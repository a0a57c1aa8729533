/*
 * Removes the leading run of characters matched by FilterUtils.GetSpaceCharHex from a name, using
 * a one-or-more regex anchored at the start; its editor only shows the filter's short description.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace SeldaVio.MFR.Filters
{
	[FilterInfo("Trim Spaces Left", "Trimmer", "Trim all spaces from the left side.", "lefttrimspacesfilter.html", 37)]
	public class LeftTrimSpacesFilter : Filter
	{
        public override void Apply(ref string CurrentName)
        {
            // The ^ anchor keeps the match to the start, so matching characters further in stay in
            // the name.
            Regex r = new Regex("^" + FilterUtils.GetSpaceCharHex() + "+");
            CurrentName = r.Replace(CurrentName, "");
        }

        protected override Control CreateEditor()
        {
            return new SimpleFilterEditor(GetFilterInfo().ShortDesc);
        }
	}
}
