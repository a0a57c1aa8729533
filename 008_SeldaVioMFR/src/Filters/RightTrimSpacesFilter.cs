/*
 * Removes the trailing run of characters matched by FilterUtils.GetSpaceCharHex from a name with a
 * one-or-more regex anchored at the end; its editor only shows the short description.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace SeldaVio.MFR.Filters
{
	[FilterInfo("Trim Spaces Right", "Trimmer", "Trim all spaces from the right side.", "righttrimspacesfilter.html", 35)]
	public class RightTrimSpacesFilter : Filter
	{
        public override void Apply(ref string CurrentName)
        {
            // The $ anchor keeps the match to the end, so matching characters earlier in the name
            // stay.
            Regex r = new Regex(FilterUtils.GetSpaceCharHex() + "+$");
            CurrentName = r.Replace(CurrentName, "");
        }

        protected override Control CreateEditor()
        {
            return new SimpleFilterEditor(GetFilterInfo().ShortDesc);
        }
	}
}
