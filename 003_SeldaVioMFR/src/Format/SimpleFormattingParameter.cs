using System;
using System.Windows.Forms;
using SeldaVio.MFR.Format;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Base for parameters that take no arguments: the format string is the initial alone, and
	/// there is nothing to edit.
	/// </summary>
	public abstract class SimpleFormattingParameter : FormattingParameter
	{
		protected override Control CreateEditor()
		{
			return null;
		}

		public override string GetFormatString()
		{
			return FormattingParameterInfo.Initial;
		}

		/// <summary>
		/// Accepts the initial only, ignoring case as the parser does when it matches it.
		/// </summary>
		public override void SetFormatString(string Text)
		{
			if (String.Compare(Text, GetFormatString(), true) != 0)
				ThrowFormattingException("Error in format string");
		}
	}
}
