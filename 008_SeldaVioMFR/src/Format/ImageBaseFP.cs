namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Base class for image-related formatting parameters.
	/// </summary>
	public abstract class ImageBaseFP : SeldaVio.MFR.Filters.SimpleFormattingParameter
	{
		/// <summary>
		/// Returns null when the file has no such image property; any other value is returned as
		/// its ToString text.
		/// </summary>
		protected string GetImageParam(string FieldID)
		{
			object val = FilterApplyContext.GetPropertyValue("Image", FieldID);
			if (val == null)
				return null;

			return val.ToString();
		}
	}
}
