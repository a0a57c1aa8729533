/*
 * Extracts one token, or a run of tokens, from the text produced by a nested format string after
 * splitting that text on a separator. SetFormatString parses the parameter text and builds the
 * nested Formatter. Apply, BeforeGroupApply and AfterGroupApply all use that Formatter, so
 * SetFormatString must run before any of them. GetFormatString writes the fields in the same order
 * that SetFormatString reads them back.
 */
using System.Linq;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
  [FormattingParameterInfo("Token", "General", "Use a token from another format string", "token")]
	public class TokenFormattingParameter : FormattingParameter
	{
		public string WorkOn = "<file-name>";
		public string SepString = "-";
		/// <summary>
		/// TokenNum is 1-based, so Apply reads the first token at index 0.
		/// </summary>
		public int TokenNum = 1;
		public bool IncludeNext;
		public bool IncludePrev;
		/// <summary>
		/// This formatter is built only in SetFormatString; assigning WorkOn directly does not
		/// rebuild it.
		/// </summary>
		Formatter mWorkOnFormatter;

		public TokenFormattingParameter()
		{
		}

		protected override System.Windows.Forms.Control CreateEditor()
		{
			return new TokenFPEditor(this);
		}

		/// <summary>
		/// Group start and end are passed on to the nested formatter so its per-group handling runs
		/// alongside this parameter's.
		/// </summary>
		public override void BeforeGroupApply()
		{
			base.BeforeGroupApply();
			mWorkOnFormatter.BeforeGroupApply();
		}

		public override string GetFormatString()
		{
			// WorkOn is written last because SetFormatString reads it with ReadLastParam after the
			// other fields.
			return string.Format("{0}:{1},{2},{3},{4},{5}",
				FormattingParameterInfo.Initial,
				TokenNum,
				FilterUtils.EscapeFormattingParameterLiteral(SepString),
				FilterUtils.BoolToChar(IncludePrev),
				FilterUtils.BoolToChar(IncludeNext),
				WorkOn);
		}

		public override void SetFormatString(string Text)
		{
			FormatStringReader Rdr = new FormatStringReader(Text);
			Rdr.ReadInitial(FormattingParameterInfo.Initial);
			TokenNum = Rdr.ReadNaturalNumber("token-num");
			SepString = Rdr.ReadString("separator");
			IncludePrev = Rdr.ReadBoolParam("include-prev");
			IncludeNext = Rdr.ReadBoolParam("include-next");
			WorkOn = Rdr.ReadLastParam("work-on");
			// An invalid nested format string is reported as this parameter's formatting error,
			// naming WorkOn and carrying the inner message.
			try
			{
				mWorkOnFormatter = new Formatter(WorkOn);
			}
			catch (FormattingException Ex)
			{ 
				ThrowFormattingException("'" + WorkOn + 
					"' is not a valid format string:\n" + Ex.Message);
			}
		}

		public override void AfterGroupApply()
		{
			base.AfterGroupApply();
			mWorkOnFormatter.AfterGroupApply();
		}

    public override string Apply()
    {
      // Get the token-string
      string text;
      mWorkOnFormatter.Apply(out text);

      // When the nested result is null or empty, Apply returns null without splitting.
      if (string.IsNullOrEmpty(text))
      {
        return null;
      }

      string[] tokens = FilterUtils.Split(text, SepString);

      // A TokenNum larger than the number of tokens throws rather than returning null.
      if (TokenNum > tokens.Length)
      {
        ThrowFormattingException("Token-Num exceeds number of tokens in string '" + text + "'");
      }

      if (IncludeNext == false && IncludePrev == false)
      {
        return tokens[TokenNum - 1];
      }
      else
      {
        // For example, with tokens a, b, c, d and TokenNum 2, IncludePrev alone gives "a-b",
        // IncludeNext alone gives "b-c-d", and both give the whole run, each rejoined with
        // SepString.
        int iBegin = TokenNum - 1;
        int iEnd = iBegin;
        if (IncludePrev)
        {
          iBegin = 0;
        }
        if (IncludeNext)
        {
          iEnd = tokens.Length - 1;
        }
        return string.Join(SepString, tokens, iBegin, iEnd - iBegin + 1);
      }

    }
  }
}
