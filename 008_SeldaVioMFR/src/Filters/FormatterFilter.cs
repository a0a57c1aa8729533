/*
 * Adds nothing to BaseFormatterFilter, so the user-edited FormatString alone decides each new
 * name.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using SeldaVio.MFR.Props;
using SeldaVio.MFR.Format;

namespace SeldaVio.MFR.Filters
{
	[FilterInfo("Formatter","Format","Replace current name with a parsed format string.",
				 "formatterfilter.html",10)]
	public class FormatterFilter : BaseFormatterFilter
	{
		public FormatterFilter()
		{
		}
	}
}
