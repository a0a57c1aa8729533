using System;
using System.Windows.Forms;
using System.Text;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Summary description for SpaceAfterFilter.
	/// </summary>
	[FilterInfo("Space After", "Space", "Ensures a space after each character in a defined list.", "spaceafterfilter.html", 17.0)]
	public class SpaceAfterFilter : Filter
	{
		public String CharList = ",;!";
		public bool AlphaNumOnly = true;

		#region Filter Logic
		//Main name conversion routine
		public override void Apply(ref string CurrentName)
		{
			//optimize the init size
			StringBuilder sCurrentName = new StringBuilder(CurrentName.Length+10);

			for (int i = 0; i < CurrentName.Length; ++i)
			{
				char C = CurrentName[i];
				sCurrentName.Append(C);

				//then add the space if not alphanum only
				if (CharList.IndexOf(C) >= 0)
				{
					// With AlphaNumOnly, a space is added only when a letter or digit follows, so
					// a trailing listed character gets none: "a,b;" becomes "a, b;".
					if (!AlphaNumOnly ||
						(AlphaNumOnly && i < (CurrentName.Length - 1) 
						&& Char.IsLetterOrDigit(CurrentName[i + 1])))
					{
						// Uses the shared separator, which SpaceCharFilter swaps during its Apply.
						sCurrentName.Append(FilterUtils.SpaceChar);
					}
				}
			}

			//transfer
			CurrentName = sCurrentName.ToString();
		}
		#endregion
		#region Editor Access

		protected override Control CreateEditor()
		{
			return new SpaceAfterFilterEditor(this);
		}

		#endregion
	}
}
