/*
 * Describes the "Image" property group: sort order 3, its id, its display name and seven numeric
 * properties. Their keys match the keys that ImagePG.GetInitialValue handles, and
 * CreatePropertyGroup makes ImagePG instances.
 */
using System.Drawing;


namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// Summary description for ImagePGInfo.
	/// </summary>
	public class ImagePGInfo : PropGroupInfo
	{
		public override void Init()
		{
			this.mOrderValue = 3;
			this.mID = "Image";
			this.mName = "Image";

			System.Collections.ArrayList L = new System.Collections.ArrayList();

			// The "Error" key that ImagePG also answers is not listed here.
			L.Add(new PropInfo(mName, "Format", "Format", "Image format (codec)", PropertyType.Numeric, 60));
			L.Add(new PropInfo(mName, "Width", "Width", "Image width in pixels", PropertyType.Numeric, 40));
			L.Add(new PropInfo(mName, "Height", "Height", "Image height in pixels", PropertyType.Numeric, 40));
			L.Add(new PropInfo(mName, "BitDepth", "Bit Depth", "Image Bit Depth", PropertyType.Numeric, 40));
			L.Add(new PropInfo(mName, "HorzRes", "Horizontal Resolution", "Horizontal Resolution", PropertyType.Numeric, 40));
			L.Add(new PropInfo(mName, "VertRes", "Vertical Resolution", "Vertical Resolution", PropertyType.Numeric, 40));
			L.Add(new PropInfo(mName, "Frames", "Frames Count", "Number of frames in image", PropertyType.Numeric, 40));

			// The list order becomes the display order of the properties.
			this.mPropInfos = (PropInfo[]) L.ToArray(typeof(PropInfo));
		}

		public override PropGroup CreatePropertyGroup()
		{
			return new ImagePG();
		}
	}
}
