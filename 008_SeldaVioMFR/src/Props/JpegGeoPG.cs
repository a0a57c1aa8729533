/*
 * Supplies geographic values for a JPEG: latitude and longitude text built from GPS EXIF tag
 * descriptions, and nearby country, region and place names looked up with the GeoNames findNearby
 * web service. The base class calls GetValueTemplate once metadata has loaded. ParseLatLonValue
 * turns the coordinate text into decimal degrees for the query. Each lookup result is cached per
 * coordinate pair until the next onInitValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using BenjaminSchroeter.GeoNames;
using System.Net;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SeldaVio.MFR.Props
{
    public class JpegGeoPG : JpegPGBase
    {
        #region Variables
        /// <summary>
        /// Maps the raw latitude and longitude strings, joined with '*', to the first geoname found
        /// for them; null results are stored too, so a location with no match is not requested
        /// again.
        /// </summary>
        private Dictionary<string, Geoname> m_geoNameCache = new Dictionary<string, Geoname>();
        private readonly WebClient mWebClient = new WebClient { Encoding = Encoding.UTF8 };
        #endregion
        #region Initialization
        protected override void onInitValues()
        {
            base.onInitValues();
            // Runs after the base reload so names cached for a previous item are not reused.
            m_geoNameCache.Clear();
        }
        #endregion

        protected override object GetValueTemplate(string pPropertyKey)
        {
            // Raw coordinate keys are matched case-insensitively and need no web lookup; all other
            // keys need both coordinates present.
            if (pPropertyKey.ToLower() == "latitude")
                return getLatString();
            if (pPropertyKey.ToLower() == "longitude")
                return getLonString();

            String strLat = getLatString();
            String strLon = getLonString();
            if (string.IsNullOrEmpty(strLat) || string.IsNullOrEmpty(strLon))
                return "No Location";
            double dblLat = ParseLatLonValue(strLat);
            double dblLon = ParseLatLonValue(strLon);

            string key = strLat + "*" + strLon;
            Geoname geoname;
            if (m_geoNameCache.ContainsKey(key))
            {
                geoname = m_geoNameCache[key];
            }
            else
            {
                String url = "http://api.geonames.org/findNearby?lat={0}&lng={1}&style=FULL&username=demo";
                // InvariantCulture keeps a '.' decimal separator in the query whatever the
                // machine's locale.
                url = String.Format(CultureInfo.InvariantCulture, url, dblLat, dblLon);

                String resp = mWebClient.DownloadString(url);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(resp);

                XmlElement rootEl = doc.DocumentElement;
                if (rootEl == null) return "No data";
                XmlNodeList geonames = rootEl.GetElementsByTagName("geoname");
                var nameList = from XmlElement element in geonames select new Geoname(element);
                // Only the first geoname element is used; an empty result gives null, which
                // becomes "N/A" below.
                geoname = nameList.FirstOrDefault();

                m_geoNameCache.Add(key, geoname);
            }
            if (geoname == null) return "N/A";
            // Matching here is case-sensitive: Nearby1 gives the country, Nearby2 the first-level
            // region, and any other key, including Nearby3, the place name.
            switch (pPropertyKey)
            {
                case "Nearby1":
                    return geoname.CountryName;
                case "Nearby2":
                    return geoname.AdminName1;
                default:
                    return geoname.Name;
            }
        }

        string getLonString()
        {
            // Joins the descriptions of GpsDirectory tags 4 and 3 in that order; a missing tag
            // adds nothing to the concatenation.
            return (string)GetExifValue("GpsDirectory*4") + (string)GetExifValue("GpsDirectory*3");
        }
        string getLatString()
        {
            return (string)GetExifValue("GpsDirectory*2") + (string)GetExifValue("GpsDirectory*1");
        }

        /// <summary>
        /// Accepts degrees, minutes and seconds separated by single non-digit characters, then an
        /// optional separator and hemisphere letters, e.g. 51°30'26.5"N.
        /// </summary>
        private static readonly Regex GeoLocationStringParser = new Regex("^(?<deg>[-+0-9]+)[^0-9](?<min>[0-9]+)[^0-9](?<sec>[-+0-9.,]+)[^0-9.,ENSW]?(?<pos>[ENSW]*)$");
        public static double ParseLatLonValue(string value)
        {
            // Strip enclosing quotation marks (and escaped inner ones), if present
            if (value.StartsWith("\"") && value.EndsWith("\""))
                value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");

            Match m = GeoLocationStringParser.Match(value);
            if (!m.Success)
                throw new ArgumentException(string.Format(CultureInfo.CurrentUICulture, "Lat/long value of '{0}' is not recognised", value));

            double degrees = double.Parse(m.Groups["deg"].Value);
            double min = double.Parse(m.Groups["min"].Value);
            double sec = double.Parse(m.Groups["sec"].Value);

            // For 51°30'26.5"N: 51 + 30/60 + 26.5/3600 ≈ 51.507361; only the first hemisphere
            // letter is checked, and W or S negates it.
            double value_parsed = degrees + min / 60.0 + sec / 3600.0;

            if (m.Groups["pos"].Success && m.Groups["pos"].Value.Length > 0)
                switch (m.Groups["pos"].Value[0])
                {
                    case 'W':
                    case 'S':
                        value_parsed = -value_parsed;
                        break;
                }

            return value_parsed;
        }

        #region Info Access
        public override object GetValue(string PropertyKey)
        {
            return GetInitialValue(PropertyKey);
        }
        public override void SetValue(string PropertyKey, object Value)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region Apply & Disapply
        public override void Apply()
        {
        }
        #endregion
    }
}
