// Stand-in for ID3Sharp's FrameType (ID3Sharp is not part of this source): the ID3v2 frames that
// the code reads and writes by ID, with their IDs in ID3v2.3 and ID3v2.4.
using System.Collections.Generic;

namespace ID3Sharp
{
	public enum FrameType
	{
		Unknown,
		Album,
		BPM,
		Composer,
		ContentType,
		Copyright,
		Date,
		PlaylistDelay,
		EncodedBy,
		Lyricist,
		FileType,
		ContentGroup,
		Title,
		Subtitle,
		InitialKey,
		Language,
		Length,
		MediaType,
		OriginalAlbum,
		OriginalFilename,
		OriginalLyricist,
		OriginalArtist,
		OriginalReleaseYear,
		FileOwner,
		LeadPerformer,
		Band,
		Conductor,
		ModifiedBy,
		SetPart,
		Publisher,
		Track,
		RecordingDates,
		RadioStationName,
		RadioStationOwner,
		Size,
		EncodingSettings,
		Year,
		UserText,
		ISRC,
		UniqueFileIdentifier,
		PlayCounter,
		CommercialInfoUrl,
		CopyrightUrl,
		AudioFileURL,
		OfficialArtistUrl,
		AudioSourceURL,
		RadioStationUrl,
		PaymentUrl,
		PublisherUrl,
		SetSubtitle,
		MusicianCredits,
		InvolvedPeople,
		Mood,
		EncodingTime,
		OriginalReleaseTime,
		RecordingTime,
		ReleaseTime,
		TaggingTime,
		AlbumSortOrder,
		PerformerSortOrder,
		TitleSortOrder
	}

	/// <summary>
	/// Frame IDs by type. TagLib keeps a frame under its ID3v2.4 ID after reading (TYER becomes
	/// TDRC, TORY becomes TDOR) and writes the ID3v2.3 ID back when it renders version 3.
	/// </summary>
	internal static class FrameIds
	{
		private class Ids
		{
			public string V23;
			public string V24;
			public string TagLib;
		}

		private static readonly Dictionary<FrameType, Ids> mIds = new Dictionary<FrameType, Ids>();

