/*
 * Evaluates a nested format string and returns a segment of its result. SetFormatString parses
 * "initial:from,to,work-on" and builds the nested Formatter, so it has to run before Apply and
 * AfterGroupApply. FilterUtils.GetStringSegment turns FromPos and ToPos into Start and End
 * indices.
 */
using System.Windows.Forms;
using SeldaVio.MFR;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Represents a <code>Fp</code> which uses a substring of another format string.
	/// </summary>
	[FpInfo("Substring", "General", "Use a substring of another format string", "substr")]
	public class SubstringFP : Fp
	{
		public string WorkOn = "<file-name>";
		public int FromPos = 1;
		public int ToPos = -1;

		private Formatter mWorkOnFormatter;

		protected override Control CreateEditor()
		{
			return new SubstringFPEditor(this);
		}
	
		public override string GetFormatString()
		{
			return string.Format("{0}:{1},{2},{3}", Info.Initial, FromPos, ToPos, WorkOn);
		}

		public override void SetFormatString(string Text)
		{
			FormatStringReader R = new FormatStringReader(Text);
			R.ReadInitial(Info.Initial);
			FromPos = R.ReadNumericParam("from-pos");
			ToPos = R.ReadNumericParam("to-pos");
			WorkOn = R.ReadLastParam("work-on-format-string");

			try
			{
				this.mWorkOnFormatter = new Formatter(WorkOn);
			}
			catch (FormattingException ex)
			{
				// A bad nested string is reported together with the parser's own message.
				ThrowFormattingException("'" + WorkOn + "' is not a valid format string:\n" + ex.Message);
			}
		}

		public override void AfterGroupApply()
		{
			base.AfterGroupApply ();
			this.mWorkOnFormatter.AfterGroupApply ();
		}

		public override string Apply()
		{
			string S;
			this.mWorkOnFormatter.Apply(out S);

			// An empty nested result, or a segment that cannot be resolved, gives null instead of
			// a string.
			if (S == null || S.Length == 0) return null;

			Segment Seg = new Segment(this.FromPos, this.ToPos);
			Seg = FilterUtils.GetStringSegment(S, Seg);

			if (Seg == null) return null;

			// End is inclusive. For example, Start 0 and End 3 take 4 characters.
			return S.Substring(Seg.Start, Seg.End-Seg.Start+1);
		}
	}
}
