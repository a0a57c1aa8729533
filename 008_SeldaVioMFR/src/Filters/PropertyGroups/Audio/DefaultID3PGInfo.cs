/*
 * Registers the "ID3" property group with its order value, display name and the properties it
 * offers, and hands out DefaultID3PG instances to serve those keys. Each label gets " [ID3]"
 * appended, and each description says the value comes from an ID3v1 or ID3v2 tag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
  public class DefaultID3PGInfo : PropGroupInfo
  {
    public override void Init()
    {
      mOrderValue = 2;
      mID = "ID3";
      mName = "MP3 ID3v1";

      ArrayList list = new ArrayList();

      string DESC1 = " info in ID3v1 or ID3v2 Tag (for MP3 file)";
      string TAG = " [ID3]";


      // Add List of PropInfos
      list.Add(new PropInfo(mName, "Exist", "Tag Exist" + TAG, 
        "Is V1 tag exist", PropertyType.Bool, 20));
      list.Add(new PropInfo(mName, "Artist", "Artist" + TAG, "Artist" + DESC1, PropertyType.String, 110));
      list.Add(new PropInfo(mName, "Title", "Title" + TAG, "Title" + DESC1, PropertyType.String, 110));
      list.Add(new PropInfo(mName, "Album", "Album" + TAG, "Album" + DESC1, PropertyType.String, 110));
      list.Add(new PropInfo(mName, "Year", "Year" + TAG, "Year" + DESC1, PropertyType.String, 60));
      list.Add(new PropInfo(mName, "Genre", "Genre" + TAG, "Genre" + DESC1, PropertyType.String, 80));
      list.Add(new PropInfo(mName, "Comment", "Comment" + TAG, "Comment" + DESC1, PropertyType.String, 110));
      PropInfo trackPropInfo = new PropInfo(mName, "Track", "Track Number" + TAG, "Track number" + DESC1, PropertyType.String, 40);
      // Track numbers are stored as strings, so numeric sorting keeps "10" after "9" rather than
      // after "1".
      trackPropInfo.UseNumericSort = true;
      list.Add(trackPropInfo);

      // The untyped ArrayList is converted with an explicit element type, so any element that is
      // not a PropInfo would throw here.
      mPropInfos = (PropInfo[])list.ToArray(typeof(PropInfo));
    }

    public override SeldaVio.MFR.Props.PropertyGroup CreatePropertyGroup()
    {
      return new DefaultID3PG();
    }
  }
}