		static FrameIds()
		{
			add(FrameType.Album, "TALB", "TALB");
			add(FrameType.BPM, "TBPM", "TBPM");
			add(FrameType.Composer, "TCOM", "TCOM");
			add(FrameType.ContentType, "TCON", "TCON");
			add(FrameType.Copyright, "TCOP", "TCOP");
			add(FrameType.Date, "TDAT", null, "TDAT");
			add(FrameType.PlaylistDelay, "TDLY", "TDLY");
			add(FrameType.EncodedBy, "TENC", "TENC");
			add(FrameType.Lyricist, "TEXT", "TEXT");
			add(FrameType.FileType, "TFLT", "TFLT");
			add(FrameType.ContentGroup, "TIT1", "TIT1");
			add(FrameType.Title, "TIT2", "TIT2");
			add(FrameType.Subtitle, "TIT3", "TIT3");
			add(FrameType.InitialKey, "TKEY", "TKEY");
			add(FrameType.Language, "TLAN", "TLAN");
			add(FrameType.Length, "TLEN", "TLEN");
			add(FrameType.MediaType, "TMED", "TMED");
			add(FrameType.OriginalAlbum, "TOAL", "TOAL");
			add(FrameType.OriginalFilename, "TOFN", "TOFN");
			add(FrameType.OriginalLyricist, "TOLY", "TOLY");
			add(FrameType.OriginalArtist, "TOPE", "TOPE");
			add(FrameType.OriginalReleaseYear, "TORY", null, "TDOR");
			add(FrameType.FileOwner, "TOWN", "TOWN");
			add(FrameType.LeadPerformer, "TPE1", "TPE1");
			add(FrameType.Band, "TPE2", "TPE2");
			add(FrameType.Conductor, "TPE3", "TPE3");
			add(FrameType.ModifiedBy, "TPE4", "TPE4");
			add(FrameType.SetPart, "TPOS", "TPOS");
			add(FrameType.Publisher, "TPUB", "TPUB");
			add(FrameType.Track, "TRCK", "TRCK");
			add(FrameType.RecordingDates, "TRDA", null, "TRDA");
			add(FrameType.RadioStationName, "TRSN", "TRSN");
			add(FrameType.RadioStationOwner, "TRSO", "TRSO");
			add(FrameType.Size, "TSIZ", null, "TSIZ");
			add(FrameType.EncodingSettings, "TSSE", "TSSE");
			add(FrameType.Year, "TYER", null, "TDRC");
			add(FrameType.UserText, "TXXX", "TXXX");
			add(FrameType.ISRC, "TSRC", "TSRC");
			add(FrameType.UniqueFileIdentifier, "UFID", "UFID");
			add(FrameType.PlayCounter, "PCNT", "PCNT");
			add(FrameType.CommercialInfoUrl, "WCOM", "WCOM");
			add(FrameType.CopyrightUrl, "WCOP", "WCOP");
			add(FrameType.AudioFileURL, "WOAF", "WOAF");
			add(FrameType.OfficialArtistUrl, "WOAR", "WOAR");
			add(FrameType.AudioSourceURL, "WOAS", "WOAS");
			add(FrameType.RadioStationUrl, "WORS", "WORS");
			add(FrameType.PaymentUrl, "WPAY", "WPAY");
			add(FrameType.PublisherUrl, "WPUB", "WPUB");
			add(FrameType.SetSubtitle, null, "TSST");
			add(FrameType.MusicianCredits, null, "TMCL");
			add(FrameType.InvolvedPeople, null, "TIPL");
			add(FrameType.Mood, null, "TMOO");
			add(FrameType.EncodingTime, null, "TDEN");
			add(FrameType.OriginalReleaseTime, null, "TDOR");
			add(FrameType.RecordingTime, null, "TDRC");
			add(FrameType.ReleaseTime, null, "TDRL");
			add(FrameType.TaggingTime, null, "TDTG");
			add(FrameType.AlbumSortOrder, null, "TSOA");
			add(FrameType.PerformerSortOrder, null, "TSOP");
			add(FrameType.TitleSortOrder, null, "TSOT");
		}

		private static void add(FrameType pType, string pV23, string pV24)
		{
			add(pType, pV23, pV24, pV24);
		}

		private static void add(FrameType pType, string pV23, string pV24, string pTagLib)
		{
			mIds.Add(pType, new Ids {V23 = pV23, V24 = pV24, TagLib = pTagLib});
		}

		/// <summary>
		/// Unknown when the version has no frame of that ID. ID3v2.2 (three-letter IDs) is not listed.
		/// </summary>
		public static FrameType FindType(string pFrameID, ID3Versions pVersion)
		{
			foreach (KeyValuePair<FrameType, Ids> pair in mIds)
			{
				string id = pVersion == ID3Versions.v2_4 ? pair.Value.V24
					: pVersion == ID3Versions.v2_3 ? pair.Value.V23 : null;
				if (id != null && id == pFrameID)
					return pair.Key;
			}
			return FrameType.Unknown;
		}

		/// <summary>
		/// The ID the frame has inside a TagLib tag.
		/// </summary>
		public static string GetTagLibID(FrameType pType)
		{
			return mIds[pType].TagLib;
		}

		/// <summary>
		/// The types whose frames TagLib keeps under this ID: one, or two where an ID3v2.3 frame is
		/// converted to an ID3v2.4 one (Year and RecordingTime under TDRC).
		/// </summary>
		public static List<FrameType> GetTypes(string pTagLibID)
		{
			List<FrameType> r = new List<FrameType>();
			foreach (KeyValuePair<FrameType, Ids> pair in mIds)
				if (pair.Value.TagLib == pTagLibID)
					r.Add(pair.Key);
			return r;
		}

		/// <summary>
		/// True for the ID3v2.4-only frames.
		/// </summary>
		public static bool IsV24Only(FrameType pType)
		{
			return mIds[pType].V23 == null;
		}
	}
}
