namespace SeldaVio.MFR.Filters
{
	using System;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// This filter will separate text into words based on uppercase characters.
	/// For example, "PearlJam" will become "Pearl Jam"
	/// "AlabamaMusic" -> "Alabama Music"
	/// </summary>
	[FilterInfo("Separate Capitalized Text",
		"Space", "Split capitalized text into words.", 
		"sepcaptextfilter.html", 20)]

	public class SeparateCapTextFilter : Filter
	{
		/// <summary>
		/// When this is false, digits count as "other" and never cause a break.
		/// </summary>
		public bool SplitNumbers = true;

		/// <summary>
		/// Returns the type of a character for comparison.
		/// </summary>
		private int GetCharType(char c)
		{
			if (SplitNumbers && Char.IsDigit(c))
				return 1;
			else if (Char.IsLower(c))
				return 2;
			else if (Char.IsUpper(c))
				return 3;
			else 
				return 0; // other
		}

		/// <summary>
		/// Returns true if a separator is required between these two characers.
		/// </summary>
		private bool SepReq(char c1, char c2)
		{
			int t1 = GetCharType(c1);
			int t2 = GetCharType(c2);

			// For example, "ABC" becomes "A B C", "Track12" becomes "Track 12", and "12ab" stays
			// as it is.
			if (t1 == 3 && t2 == 3) // uppercase-uppercase
				return true;
			
			else if (t1 == 0 || t2 == 0 || t1 == t2) // no break
				return false;

			else if (t1 == 2)	/* lower-upper or lower-number */
				return true;
			
			else if (t1 == 3 && t2 == 1)	/* upper-number */
				return true;

			else
				return false;
		}
		
		// with these two, we have
		// lower-lower - none								- no break
		// lower-upper - space								- break
		// lower-number - space								- break
		
		// upper-lower - none								- no break
		// upper-upper - space								- break
		// upper-number - space								- break

		// number-lower - none								- no break
		// number-upper - none								- no break
		// number-number - none								- no break

		public override void Apply(ref string CurrentName)
		{
			// check input
			if (CurrentName.Length == 0) return;

			// create the new name to build
			StringBuilder n = new StringBuilder(CurrentName.Length + 15);
			
			// go through character pairs and insert spaces where requried
			for (int i = 0; i < CurrentName.Length - 1; i++)
			{
				// get two chars to compare
				char c1 = CurrentName[i];
				// The loop ends one short so that i + 1 stays in range, and the last character is
				// appended after it. The empty-name early return matters because Length - 1 would
				// otherwise be -1. A one-character name skips the loop entirely.
				char c2 = CurrentName[i + 1];

				// add char
				n.Append(c1);

				// if necessary, add sep
				if (SepReq(c1, c2))
					n.Append(FilterUtils.SpaceChar);
			}

			// add last char
			n.Append(CurrentName[CurrentName.Length -1]);

			// save new name
			CurrentName = n.ToString();
		}

		protected override Control CreateEditor()
		{
			return new SeparateCapTextFilterEditor(this);
		}
	}
}
