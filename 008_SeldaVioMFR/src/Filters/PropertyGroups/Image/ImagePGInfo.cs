/*
 * Describes the "Image" property group: Init sets its order value, ID and display name and builds
 * seven string-typed property descriptors, and CreatePropertyGroup returns a new ImagePG each time
 * it is called.
 */
namespace SeldaVio.MFR.Filters.PropertyGroups.Image
{
	using System;
	using System.Collections;
	using SeldaVio.MFR.Props;

	/// <summary>
	/// Provides information about image properties.
	/// </summary>
	public class ImagePGInfo : PropGroupInfo
	{
		/// <summary>
		/// Initializes information about image properties.
		/// </summary>		
		public override void Init()
		{
			mOrderValue = 3;
			mID = "Image";
			mName = "Image";

			// Descriptors are gathered in an untyped ArrayList and turned into a typed array at
			// the end, so the Add order here becomes the order of mPropInfos.
			ArrayList al = new ArrayList();
			al.Add(new PropInfo(mName, "Format", "Format", "Image format (codec)", PropertyType.String, 60));
			al.Add(new PropInfo(mName, "Width", "Width", "Image width in pixels", PropertyType.String, 40));
			al.Add(new PropInfo(mName, "Height", "Height", "Image height in pixels", PropertyType.String, 40));
			al.Add(new PropInfo(mName, "BitDepth", "Bit Depth", "Image Bit Depth", PropertyType.String, 40));
			al.Add(new PropInfo(mName, "HorzRes", "Horizontal Resolution", "Horizontal Resolution", PropertyType.String, 40));
			al.Add(new PropInfo(mName, "VertRes", "Vertical Resolution", "Vertical Resolution", PropertyType.String, 40));
			al.Add(new PropInfo(mName, "Frames", "Frames Count", "Number of frames in image", PropertyType.String, 40));

			// ToArray with typeof(PropInfo) needs every element to be a PropInfo, otherwise it
			// throws InvalidCastException.
			mPropInfos = (PropInfo[])al.ToArray(typeof(PropInfo));
		}

		/// <summary>
		/// Creates group for image properties.
		/// </summary>
		/// <returns>Image properties group.</returns>
		public override PropertyGroup CreatePropertyGroup()
		{
			return new ImagePG();
		}
	}
}
