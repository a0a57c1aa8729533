using System.Windows.Forms;
using System.Xml.Serialization;
using SeldaVio.MFR.Props;
using SeldaVio.MFR.Format;

namespace SeldaVio.MFR.Filters
{
	[FilterInfo("Counter","Format","Replace name with a serial number.","counterfilter.html",11)]
	public class CounterFilter : FPFilter
	{
		
		public CounterFilter()
		{
			this.FPString = "counter";
			this.Suffix = " - <file-name>";

		}

		protected override System.Windows.Forms.Control CreateEditor()
		{
			return new FPFilterEditor( this, "Counter", typeof( CounterFormattingParameter ) );
		}

	}
}
