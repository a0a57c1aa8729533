/*
 * Format part that returns the item's "Name" value from the "Basic" property group as is, null
 * included.
 */
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
    [FpInfoAttribute("Filename", "File Name", "Use the filename without extension", "file-name")]
    public class FileNameFP : SimpleFP
    {
        public override string Apply()
        {
            return (string)FilterApplyContext.GetPropertyValue("Basic", "Name");
        }
    }
}
