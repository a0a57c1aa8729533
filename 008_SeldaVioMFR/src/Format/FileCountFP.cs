/*
 * Returns the "FileCount" value of the "Extended" property group as text.
 */
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	[FpInfo("Folder File Count", "File Properties", "Use the count of files in the item's folder", "file-count")]
	public class FileCountFP : SimpleFP
	{
		public override string Apply()
		{
			return FilterApplyContext.GetPropertyValue("Extended", "FileCount").ToString();
		}
	}
}
