// Stand-in for ID3Sharp's ID3v1Tag (ID3Sharp is not part of this source).
// The 128-byte tag at the end of the file is parsed and rendered by TagLibSharp's TagLib.Id3v1.Tag.
using System;
using System.IO;
using ID3Sharp.Exceptions;

namespace ID3Sharp
{
	public class ID3v1Tag : ID3Tag
	{
		private const int TAG_SIZE = 128;
		private TagLib.Id3v1.Tag mTag;

		public ID3v1Tag()
		{
			mTag = new TagLib.Id3v1.Tag();
		}

		/// <summary>
		/// Copies the fields of another ID3v1 tag.
		/// </summary>
		public ID3v1Tag(ID3Tag pSource)
		{
			mTag = new TagLib.Id3v1.Tag(((ID3v1Tag) pSource).mTag.Render());
		}

		private ID3v1Tag(TagLib.Id3v1.Tag pTag)
		{
			mTag = pTag;
		}

		protected override TagLib.Tag TagLibTag
		{
			get { return mTag; }
		}

		/// <summary>
		/// TagLib splits the field at ';', so the parts are joined back with it.
		/// </summary>
		public override string Artist
		{
			get { return string.Join(";", mTag.Performers); }
			set { mTag.Performers = value == null ? new string[0] : new string[] {value}; }
		}

		/// <summary>
		/// The name of the genre number; a name that is no standard genre is stored as "no genre".
		/// </summary>
		public override string Genre
		{
			get { return mTag.FirstGenre ?? string.Empty; }
			set { mTag.Genres = string.IsNullOrEmpty(value) ? new string[0] : new string[] {value}; }
		}

		public override int TrackNumber
		{
			get { return (int) mTag.Track; }
			set { mTag.Track = value < 0 ? 0 : (uint) value; }
		}

		public static bool HasTag(string pFileName)
		{
			return readTagBytes(pFileName) != null;
		}

		/// <summary>
		/// Null when the file has no ID3v1 tag.
		/// </summary>
		public static ID3v1Tag ReadTag(string pFileName)
		{
			byte[] data = readTagBytes(pFileName);
			if (data == null)
				return null;
			try
			{
				return new ID3v1Tag(new TagLib.Id3v1.Tag(new TagLib.ByteVector(data)));
			}
			catch (TagLib.CorruptFileException ex)
			{
				throw new InvalidTagException(ex.Message, ex);
			}
		}

		/// <summary>
		/// Overwrites the tag at the end of the file, or appends one. TagLib renders ID3v1.1 (with the
		/// track number) whatever version is asked for.
		/// </summary>
		public override void WriteTag(string pFileName, ID3Versions pVersion)
		{
			bool exists = HasTag(pFileName);
			byte[] data = mTag.Render().Data;
			using (FileStream fs = new FileStream(pFileName, FileMode.Open, FileAccess.Write))
			{
				fs.Seek(exists ? -TAG_SIZE : 0, SeekOrigin.End);
				fs.Write(data, 0, data.Length);
			}
		}

		public static void RemoveTag(string pFileName)
		{
			if (!HasTag(pFileName))
				return;
			using (FileStream fs = new FileStream(pFileName, FileMode.Open, FileAccess.Write))
			{
				fs.SetLength(fs.Length - TAG_SIZE);
			}
		}

		private static byte[] readTagBytes(string pFileName)
		{
			using (FileStream fs = new FileStream(pFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				if (fs.Length < TAG_SIZE)
					return null;
				byte[] data = new byte[TAG_SIZE];
				fs.Seek(-TAG_SIZE, SeekOrigin.End);
				if (fs.Read(data, 0, TAG_SIZE) != TAG_SIZE)
					return null;
				if (data[0] != 'T' || data[1] != 'A' || data[2] != 'G')
					return null;
				return data;
			}
		}
	}
}
