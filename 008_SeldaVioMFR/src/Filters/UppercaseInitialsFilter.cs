using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using SeldaVio.MFR.Filters;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters
{
	[FilterInfo("Uppercase Initials","Case","Uppercase all initials.","uppercaseinitialsfilter.html",20)]
	public class UppercaseInitialsFilter : Filter
	{
        /// <summary>
        /// This filter is designed to find at least one uppercase unseparated by space
        /// characters and uppercase all the letters which in found unssepareted by space
        /// characters.
        ///
        /// Example : a.b. name -> A.B. name
        /// </summary>
        /// <param name="CurrentName">String to apply filter on</param>
        /// <remarks>
        ///
        /// uppercase initials will change on contention of at lease one initial.
        /// </remarks>
		public override void Apply(ref string CurrentName)
		{
			// A run is uppercased only if it starts at the beginning, after the space char or
			// after '.', and ends at the end or before the space char. So "file a.b.c" becomes
			// "file A.B.C", but "ab.c d" stays unchanged.
			char space = FilterUtils.SpaceChar;
			// Matches come from the unchanged CurrentName while this array is edited. ToUpper
			// keeps one char per char, so match indexes stay valid.
			char[] strArray = CurrentName.ToCharArray();
			Regex regExp = new Regex(@"([a-zA-Z]\.)+[a-zA-Z]?");


			foreach(Match match in regExp.Matches(CurrentName))
			{
				if (match.Index == 0 || strArray[match.Index - 1] == space || strArray[match.Index - 1] == '.')
				{
					int matchEndIndex = match.Index + match.Length;

					if (matchEndIndex >= strArray.Length || strArray[matchEndIndex] == space)
					{
						for(int i = match.Index; i < matchEndIndex; i++)
							strArray[i] = char.ToUpper(strArray[i]);
					}
				}
			}
			CurrentName = FilterUtils.CharArrayToString(strArray);
		}
	
		protected override System.Windows.Forms.Control CreateEditor()
		{
			return (new SimpleFilterEditor(base.GetFilterInfo().ShortDesc));
		}
	}
}
