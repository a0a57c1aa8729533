/*
 * Returns part of the text produced by a nested format string, such as the file name.
 * SetFormatString parses the positions and the nested string, then builds a Formatter for it, so
 * that call must come before any group is applied. The group start and end calls are passed on to
 * that Formatter. Apply then cuts the segment between FromPos and ToPos from each result.
 */
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	[FormattingParameterInfo("Substring", "General", "Use a substring of another format string", "substr")]
	public class SubstringFormattingParameter : FormattingParameter
	{
		// Format string for us: >@:<from-index>,<to-index>,<work-on-format-string>>
		public int FromPos = 1;
		public int ToPos = -1;
		public string WorkOn = "<file-name>";

		/// <summary>
		/// Built in SetFormatString from WorkOn; a parse error is reported as a formatting
		/// exception naming the bad string.
		/// </summary>
		Formatter mWorkOnFormatter;

		protected override System.Windows.Forms.Control CreateEditor()
		{
			return new SubstringFPEditor(this);
		}

		public override string GetFormatString()
		{
			return string.Format("{0}:{1},{2},{3}", FormattingParameterInfo.Initial, FromPos, ToPos, WorkOn);
		}

		public override void SetFormatString(string Text)
		{
			FormatStringReader fsp = new FormatStringReader(Text);
			fsp.ReadInitial(this.FormattingParameterInfo.Initial);
			this.FromPos = fsp.ReadNumericParam("from-pos");
			this.ToPos = fsp.ReadNumericParam("to-pos");
			this.WorkOn = fsp.ReadLastParam("work-on-format-string");

			try
			{
				mWorkOnFormatter = new Formatter(this.WorkOn);
			}
			catch (FormattingException FormatEx)
			{
				base.ThrowFormattingException("'" + this.WorkOn + "' is not a valid format string:\n" + FormatEx.Message);
			}
		}

		public override void BeforeGroupApply()
		{
			base.BeforeGroupApply();
			// Forwarded so that parameters inside the nested string get their own per-group setup.
			mWorkOnFormatter.BeforeGroupApply();
		}

		public override void AfterGroupApply()
		{
			base.AfterGroupApply();
			mWorkOnFormatter.AfterGroupApply();
		}

		public override string Apply()
		{
			string s;
			mWorkOnFormatter.Apply(out s);
			// Empty nested output, or a segment that GetStringSegment rejects, produces null
			// rather than text.
			if (string.IsNullOrEmpty(s))
			{
				return null;
			}
			Segment seg = new Segment(FromPos, ToPos);
			seg = FilterUtils.GetStringSegment(s, seg);
			if (seg == null)
			{
				return null;
			}
			// The segment's end is inclusive; for example, Start 2 and End 4 take 3 characters
			// starting at index 2.
			return s.Substring(seg.Start, seg.End - seg.Start + 1);
		}
	}
}
