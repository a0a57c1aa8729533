/*
 * Filter that picks the word separator (space, underscore or a custom character) and rewrites
 * other separators to it. Apply stores the choice in the shared FilterUtils.SpaceChar, which
 * SpaceAroundFilter also appends, and AfterApply restores the earlier value, so the two calls
 * belong together.
 */
using System;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Summary description for SpaceCharFilter.
	/// </summary>
	[FilterInfo("Space Character", "Space", "Defines which character will be used to separate between words.", "spacecharfilter.html", 10.0)]
	public class SpaceCharFilter : Filter
	{
		public bool DefSpace = true, DefUnderscore, DefCustom;

		public char DefCustomChar = '-';

		//options
		public bool ReplaceSpaces = true;
		public bool ReplaceUnderscores = true;
		public bool Replace20s = true;
		
		public bool ReplaceCustom;
		public String ReplaceCustomStr = String.Empty;

		#region Filter Logic

		char mOriginalSpaceChar;

		public override void BeforeGroupApply()
		{
			base.BeforeGroupApply();

			// Checked once before a group, so a custom choice with a zero character fails before
			// any name is changed.
			if (DefCustom && DefCustomChar == 0)
				throw new FilterException("Space character not defined");
		}

		//Main name conversion routine
		public override void Apply(ref string CurrentName)
		{
			//the space char
			char C;
			// DefSpace wins over DefUnderscore, which wins over DefCustom; with none set,
			// DefCustomChar is still used.
			if (DefSpace) C = ' ';
			else if (DefUnderscore) C = '_';
			else C = DefCustomChar;

			//conversion options
			mOriginalSpaceChar = FilterUtils.SpaceChar;
			FilterUtils.SpaceChar = C;
			
			// Replacing a character with itself is skipped: with underscore chosen, spaces are
			// converted but underscores stay as they are.
			if (ReplaceSpaces && C != ' ')
				CurrentName = FilterUtils.ReplaceWithSpaceChar(CurrentName,  " ");
			if (ReplaceUnderscores && C != '_')
				CurrentName = FilterUtils.ReplaceWithSpaceChar(CurrentName,  "_");
			if (Replace20s)
				CurrentName = FilterUtils.ReplaceWithSpaceChar(CurrentName,  "%20");
			if (ReplaceCustom && ReplaceCustomStr != null && ReplaceCustomStr.Length > 0)
				CurrentName = FilterUtils.ReplaceWithSpaceChar(CurrentName,  ReplaceCustomStr);
			
		}

		public override void AfterApply()
		{
			base.AfterApply();
			FilterUtils.SpaceChar = mOriginalSpaceChar;
		}
		#endregion

		#region Editor Access

		protected override Control CreateEditor()
		{
			return new SpaceCharFilterEditor(this);
		}

		#endregion
	}
}
