/*
 * Exposes fields of the media tagger's "MediaProperties" property group as formatting parameters.
 * The abstract base holds the only lookup, GetParam, which reads one field from the current
 * FilterApplyContext and turns it into text. Each concrete class passes one fixed field name and
 * returns that text unchanged. No class keeps state between calls, so the result depends solely on
 * the item whose context is current when Apply runs.
 */
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
    /// <summary>
    /// Derive from this class to implement a formatting parameter that
    /// utilizes one of the properties reported by the media tagger.
    /// 
    /// Here's an example:
    /// [FormattingParameterInfoAttribute("Bitrate", "Media Properties", "", "bitrate")]
    /// public class MediaTagBitrateFP : MediaPropertiesBaseFP
    /// {
    ///     public override string Apply()
    ///     {
    ///         return GetParam("Bitrate");
    ///     }
    /// }
    /// 
    /// The argument of GetParam is the field name of the "MediaProperties" property group.
    /// </summary>
	public abstract class MediaPropertiesBaseFP
		: SimpleFormattingParameter
	{
		/// <summary>
		/// The stored object is rendered with its own ToString, so the text of numbers, times or
		/// flags is whatever the stored type produces. An absent value gives null rather than an
		/// empty string.
		/// </summary>
		protected string GetParam(string FieldID)
		{
		    object val = FilterApplyContext.GetPropertyValue("MediaProperties", FieldID);
			if (val == null) return null;
			return val.ToString();
		}		
	}

    [FormattingParameterInfoAttribute("MimeType", "Media", "", "mediaproperties-MimeType")]
    public class MediaTagMimeTypeFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            // The string passed here must match the field name used in the MediaProperties group,
            // since it goes straight to GetPropertyValue.
            return GetParam("MimeType");
        }
    }

    [FormattingParameterInfoAttribute("PossiblyCorrupt", "Media", "", "mediaproperties-PossiblyCorrupt")]
    public class MediaTagPossiblyCorruptFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            // The value is not translated, so a boolean stored here would appear as True or False.
            return GetParam("PossiblyCorrupt");
        }
    }

    [FormattingParameterInfoAttribute("AudioBitrate", "Media", "", "mediaproperties-AudioBitrate")]
    public class MediaTagAudioBitrateFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            return GetParam("AudioBitrate");
        }
    }

    [FormattingParameterInfoAttribute("AudioChannels", "Media", "", "mediaproperties-AudioChannels")]
    public class MediaTagAudioChannelsFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            return GetParam("AudioChannels");
        }
    }

    [FormattingParameterInfoAttribute("BitsPerSample", "Media", "", "mediaproperties-BitsPerSample")]
    public class MediaTagBitsPerSampleFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            return this.GetParam("BitsPerSample");
        }
    }

    [FormattingParameterInfoAttribute("Description", "Media", "", "mediaproperties-Description")]
    public class MediaTagDescriptionFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            return GetParam("Description");
        }
    }

    [FormattingParameterInfoAttribute("Duration", "Media", "", "mediaproperties-Duration")]
    public class MediaTagDurationFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            // Duration and DurationSeconds are read as two separate fields, and neither is derived
            // from the other here.
            return GetParam("Duration");
        }
    }

    [FormattingParameterInfoAttribute("DurationSeconds", "Media", "", "mediaproperties-DurationSeconds")]
    public class MediaTagDurationSecondsFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            return GetParam("DurationSeconds");
        }
    }

    [FormattingParameterInfoAttribute("MediaTypes", "Media", "", "mediaproperties-MediaTypes")]
    public class MediaTagMediaTypesFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            // The this qualifier changes nothing; this is the same GetParam call the other classes
            // make.
            return this.GetParam("MediaTypes");
        }
    }

    [FormattingParameterInfoAttribute("PhotoHeight", "Media", "", "mediaproperties-PhotoHeight")]
    public class MediaTagPhotoHeightFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            // Height and width are read independently, so showing both, as in width x height,
            // takes two parameters in the format.
            return GetParam("PhotoHeight");
        }
    }

    [FormattingParameterInfoAttribute("PhotoQuality", "Media", "", "mediaproperties-PhotoQuality")]
    public class MediaTagPhotoQualityFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            return this.GetParam("PhotoQuality");
        }
    }

    [FormattingParameterInfoAttribute("PhotoWidth", "Media", "", "mediaproperties-PhotoWidth")]
    public class MediaTagPhotoWidthFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            return GetParam("PhotoWidth");
        }
    }

    [FormattingParameterInfoAttribute("VideoHeight", "Media", "", "mediaproperties-VideoHeight")]
    public class MediaTagVideoHeightFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            return GetParam("VideoHeight");
        }
    }

    [FormattingParameterInfoAttribute("VideoWidth", "Media", "", "mediaproperties-VideoWidth")]
    public class MediaTagVideoWidthFP : MediaPropertiesBaseFP
    {
        public override string Apply()
        {
            return GetParam("VideoWidth");
        }
    }
}
