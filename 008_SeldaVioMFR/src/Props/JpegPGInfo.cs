/*
 * Registers the Jpeg property group with twelve EXIF-backed properties and creates a JpegPG for
 * it. Each key has the form "ExifDirectory*tag", which JpegPG splits at '*' to choose the metadata
 * directory by class name and the numeric tag to describe.
 */
using System.Collections;

namespace SeldaVio.MFR.Props
{
	public class JpegPGInfo : PropGroupInfo
	{
		public override void Init()
		{
			mOrderValue = 4;
			mID = "Jpeg";
			mName = "Jpeg";

			// The list is turned into a typed PropInfo array at the end, so the order of the Add
			// calls is the order of the properties.
			ArrayList al = new ArrayList();

			// The first five entries are labelled as Windows fields, and the seven after them have
			// an empty description.
			al.Add(new PropInfo(mName, "ExifDirectory*40091", "Title", "Image title (Windows)", PropertyType.StringProp, 100));
			al.Add(new PropInfo(mName, "ExifDirectory*40095", "Subject", "Image subject (Windows)", PropertyType.StringProp, 100));
			al.Add(new PropInfo(mName, "ExifDirectory*40093", "Author", "Image author (Windows)", PropertyType.StringProp, 100));
			al.Add(new PropInfo(mName, "ExifDirectory*40094", "Keywords", "Image keywords (Windows)", PropertyType.StringProp, 100));
			al.Add(new PropInfo(mName, "ExifDirectory*40092", "Comments", "Image comments (Windows)", PropertyType.StringProp, 100));
			
			al.Add(new PropInfo(mName, "ExifDirectory*306", "Date/Time", string.Empty, PropertyType.StringProp, 60));
			al.Add(new PropInfo(mName, "ExifDirectory*271", "Make", string.Empty, PropertyType.StringProp, 80));
			al.Add(new PropInfo(mName, "ExifDirectory*272", "Model", string.Empty, PropertyType.StringProp, 60));
			al.Add(new PropInfo(mName, "ExifDirectory*270", "Description", string.Empty, PropertyType.StringProp, 80));
			al.Add(new PropInfo(mName, "ExifDirectory*315", "Artist", string.Empty, PropertyType.StringProp, 60));
			al.Add(new PropInfo(mName, "ExifDirectory*37393", "Image Number", string.Empty, PropertyType.StringProp, 40));
			al.Add(new PropInfo(mName, "ExifDirectory*37510", "User Comment", string.Empty, PropertyType.StringProp, 60));

			mPropInfos = (PropInfo[])al.ToArray(typeof(PropInfo));
		}

		public override PropGroup CreatePropertyGroup()
		{
			return new JpegPG();
		}
	}
}
