/*
 * Provides three file-name pieces of the current item, read from the "Basic" property group: the
 * extension, the name without extension and the full name.
 */
using System.IO;

using System.Windows.Forms;

using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{	
	[FormattingParameterInfoAttribute("Extension", "File Name", "Use the filename extension", "file-extension")]
	public class ExtensionFormattingParameter : SimpleFormattingParameter
	{
		public override string Apply()
		{
			// This is a direct cast, so a missing value gives null, while a stored value that is
			// not a string would throw InvalidCastException.
			return (string)this.FilterApplyContext.GetPropertyValue("Basic", "Extension");
		}		
	}

	[FormattingParameterInfoAttribute("Filename", "File Name", "Use the filename without extension", "file-name")]
	public class FileNameFormattingParameter : SimpleFormattingParameter
	{
		public override string Apply()
		{
			return (string)this.FilterApplyContext.GetPropertyValue("Basic", "Name");
		}
	}

	[FormattingParameterInfoAttribute("Full Name", "File Name", "Use full filename name including extension", "full-name")]
	public class FullNameFormattingParameter : SimpleFormattingParameter
	{
		
		public override string Apply()
		{
			return (string)this.FilterApplyContext.GetPropertyValue("Basic", "FullName");
		}
	}
}
