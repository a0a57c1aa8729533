/*
 * Picks a token out of the output of a nested format string. SetFormatString parses the parameters
 * and builds a Formatter for WorkOn. Apply then runs that formatter, splits its text on SepString
 * and returns the chosen token, optionally joined with all tokens before or after it.
 * SetFormatString must run before Apply or AfterGroupApply, which use the formatter it creates.
 */
using System;
using System.Windows.Forms;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	[FpInfoAttribute("Token", "General", "Use a token from another format string", "token")]
	public class TokenFP : Fp
	{
		public string WorkOn = "<file-name>";
		public string SepString = "-";
		public int TokenNum = 1;
		public bool IncludeNext;
		public bool IncludePrev;

		#region Fp members
		Formatter mWorkOnFormatter;

		protected override Control CreateEditor()
		{
			return new TokenFPEditor(this);
		}

		public override string GetFormatString()
		{
			return String.Format("{0}:{1},{2},{3},{4},{5}",
				Info.Initial,
				TokenNum,
				FilterUtils.EscapeFormattingParameterLiteral(SepString),
				FilterUtils.BoolToChar(IncludePrev),
				FilterUtils.BoolToChar(IncludeNext),
				WorkOn
			);
		}

		public override void SetFormatString(string Text)
		{
			var reader = new FormatStringReader(Text);
			reader.ReadInitial(Info.Initial);
			TokenNum = reader.ReadNaturalNumber("token-num");
			SepString = reader.ReadString("separator");
			IncludePrev = reader.ReadBoolParam("include-prev");
			IncludeNext = reader.ReadBoolParam("include-next");
			WorkOn = reader.ReadLastParam("work-on");
			try
			{
				mWorkOnFormatter = new Formatter(WorkOn);
			}
			catch (FormattingException e)
			{
				ThrowFormattingException(
					"'" + WorkOn + "' is not a valid format string:\n" +e.Message
				);
			}
		}

		public override void AfterGroupApply()
		{
			base.AfterGroupApply();
			mWorkOnFormatter.AfterGroupApply();
		}

		public override String Apply()
		{
			string s;
			mWorkOnFormatter.Apply(out s);
			// When the nested output is null or empty, the result is null rather than an error.
			if (s == null || s.Length == 0)
				return null;

			var tokens = FilterUtils.Split(s, SepString);
			if (TokenNum > tokens.Length)
			{
				ThrowFormattingException("Token-Num exceeds number of tokens in string '" + s + "'");
			}

			if (IncludeNext || IncludePrev)
			{
				// TokenNum is 1-based, so for "a-b-c" with TokenNum 2 the result is "b".
				// IncludePrev gives "a-b", IncludeNext gives "b-c", and both give "a-b-c".
				var start = TokenNum - 1;
				var end = start;
				if (IncludePrev) start = 0;
				if (IncludeNext) end = tokens.Length - 1;
				return String.Join(SepString, tokens, start, end - start + 1);
			}

			return tokens[TokenNum - 1];
		}
		#endregion
	} // class TokenFP
} // namespace
