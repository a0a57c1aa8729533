/*
 * Declares the image property parameters and five parameters that read album data from a separate
 * lookup group. The image parameters go through GetImageParam, which reads the "Image" property
 * group and turns a found value into text, returning null when it is missing. The other five read
 * their own group and cast the value straight to string.
 */
namespace SeldaVio.MFR.Format
{
    [FormattingParameterInfo("Format", "Image\\Properties", "Image file format (i.e. JPEG)", "image-format")]
    public class ImageFormatFP : ImageBaseFP
    {
        /// <summary>
        /// The lookup key is the short property name, such as "Format", not the format-string key
        /// in the attribute, and it has to match the name under which the value was stored.
        /// </summary>
        public override string Apply()
        {
            return GetImageParam("Format");
        }
    }

    [FormattingParameterInfo("Width", "Image\\Properties", "Image width in pixels", "image-width")]
    public class ImageWidthFP : ImageBaseFP
    {
        public override string Apply()
        {
            return GetImageParam("Width");
        }
    }
    [FormattingParameterInfo("Height", "Image\\Properties", "Image height in pixels", "image-height")]
    public class ImageHeightFP : ImageBaseFP
    {
        public override string Apply()
        {
            return GetImageParam("Height");
        }
    }
    [FormattingParameterInfo("Bit Depth", "Image\\Properties", "Image bit depth", "image-bit-depth")]
    public class ImageBitDepthFP : ImageBaseFP
    {
        public override string Apply()
        {
            return GetImageParam("BitDepth");
        }
    }

    [FormattingParameterInfo("Horizontal Resolution", "Image\\Properties", "Image horizontal resolution (DPI)", "image-horz-res")]
    public class ImageHorzResFP : ImageBaseFP
    {
        public override string Apply()
        {
            // The stored value is turned into text with ToString, so the number's format, such as
            // any decimals in a resolution, is whatever that value's ToString produces.
            return GetImageParam("HorzRes");
        }
    }
    [FormattingParameterInfo("Vertical Resolution", "Image\\Properties", "Image vertical resolution (DPI)", "image-vert-res")]
    public class ImageVertResFP : ImageBaseFP
    {
        public override string Apply()
        {
            return GetImageParam("VertRes");
        }
    }
    [FormattingParameterInfo("Frames Count", "Image\\Properties", "Number of frames in the image", "image-frame-count")]
    public class ImageFrameCountFP : ImageBaseFP
    {
        public override string Apply()
        {
            // Reads the key "Frames", not "FrameCount"; the class name and the lookup key differ
            // here.
            return GetImageParam("Frames");
        }
    }

    /// <summary>
    /// When the lookup gives null, the cast keeps it null and Apply returns null, so the formatted
    /// name gets no album data.
    /// </summary>
    [FormattingParameterInfo("Artist", "Audio\\FreeDB", "Use artist name from freedb.org. FreeDB Filter must be added prior to using this parameter.", "freedb-artist")]
    public class FreeDBArtistFP : SeldaVio.MFR.Filters.SimpleFormattingParameter
    {
        public override string Apply()
        {
            // Unlike GetImageParam, this does not call ToString: null passes through, but a stored
            // value that is not a string throws InvalidCastException.
            return (string)FilterApplyContext.GetPropertyValue("FreeDB", "Artist");
        }
    }
    [FormattingParameterInfo("Album", "Audio\\FreeDB", "Use album name from freedb.org. FreeDB Filter must be added prior to using this parameter.", "freedb-album")]
    public class FreeDBAlbumFP : SeldaVio.MFR.Filters.SimpleFormattingParameter
    {
        public override string Apply()
        {
            return (string)FilterApplyContext.GetPropertyValue("FreeDB", "Album");
        }
    }

    [FormattingParameterInfo("Title", "Audio\\FreeDB", "Use track title info from freedb.org. FreeDB Filter must be added prior to using this parameter.", "freedb-title")]
    public class FreeDBTitleFP : SeldaVio.MFR.Filters.SimpleFormattingParameter
    {
        public override string Apply()
        {
            return (string)FilterApplyContext.GetPropertyValue("FreeDB", "Title");
        }
    }

    [FormattingParameterInfo("Genre", "Audio\\FreeDB", "Use genre from freedb.org. FreeDB Filter must be added prior to using this parameter.", "freedb-genre")]
    public class FreeDBGenreFP : SeldaVio.MFR.Filters.SimpleFormattingParameter
    {
        public override string Apply()
        {
            return (string)FilterApplyContext.GetPropertyValue("FreeDB", "Genre");
        }
    }
    [FormattingParameterInfo("Year", "Audio\\FreeDB", "Use year from freedb.org. FreeDB Filter must be added prior to using this parameter.", "freedb-year")]
    public class FreeDBYearFP : SeldaVio.MFR.Filters.SimpleFormattingParameter
    {
        public override string Apply()
        {
            // Year is also read through a string cast, so it has to be stored as text, not as a
            // number.
            return (string)FilterApplyContext.GetPropertyValue("FreeDB", "Year");
        }
    }

}
