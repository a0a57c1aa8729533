/*
 * Holds two property-group descriptions: JpegGeoPGInfo lists latitude, longitude and three
 * nearby-name properties for JpegGeoPG, and JpegPGInfo lists twelve tag properties for JpegPG.
 * Each Init fills the order value, ID, display name and a typed PropInfo array, and each
 * CreatePropertyGroup returns a new group object. Both classes set order value 4.
 */
namespace SeldaVio.MFR.Filters.PropertyGroups.Image
{
	using System;
	using System.Collections;
	using SeldaVio.MFR.Props;

	/// <summary>
	/// Provides information about jpeg properties (nearest area, coordinates).
	/// </summary>
	public class JpegGeoPGInfo : PropGroupInfo
	{
		public override void Init()
		{
			mOrderValue = 4;
			mID = "JpegGeo";
			mName = "Jpeg Geo";

			ArrayList al = new ArrayList();
			al.Add(new PropInfo(mName, "Latitude", "Latitude", "Image Latitude", PropertyType.String, 100));
			al.Add(new PropInfo(mName, "Longitude", "Longitude", "Image Longitude", PropertyType.String, 100));
			// The numbered Nearby keys go from the widest area to the narrowest, as their display
			// names show: country, then region, then place.
			al.Add(new PropInfo(mName, "Nearby1", "Nearby Country", "Name of the nearest country", PropertyType.String, 60));
			al.Add(new PropInfo(mName, "Nearby2", "Nearby Region", "Name of the nearest region", PropertyType.String, 60));
			al.Add(new PropInfo(mName, "Nearby3", "Nearby Place", "Name of the nearest place or city", PropertyType.String, 60));

			mPropInfos = (PropInfo[])al.ToArray(typeof(PropInfo));
		}

		public override PropertyGroup CreatePropertyGroup()
		{
			return new JpegGeoPG();
		}
	}

	/// <summary>
	/// Provides information about jpeg properties.
	/// </summary>
	public class JpegPGInfo : PropGroupInfo
	{
		/// <summary>
		/// Initializes information about jpeg properties.
		/// </summary>
		public override void Init()
		{
			mOrderValue = 4;
			mID = "Jpeg";
			mName = "Jpeg Tag";

			ArrayList al = new ArrayList();
			// Each key joins a directory name and a number with '*', and the column title stands
			// beside it, so a new entry needs a key written in this same form.
			al.Add(new PropInfo(mName, "ExifDirectory*40091", "Title", "Image title (Windows)", PropertyType.String, 100));
			al.Add(new PropInfo(mName, "ExifDirectory*40095", "Subject", "Image subject (Windows)", PropertyType.String, 100));
			al.Add(new PropInfo(mName, "ExifDirectory*40093", "Author", "Image author (Windows)", PropertyType.String, 100));
			al.Add(new PropInfo(mName, "ExifDirectory*40094", "Keywords", "Image keywords (Windows)", PropertyType.String, 100));
			al.Add(new PropInfo(mName, "ExifDirectory*40092", "Comments", "Image comments (Windows)", PropertyType.String, 100));

			// The entries from here on pass an empty description, unlike the five above.
			al.Add(new PropInfo(mName, "ExifDirectory*36867", "Date/Time Taken", string.Empty, PropertyType.String, 60));
			al.Add(new PropInfo(mName, "ExifDirectory*271", "Make", string.Empty, PropertyType.String, 80));
			al.Add(new PropInfo(mName, "ExifDirectory*272", "Model", string.Empty, PropertyType.String, 60));
			al.Add(new PropInfo(mName, "ExifDirectory*270", "Description", string.Empty, PropertyType.String, 80));
			al.Add(new PropInfo(mName, "ExifDirectory*315", "Artist", string.Empty, PropertyType.String, 60));
			al.Add(new PropInfo(mName, "ExifDirectory*37393", "Image Number", string.Empty, PropertyType.String, 40));
			al.Add(new PropInfo(mName, "ExifDirectory*37510", "User Comment", string.Empty, PropertyType.String, 60));

			// ToArray(typeof(PropInfo)) keeps the Add order, giving twelve descriptors.
			mPropInfos = (PropInfo[])al.ToArray(typeof(PropInfo));
		}

		/// <summary>
		/// Creates group for jpeg properties.
		/// </summary>
		/// <returns>Jpeg properties group.</returns>
		public override PropertyGroup CreatePropertyGroup()
		{
			return new JpegPG();
		}
	}
}
