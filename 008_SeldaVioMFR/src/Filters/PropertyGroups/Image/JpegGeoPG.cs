/*
 * Turns the GPS position in a JPEG's EXIF data into text: either the latitude or longitude string
 * itself, or a place name from the GeoNames nearby-address service. Coordinates are parsed from
 * degree-minute-second text into signed decimal degrees for the query. Each distinct coordinate
 * pair is looked up online at most once, because answers, including empty ones, stay cached until
 * the next onInit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BenjaminSchroeter.GeoNames;
using System.Globalization;
using System.Xml;
using System.Net;
using com.drew.metadata;
using System.Text.RegularExpressions;

namespace SeldaVio.MFR.Filters.PropertyGroups.Image
{
  public class JpegGeoPG : JpegPGBase
  {
    /// <summary>
    /// Keyed by the raw latitude and longitude strings joined with "*"; a null entry records a
    /// lookup that found no place.
    /// </summary>
    private Dictionary<string, Geoname> m_geoNameCache = new Dictionary<string, Geoname>();
    private readonly WebClient mWebClient = new WebClient {Encoding = Encoding.UTF8};
    protected override void onInit()
    {
      base.onInit();
      m_geoNameCache.Clear();
    }
    protected override object GetValueTemplate(string pPropertyKey)
    {
      if(pPropertyKey.ToLower() == "latitude")
        return getLatString();
      if(pPropertyKey.ToLower() == "longitude")
        return getLonString();

      string latString = getLatString();
      string lonString = getLonString();
      if(string.IsNullOrEmpty(latString) || string.IsNullOrEmpty(lonString))
        return "No Location";

      double lat = ParseLatLonValue(latString);
      double lon = ParseLatLonValue(lonString);

      string latLonKey = latString + "*" + lonString;

      Geoname location;
      if(m_geoNameCache.ContainsKey(latLonKey))
        location = m_geoNameCache[latLonKey];
      else
      {
        string webPage = GeoNamesService.FindNearbyAddress + "?lat={0}&lng={1}&style=FULL&username=demo";
        // Invariant culture keeps a decimal point in the query even where the current culture uses
        // a comma.
        webPage = string.Format(CultureInfo.InvariantCulture,webPage,lat,lon);
        string response = mWebClient.DownloadString(webPage);
           
        var doc = new XmlDocument();
        doc.LoadXml(response);

        var root = doc.DocumentElement;
        if(root == null)
          return "No data";

        location = root.GetElementsByTagName("geoname")
          .Cast<XmlElement>()
          .Select(element => new Geoname(element)).FirstOrDefault();
        m_geoNameCache.Add(latLonKey,location);
      }

      if(location == null)
        return "N/A";
      // "Nearby1" gives the country and "Nearby2" the first-level administrative area; any other
      // key that is not a coordinate returns the place name.
      switch(pPropertyKey)
      {
        default:
          return location.Name;
        case "Nearby1":
          return location.CountryName;
        case "Nearby2":
          return location.AdminName1;
      }
    }

    private string getLonString()
    {
      return GetExifValue("GpsDirectory*4") as string + GetExifValue("GpsDirectory*3");
    }

    private string getLatString()
    {
      // EXIF GPS tag 2 holds the latitude and tag 1 its N or S reference, so the result is the
      // value text followed by the letter; when both are missing the result is an empty string,
      // not null.
      return GetExifValue("GpsDirectory*2") as string + GetExifValue("GpsDirectory*1");
    }

    private static readonly Regex GeoLocationStringParser = new Regex(
      @"^(?<deg>[-+0-9]+)[^0-9](?<min>[0-9]+)[^0-9](?<sec>[-+0-9.,]+)[^0-9.,ENSW]?(?<pos>[ENSW]*)$");

    public static double ParseLatLonValue(string value)
    {
      // A value wrapped in double quotes has the quotes removed, and doubled quotes inside are
      // collapsed to one.
      if(value.StartsWith("\"") && value.EndsWith("\""))
        value = value.Substring(1,value.Length - 2).Replace("\"\"","\"");
      //_value should now be something like this:
      //40 deg 32' 40" N     or     73 deg 31' 30.123"W  
      //OR May appear like 10 deg 30&#39; 30&quot;  or  76 deg 31&#39; 30.123&quot;W  
      //so first we'll need to do some parsing
      Match match = GeoLocationStringParser.Match(value);
      if(!match.Success)
        throw new ArgumentException(string.Format(CultureInfo.CurrentUICulture,
          "Lat/long value of '{0}' is not recognised",value));
      double degree = Double.Parse(match.Groups["deg"].Value);
      double minute = Double.Parse(match.Groups["min"].Value);
      double second = Double.Parse(match.Groups["sec"].Value);
      // For example, "40°32'40\"N" matches as 40, 32 and 40, giving 40 + 32/60 + 40/3600 ≈
      // 40.5444; with S or W the result becomes -40.5444.
      double ret = degree + minute / 60 + second / 3600;
      // The pos group can match an empty string, so its length is checked before reading Value[0].
      if(match.Groups["pos"].Success && match.Groups["pos"].Value.Length > 0)
      {
        switch(match.Groups["pos"].Value[0])
        {
          case 'S':// Southerly latitudes should be negative
          case 'W': // Westerly longitudes should be negative
            ret = -ret;
            break;
        }
      }
      return ret;
    }

    public override object GetValue(string PropertyKey)
    {
      return GetInitialValue(PropertyKey);
    }

    public override void SetValue(string PropertyKey,object Value)
    {
      throw new NotSupportedException();
    }

    public override void Apply() { }
  }
}
