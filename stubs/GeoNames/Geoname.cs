// Stand-in for BenjaminSchroeter.GeoNames (a client of the GeoNames web services), which is not part
// of this source: the place record of a findNearby answer, and the address of that service.
using System.Configuration;
using System.Xml;

namespace BenjaminSchroeter.GeoNames
{
	/// <summary>
	/// One &lt;geoname&gt; element of a GeoNames answer (style=FULL).
	/// </summary>
	public class Geoname
	{
		private readonly string mName;
		private readonly string mCountryName;
		private readonly string mAdminName1;

		public Geoname(XmlElement pElement)
		{
			mName = childText(pElement, "name");
			mCountryName = childText(pElement, "countryName");
			mAdminName1 = childText(pElement, "adminName1");
		}

		public string Name
		{
			get { return mName; }
		}

		public string CountryName
		{
			get { return mCountryName; }
		}

		/// <summary>
		/// The first-level administrative division (state, region).
		/// </summary>
		public string AdminName1
		{
			get { return mAdminName1; }
		}

		/// <summary>
		/// Null when the element has no such child.
		/// </summary>
		private static string childText(XmlElement pElement, string pName)
		{
			XmlElement child = pElement[pName];
			return child == null ? null : child.InnerText;
		}
	}

	public static class GeoNamesService
	{
		/// <summary>
		/// The findNearby service; the app setting "GeoNamesFindNearbyAddress" sets another one.
		/// </summary>
		public static string FindNearbyAddress =
			ConfigurationManager.AppSettings["GeoNamesFindNearbyAddress"] ?? "http://api.geonames.org/findNearby";
	}
}
