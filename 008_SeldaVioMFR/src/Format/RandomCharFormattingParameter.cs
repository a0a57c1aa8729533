/*
 * Returns one random character whose code lies between the codes of Start and End, inclusive. The
 * two characters are stored in the format string, and both default to the A to Z range. Apply
 * works on ASCII byte values, so the result is always a single ASCII character.
 */
using System;
using System.Windows.Forms;
using System.Text;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	[FormattingParameterInfo("Random Char", "General", "Adds a random character, in a specified range", "random-char")]
	public class RandomCharFormattingParameter : FormattingParameter
	{
		// format string : >%:<range-start-char>,<range-end-char>>
		public char Start;
		public char End;

		private void InitializeValues()
		{
			this.Start = 'A';
			this.End = 'Z';
		}

		public RandomCharFormattingParameter()
		{
			this.InitializeValues();
		}

		protected override Control CreateEditor()
		{
			return new RandomCharFPEditor(this);
		}

		public override string GetFormatString()
		{
			return string.Format("{0}:{1},{2}", FormattingParameterInfo.Initial, FilterUtils.EscapeFormattingParameterLiteral(Start.ToString()), FilterUtils.EscapeFormattingParameterLiteral(End.ToString()));
		}

		public override void SetFormatString(string Text)
		{
			FormatStringReader fsp = new FormatStringReader(Text);
			if (fsp.IsInitialOnly(this.FormattingParameterInfo.Initial))
			{
				this.InitializeValues();
				return;
			}
			fsp.ReadInitial(this.FormattingParameterInfo.Initial);
			this.Start = fsp.ReadCharParam("range-start-char");
			this.End = fsp.ReadCharParam("range-end-char");
		}

		public override string Apply()
		{
			// Encoding.ASCII turns any character outside ASCII into '?', code 63, so such a bound
			// becomes 63.
			int Min = Encoding.ASCII.GetBytes(this.Start.ToString())[0];
			int Max = Encoding.ASCII.GetBytes(this.End.ToString())[0];
			FilterUtils.MinMax(ref Min, ref Max);
			// Random.Next excludes its upper bound, so 1 is added to Max; for 'A' to 'Z' this is
			// Next(65, 91), giving 65 to 90.
			byte RandomValue = (byte)(FilterUtils.Rand.Next(Min, Max + 1));
			return Encoding.ASCII.GetString(new byte[] { RandomValue });
		}
	}
}
