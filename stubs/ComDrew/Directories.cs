// Stand-in for the directory classes (Exif, GPS, IPTC, JPEG) of Drew Noakes' old
// metadata library, which is not part of this source. AbstractDirectory names the MetadataExtractor
// directories behind each one.
using System;
using System.Globalization;

namespace com.drew.metadata
{
	/// <summary>
	/// The main Exif tags: IFD0 and the Exif SubIFD together.
	/// </summary>
	public class ExifDirectory : AbstractDirectory
	{
		public override string GetName()
		{
			return "Exif";
		}
	}

	public class ExifInteropDirectory : AbstractDirectory
	{
		public override string GetName()
		{
			return "Interoperability";
		}
	}

	public class GpsDirectory : AbstractDirectory
	{
		public override string GetName()
		{
			return "GPS";
		}

		/// <summary>
		/// Latitudes and longitudes are given as unsigned degrees, whole minutes and seconds, e.g.
		/// 40°32'39.84" (the reference tag tells N/S or E/W); the seconds use the current culture.
		/// </summary>
		protected override string describe(MetadataExtractor.Directory pDirectory, int pTagType)
		{
			if (pTagType != 2 && pTagType != 4 && pTagType != 20 && pTagType != 22)
				return base.describe(pDirectory, pTagType);
			MetadataExtractor.Rational[] parts = pDirectory.GetObject(pTagType) as MetadataExtractor.Rational[];
			if (parts == null || parts.Length != 3)
				return base.describe(pDirectory, pTagType);
			double value = Math.Abs(parts[0].ToDouble() + parts[1].ToDouble() / 60 + parts[2].ToDouble() / 3600);
			int degrees = (int) Math.Floor(value);
			double rest = (value - degrees) * 60;
			int minutes = (int) Math.Floor(rest);
			double seconds = Math.Round((rest - minutes) * 60, 2);
			return degrees.ToString(CultureInfo.InvariantCulture) + "°" + minutes.ToString(CultureInfo.InvariantCulture) + "'"
			       + seconds.ToString(CultureInfo.CurrentCulture) + "\"";
		}
	}

	public class IptcDirectory : AbstractDirectory
	{
		public override string GetName()
		{
			return "Iptc";
		}
	}

	public class JpegDirectory : AbstractDirectory
	{
		public override string GetName()
		{
			return "Jpeg";
		}
	}
}
