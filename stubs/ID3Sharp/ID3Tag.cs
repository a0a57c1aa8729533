// Stand-in for ID3Sharp's ID3Tag, ID3Versions and ID3Genre (ID3Sharp is not part of this source).
// The tags themselves are read and written by TagLibSharp (see ID3v1Tag.cs and ID3v2Tag.cs).
using System;
using System.Collections.Generic;

namespace ID3Sharp
{
	/// <summary>
	/// Tag versions. LookForTag answers with one of the v2 flags; WriteTag takes the version to write.
	/// </summary>
	[Flags]
	public enum ID3Versions
	{
		None = 0,
		v1_0 = 1,
		v1_1 = 2,
		v2_0 = 4,
		v2_2 = 8,
		v2_3 = 16,
		v2_4 = 32
	}

	/// <summary>
	/// The fields that both tag versions have. A null or empty string clears a field.
	/// </summary>
	public abstract class ID3Tag
	{
		/// <summary>
		/// The TagLib tag that holds the fields.
		/// </summary>
		protected abstract TagLib.Tag TagLibTag { get; }

		public string Album
		{
			get { return TagLibTag.Album ?? string.Empty; }
			set { TagLibTag.Album = EmptyToNull(value); }
		}

		public abstract string Artist { get; set; }

		public string Title
		{
			get { return TagLibTag.Title ?? string.Empty; }
			set { TagLibTag.Title = EmptyToNull(value); }
		}

		public string Comments
		{
			get { return TagLibTag.Comment ?? string.Empty; }
			set { TagLibTag.Comment = EmptyToNull(value); }
		}

		public string Year
		{
			get { return TagLibTag.Year == 0 ? string.Empty : TagLibTag.Year.ToString(); }
			set
			{
				uint year;
				TagLibTag.Year = uint.TryParse(value, out year) ? year : 0;
			}
		}

		public abstract string Genre { get; set; }

		/// <summary>
		/// 0 when the tag holds no track number.
		/// </summary>
		public abstract int TrackNumber { get; set; }

		/// <summary>
		/// Writes this tag into the file, replacing the tag of the same kind that is there.
		/// </summary>
		public abstract void WriteTag(string pFileName, ID3Versions pVersion);

		internal static string EmptyToNull(string pValue)
		{
			return string.IsNullOrEmpty(pValue) ? null : pValue;
		}
	}

	public static class ID3Genre
	{
		/// <summary>
		/// The standard genre names, in the order of their ID3v1 numbers.
		/// </summary>
		public static IEnumerable<string> Genres
		{
			get { return TagLib.Genres.Audio; }
		}
	}
}
