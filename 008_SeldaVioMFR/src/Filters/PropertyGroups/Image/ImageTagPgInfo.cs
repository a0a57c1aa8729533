/*
 * Registers the "Image Tag" property group with order value 4 and its list of string properties.
 * These cover keywords, rating, date and orientation, GPS position, exposure and lens details,
 * camera make and model, creator and the tag types found. Every property has an empty description,
 * and every property uses a trailing number of 40 except TagTypes, which uses 100. ImageTagPg
 * instances serve these keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Image
{
  public class ImageTagPgInfo : PropGroupInfo
  {
    public override void Init()
    {
      mOrderValue = 4;
      mID = "ImageTag";
      mName = "Image Tag";

      // Add List of PropInfos
      List<PropInfo> list = new List<PropInfo>();


      // The second argument is the key a property group is asked for, and the third is the display
      // text; the two differ only where the label adds spaces, as with "ExposureTime" and
      // "Exposure Time".
      list.Add(new PropInfo(mName, "Keywords", "Keywords", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "Rating", "Rating", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "DateTime", "DateTime", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "Orientation", "Orientation", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "Software", "Software", string.Empty, PropertyType.String, 40));

      list.Add(new PropInfo(mName, "Latitude", "Latitude", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "Longitude", "Longitude", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "Altitude", "Altitude", string.Empty, PropertyType.String, 40));

      list.Add(new PropInfo(mName, "ExposureTime", "Exposure Time", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "FNumber", "FNumber", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "ISOSpeedRatings", "ISO Speed Ratings", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "FocalLength", "Focal Length", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "FocalLengthIn35mmFilm", "Focal Length In 35mm Film", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "Make", "Make", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "Model", "Model", string.Empty, PropertyType.String, 40));
      list.Add(new PropInfo(mName, "Creator", "Creator", string.Empty, PropertyType.String, 40));

      list.Add(new PropInfo(mName, "TagTypes", "Tag Types", string.Empty, PropertyType.String, 100));

      // List<T>.ToArray gives a typed array directly, in the order the properties were added.
      mPropInfos = list.ToArray();
    }

    public override SeldaVio.MFR.Props.PropertyGroup CreatePropertyGroup()
    {
      return new ImageTagPg();
    }
  }
}
