/*
 * Filter that puts FilterUtils.SpaceChar on both sides of each character listed in CharList,
 * building the result in a StringBuilder and handing it back through the ref parameter.
 */
using System;
using System.Windows.Forms;
using System.Text;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Summary description for SpaceAroundFilter.
	/// </summary>
	[FilterInfo("Space Around", "Space", "Ensures a space before and after each character in a defined list.", "spacearoundfilter.html", 15.0)]
	public class SpaceAroundFilter : Filter
	{
		public String CharList = "-";
		public bool AlphaNumOnly = true;

		#region Filter Logic
		//Main name conversion routine
		public override void Apply(ref string CurrentName)
		{
			//optimize the init size for maximal possible size increase
			StringBuilder sCurrentName = new StringBuilder(CurrentName.Length+10);

			for (int i = 0; i < CurrentName.Length; ++i)
			{
				char C = CurrentName[i];

				if (CharList.IndexOf(C) >= 0)
				{
					// With AlphaNumOnly, a space goes before the character only when the previous
					// one is a letter or digit, and after it only when the next one is; "a--b"
					// becomes "a -- b", since neither dash gets a space next to the other.
					if (!AlphaNumOnly || 
						(AlphaNumOnly && i > 0 && Char.IsLetterOrDigit(CurrentName[i - 1])))
					{
						sCurrentName.Append(FilterUtils.SpaceChar);
					}

					sCurrentName.Append(C);

					
					if (!AlphaNumOnly || 
						(AlphaNumOnly && i < (CurrentName.Length - 1) 
						&& Char.IsLetterOrDigit(CurrentName[i + 1])))
					{
						sCurrentName.Append(FilterUtils.SpaceChar);
					}
				}
				else
				{
					sCurrentName.Append(C);
				}
			}

			//transfer
			CurrentName = sCurrentName.ToString();
		}
		#endregion
		#region Editor Access

		protected override Control CreateEditor()
		{
			return new SpaceAroundFilterEditor(this);
		}

		#endregion
	}
}
