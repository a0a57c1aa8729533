using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Represents a <code>Fp</code> which takes the item's file name extension
	/// </summary>
	[FpInfo("Extension", "File Name", "Use the filename extension", "file-extension")]
	public class ExtensionFP : SimpleFP
	{
		public override string Apply()
		{
			return (string) FilterApplyContext.GetPropertyValue("Basic", "Extension");
		}
	}
}
