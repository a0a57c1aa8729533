/*
 * Ten format providers, each of which reads one value from the "MP3" property group of
 * FilterApplyContext and returns it as text. Each Apply passes the group name and its own fixed
 * key, such as MP_Bitrate or MP_Duration, to GetPropertyValue. It returns null when no value comes
 * back, and otherwise it returns the value's ToString. The FpInfoAttribute on each class gives its
 * display name, its menu path under MP3\General, a description and a short tag. The classes share
 * no state, and all their input comes from the apply context when Apply is called.
 */
namespace SeldaVio.MFR.Format
{
    /// <summary>
    /// Provides MPEG Tag versions
    /// </summary>
    [FpInfoAttribute("Tag Versions", @"MP3\General", "Versions of tags found in MP3 file", "mp3-tag-versions")]
    public class MpegTagVersionsFP : SimpleFP
    {
        public override string Apply()
        {
            // A missing value is passed on as null, not as an empty string, so the provider yields
            // nothing rather than blank text.
            object value = FilterApplyContext.GetPropertyValue("MP3", "MP_TagVersions");
            
			if (value == null)
			{
				return null;
			}

			// The text is whatever the stored object's ToString produces, and no formatting is
			// added here.
			return value.ToString();
        }
    }

    /// <summary>
    /// Provides MPEG bitrate
    /// </summary>
    [FpInfoAttribute("Bitrate", @"MP3\General", "Bitrate of MP3 file", "mp3-bitrate")]
    public class MpegBitrateFP : SimpleFP
    {
        public override string Apply()
        {
            object value = FilterApplyContext.GetPropertyValue("MP3", "MP_Bitrate");
            
			if (value == null)
			{
                return null;
			}

			return value.ToString();
        }
    }

    
    /// <summary>
    /// Provides MPEG copyright
    /// </summary>
    [FpInfoAttribute("Copyright", @"MP3\General", "Is MP3 file Copyrighted", "mp3-copyrighted")]
    public class MpegCopyrightFP : SimpleFP
    {
        public override string Apply()
        {
            // A bool stored under this key comes out as the text True or False.
            object value = FilterApplyContext.GetPropertyValue("MP3", "MP_Copyright");
            
			if (value == null)
			{
                return null;
			}

			return value.ToString();
        }
    }

    /// <summary>
    /// Provides MPEG duration
    /// </summary>
    [FpInfoAttribute("Duration", @"MP3\General", "Duration of MP3 file", "mp3-duration")]
    public class MpegDurationFP : SimpleFP
    {
        public override string Apply()
        {
            // No unit or time format is applied; the stored value's own ToString decides the text.
            object value = FilterApplyContext.GetPropertyValue("MP3", "MP_Duration");
            
			if (value == null)
			{
                return null;
			}

			return value.ToString();
        }
    }

    /// <summary>
    /// Provides MPEG frequency
    /// </summary>
    [FpInfoAttribute("Frequency", @"MP3\General", "Frequency of MP3 file", "mp3-frequency")]
    public class MpegFrequencyFP : SimpleFP
    {
        public override string Apply()
        {
            object value = FilterApplyContext.GetPropertyValue("MP3", "MP_Frequency");
            
			if (value == null)
			{
                return null;
			}

			return value.ToString();
        }
    }

    /// <summary>
    /// Provides MPEG layer
    /// </summary>
    [FpInfoAttribute("Layer", @"MP3\General", "Layer of MP3 file", "mp3-layer")]
    public class MpegLayerFP : SimpleFP
    {
		public override string Apply()
		{
			// The same null check as the other providers keeps a missing layer from turning into
			// text.
			object value = FilterApplyContext.GetPropertyValue("MP3", "MP_Layer");
            if (value == null)
            {
                return null;
            }

			return value.ToString();
		}
    }

    /// <summary>
    /// Provides MPEG Level
    /// </summary>
    [FpInfoAttribute("Level", @"MP3\General", "Level of MP3 file", "mp3-level")]
    public class MpegLevelFP : SimpleFP
    {
		public override string Apply()
		{
			object value = FilterApplyContext.GetPropertyValue("MP3", "MP_Level");
            
			if (value == null)
			{
                return null;
			}

			return value.ToString();
		}
    }

    /// <summary>
    /// Provides MPEG mode
    /// </summary>
    [FpInfoAttribute("Mode", @"MP3\General", "Mode of MP3 file", "mp3-mode")]
    public class MpegModeFP : SimpleFP
    {
		public override string Apply()
		{
			object value = FilterApplyContext.GetPropertyValue("MP3", "MP_Mode");
            if (value == null)
            {
                return null;
            }

			return value.ToString();
		}
    }

    /// <summary>
    /// Provides VBR
    /// </summary>
    [FpInfoAttribute("VBR", @"MP3\General", "Is MP3 file VBR encoded", "mp3-vbr")]
    public class VbrFP : SimpleFP
    {
		public override string Apply()
		{
			object value = FilterApplyContext.GetPropertyValue("MP3", "MP_VBR");
			
            if (value == null)
            {
                return null;
            }

			return value.ToString();
		}
    }

    /// <summary>
    /// Provides Vbr quality
    /// </summary>
    [FpInfoAttribute("VBR Quality", @"MP3\General", "Quality of VBR encoding in range 0-100", "mp3-vbrq")]
    public class VbrQualityFP : SimpleFP
    {
        public override string Apply()
        {
            // The 0-100 range named in the attribute is not checked here, and the value is passed
            // through as stored.
            object value = FilterApplyContext.GetPropertyValue("MP3", "MP_VBRQuality");
            if (value == null)
            {
                return null;
            }

			return value.ToString();
        }
    }
}
