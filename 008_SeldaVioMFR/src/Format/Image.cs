/*
 * Each formatting parameter here looks up one value from the current FilterApplyContext and
 * returns it as text, or null when no value is stored. The image-tag parameters share
 * ImageTagBaseFP, which reads from the "ImageTag" property group using a field ID equal to the tag
 * name in the class's attribute. The three Nearby parameters read the "JpegGeo" group directly
 * under the keys Nearby1, Nearby2 and Nearby3. None of these parameters keeps state of its own
 * between calls; each result depends only on what the context holds when Apply runs.
 */
using System;
using System.Web;
using System.Drawing.Imaging;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
  /// <summary>
  /// Subclasses differ only in the field ID they pass and their attribute metadata, so exposing
  /// another image tag means adding a subclass whose Apply calls GetImageParam with the new ID.
  /// </summary>
  public abstract class ImageTagBaseFP : SimpleFormattingParameter
  {
    /// <summary>
    /// Returns null instead of an empty string when the tag is absent. A stored value that is not a
    /// string is rendered through its own ToString, so its text form is whatever that type produces
    /// by default.
    /// </summary>
    protected string GetImageParam(string FieldID)
    {
      object value = FilterApplyContext.GetPropertyValue("ImageTag", FieldID);
      // The null check is what keeps the ToString call below from throwing NullReferenceException
      // when the current file has no value for this field.
      if (value == null)
      {
        return null;
      }
      else
      {
        return value.ToString();
      }
    }
  }

  [FormattingParameterInfo("Keywords", "Image\\Tag", "Keywords", "imagetag-keywords")]
  public class ImageTagFormatFP : ImageTagBaseFP
  {
    /// <summary>
    /// The field ID passed here has to match the key under which the "ImageTag" group stores the
    /// value; a mismatch yields null rather than an error.
    /// </summary>
    public override string Apply()
    {
      return GetImageParam("Keywords");
    }
  }

  [FormattingParameterInfo("Rating", "Image\\Tag", "Rating", "imagetag-rating")]
  public class ImageTagRatingFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("Rating");
    }
  }

  [FormattingParameterInfo("DateTime", "Image\\Tag", "DateTime", "imagetag-DateTime")]
  public class ImageTagDateTimeFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("DateTime");
    }
  }

  [FormattingParameterInfo("Orientation", "Image\\Tag", "Orientation", "imagetag-Orientation")]
  public class ImageTagOrientationFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("Orientation");
    }
  }

  [FormattingParameterInfo("Software", "Image\\Tag", "Software", "imagetag-Software")]
  public class ImageTagSoftwareFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("Software");
    }
  }

  [FormattingParameterInfo("Latitude", "Image\\Tag", "Latitude", "imagetag-Latitude")]
  public class ImageTagLatitudeFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("Latitude");
    }
  }

  [FormattingParameterInfo("Longitude", "Image\\Tag", "Longitude", "imagetag-Longitude")]
  public class ImageTagLongitudeFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("Longitude");
    }
  }

  [FormattingParameterInfo("Altitude", "Image\\Tag", "Altitude", "imagetag-Altitude")]
  public class ImageTagAltitudeFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("Altitude");
    }
  }

  [FormattingParameterInfo("ExposureTime", "Image\\Tag", "ExposureTime", "imagetag-ExposureTime")]
  public class ImageTagExposureTimeFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("ExposureTime");
    }
  }

  [FormattingParameterInfo("FNumber", "Image\\Tag", "FNumber", "imagetag-FNumber")]
  public class ImageTagFNumberFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("FNumber");
    }
  }

  [FormattingParameterInfo("ISOSpeedRatings", "Image\\Tag", "ISOSpeedRatings", "imagetag-ISOSpeedRatings")]
  public class ImageTagISOSpeedRatingsFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("ISOSpeedRatings");
    }
  }

  [FormattingParameterInfo("FocalLength", "Image\\Tag", "FocalLength", "imagetag-FocalLength")]
  public class ImageTagFocalLengthFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("FocalLength");
    }
  }

  [FormattingParameterInfo("FocalLengthIn35mmFilm", "Image\\Tag", "FocalLengthIn35mmFilm", "imagetag-FocalLengthIn35mmFilm")]
  public class ImageTagFocalLengthIn35mmFilmFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("FocalLengthIn35mmFilm");
    }
  }

  [FormattingParameterInfo("Make", "Image\\Tag", "Make", "imagetag-Make")]
  public class ImageTagMakeFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("Make");
    }
  }

  [FormattingParameterInfo("Model", "Image\\Tag", "Model", "imagetag-Model")]
  public class ImageTagModelFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("Model");
    }
  }

  [FormattingParameterInfo("Creator", "Image\\Tag", "Creator", "imagetag-Creator")]
  public class ImageTagCreatorFP : ImageTagBaseFP
  {
    public override string Apply()
    {
      return GetImageParam("Creator");
    }
  }

  [FormattingParameterInfo("TagTypes", "Image\\Tag", "TagTypes", "imagetag-TagTypes")]
  public class ImageTagTagTypesFP : ImageTagBaseFP
  {
    /// <summary>
    /// "TagTypes" is read through the same "ImageTag" lookup as the other tags, so it follows the
    /// same null-when-absent rule.
    /// </summary>
    public override string Apply()
    {
      return GetImageParam("TagTypes");
    }
  }

  /// <summary>
  /// The three Nearby parameters cannot reuse GetImageParam because they read the "JpegGeo" group
  /// instead of "ImageTag". Their attribute descriptions pair Nearby3 with place, Nearby2 with
  /// region and Nearby1 with country.
  /// </summary>
  [FormattingParameterInfo("Nearby Place", "Image\\Nearby", "Place name in which picture was taken, based on EXIF location tag in Jpeg file", "image-nearby-place")]
  public class NearbyPlaceFP : SimpleFormattingParameter
  {
    public override string Apply()
    {
      // This follows the same null-or-ToString pattern as GetImageParam, with only the group and
      // key changed.
      object value = FilterApplyContext.GetPropertyValue("JpegGeo", "Nearby3");
      if (value == null)
      {
        return null;
      }
      else
      {
        return value.ToString();
      }
    }
  }

  [FormattingParameterInfo("Nearby Region", "Image\\Nearby", "Region name in which picture was taken, based on EXIF location tag in Jpeg file", "image-nearby-region")]
  public class NearbyRegionFP : SimpleFormattingParameter
  {
    public override string Apply()
    {
      // The region is read from key Nearby2, which sits between the country (Nearby1) and place
      // (Nearby3) keys used by the neighbouring classes.
      object value = FilterApplyContext.GetPropertyValue("JpegGeo", "Nearby2");
      if (value == null)
      {
        return null;
      }
      else
      {
        return value.ToString();
      }
    }
  }

  [FormattingParameterInfo("Nearby Country", "Image\\Nearby", "Country name in which picture was taken, based on EXIF location tag in Jpeg file", "image-nearby-country")]
  public class NearbyCountryFP : SimpleFormattingParameter
  {
    public override string Apply()
    {
      // The country is read from key Nearby1; as with the other two, an absent value gives null
      // and not an empty string.
      object value = FilterApplyContext.GetPropertyValue("JpegGeo", "Nearby1");
      if (value == null)
      {
        return null;
      }
      else
      {
        return value.ToString();
      }
    }
  }

  /// <summary>
  /// This class derives from FormattingParameter directly rather than SimpleFormattingParameter, so
  /// it overrides the editor and format-string members itself.
  /// </summary>
  [FormattingParameterInfo("Date Picture Taken", "Image\\EXIF", "Date Picture Taken field from EXIF tag in Jpeg file", "")]
  public class DatePictureTakenFP : FormattingParameter
  {
    public string DateFormatString = "dd-MM-yyyy";

    protected override System.Windows.Forms.Control CreateEditor()
    {
      return null;
    }

    public override string GetFormatString()
    {
      return string.Format("file-date:dd-MM-yyyy,3");
    }

    public override void SetFormatString(string Text)
    {
    }

    public override string Apply()
    {
      return null;
    }

  }

}
