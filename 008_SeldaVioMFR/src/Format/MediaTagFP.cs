/*
 * Exposes fields of a generic media tag, such as title, performers, track and disc numbers, as
 * formatting parameters. Every class only names its field, and MediaTagBaseFP.GetParam reads that
 * field from the "MediaTag" property group and returns its text, or null when nothing is stored.
 */
namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Base class for MediaTag formatting parameters.
	/// </summary>
	public abstract class MediaTagBaseFP : SeldaVio.MFR.Filters.SimpleFormattingParameter
	{
		/// <summary>
		/// Converting with ToString lets numeric fields such as Track or Year return digits; for
		/// example, a stored 7 gives "7". A missing field stays null, so callers can tell it apart
		/// from empty text.
		/// </summary>
		protected string GetParam(string FieldID)
		{
			object val = FilterApplyContext.GetPropertyValue("MediaTag", FieldID);
			if (val == null)
				return null;

			return val.ToString();
		}
	}

	#region Individual formatting parameters for MediaTag
	/// <summary>
	/// The description argument is empty for every MediaTag parameter, and each lookup key is the
	/// class name without its MediaTag prefix and FP suffix.
	/// </summary>
	[FormattingParameterInfo("Title", "Audio\\Tag", "" , "mediatag-Title")]
	public class MediaTagTitleFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("Title");
		}
	}

	[FormattingParameterInfo("Performers", "Audio\\Tag", "" , "mediatag-Performers")]
	public class MediaTagPerformersFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("Performers");
		}
	}

	[FormattingParameterInfo("Composers", "Audio\\Tag", "" , "mediatag-Composers")]
	public class MediaTagComposersFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("Composers");
		}
	}

	[FormattingParameterInfo("Album", "Audio\\Tag", "" , "mediatag-Album")]
	public class MediaTagAlbumFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("Album");
		}
	}

	[FormattingParameterInfo("Comment", "Audio\\Tag", "" , "mediatag-Comment")]
	public class MediaTagCommentFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("Comment");
		}
	}

	[FormattingParameterInfo("Genres", "Audio\\Tag", "" , "mediatag-Genres")]
	public class MediaTagGenresFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("Genres");
		}
	}

	[FormattingParameterInfo("Year", "Audio\\Tag", "" , "mediatag-Year")]
	public class MediaTagYearFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("Year");
		}
	}

	[FormattingParameterInfo("Track", "Audio\\Tag", "" , "mediatag-Track")]
	public class MediaTagTrackFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("Track");
		}
	}

	/// <summary>
	/// TrackCount and Track are separate keys, so a name like "3 of 12" needs both parameters.
	/// </summary>
	[FormattingParameterInfo("TrackCount", "Audio\\Tag", "" , "mediatag-TrackCount")]
	public class MediaTagTrackCountFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("TrackCount");
		}
	}

	[FormattingParameterInfo("Disc", "Audio\\Tag", "" , "mediatag-Disc")]
	public class MediaTagDiscFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("Disc");
		}
	}
	[FormattingParameterInfo("DiscCount", "Audio\\Tag", "" , "mediatag-DiscCount")]
	public class MediaTagDiscCountFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("DiscCount");
		}
	}

	/// <summary>
	/// Lyrics are read whole, so any line breaks in the stored text reach the formatted result
	/// unchanged.
	/// </summary>
	[FormattingParameterInfo("Lyrics", "Audio\\Tag", "" , "mediatag-Lyrics")]
	public class MediaTagLyricsFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("Lyrics");
		}
	}

	[FormattingParameterInfo("Grouping", "Audio\\Tag", "" , "mediatag-Grouping")]
	public class MediaTagGroupingFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("Grouping");
		}
	}

	/// <summary>
	/// As with every field here, an absent value gives null rather than an empty string or zero.
	/// </summary>
	[FormattingParameterInfo("BeatsPerMinute", "Audio\\Tag", "" , "mediatag-BeatsPerMinute")]
	public class MediaTagBeatsPerMinuteFP : MediaTagBaseFP
	{
		public override string Apply()
		{
			return GetParam("BeatsPerMinute");
		}
	}

	#endregion
}
