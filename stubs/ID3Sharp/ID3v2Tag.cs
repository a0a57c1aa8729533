// Stand-in for ID3Sharp's ID3v2Tag (ID3Sharp is not part of this source).
// The tag at the start of the file is parsed and rendered by TagLibSharp's TagLib.Id3v2.Tag; this
// class finds it in the file, writes it back and gives its frames by FrameType.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ID3Sharp.Exceptions;
using ID3Sharp.Frames;

namespace ID3Sharp
{
	public class ID3v2Tag : ID3Tag
	{
		private static readonly TagLib.ByteVector TRCK = TagLib.ByteVector.FromString("TRCK", TagLib.StringType.Latin1);

		private readonly TagLib.Id3v2.Tag mTag;
		/// <summary>
		/// True when the file held an ID3v2.4 tag: TDRC and TDOR frames are then the 2.4 frames, not
		/// the 2.3 TYER and TORY that TagLib turns into them.
		/// </summary>
		private readonly bool mReadAsV24;
		/// <summary>
		/// The type each frame added through AddFrame was made for.
		/// </summary>
		private readonly Dictionary<TagLib.Id3v2.Frame, FrameType> mAddedTypes = new Dictionary<TagLib.Id3v2.Frame, FrameType>();

		public ID3v2Tag()
		{
			mTag = new TagLib.Id3v2.Tag();
		}

		/// <summary>
		/// Copies another ID3v2 tag with all its frames.
		/// </summary>
		public ID3v2Tag(ID3Tag pSource)
		{
			ID3v2Tag source = (ID3v2Tag) pSource;
			mTag = source.mTag.Clone();
			mReadAsV24 = source.mReadAsV24;
			// The clone keeps the frame order, so the added types follow their frames by position.
			List<TagLib.Id3v2.Frame> from = source.mTag.GetFrames().ToList();
			List<TagLib.Id3v2.Frame> to = mTag.GetFrames().ToList();
			for (int i = 0; i < from.Count; i++)
			{
				FrameType type;
				if (source.mAddedTypes.TryGetValue(from[i], out type))
					mAddedTypes[to[i]] = type;
			}
		}

		private ID3v2Tag(TagLib.Id3v2.Tag pTag, bool pReadAsV24)
		{
			mTag = pTag;
			mReadAsV24 = pReadAsV24;
		}

		protected override TagLib.Tag TagLibTag
		{
			get { return mTag; }
		}

		public override string Artist
		{
			get { return string.Join("/", mTag.Performers); }
			set { mTag.Performers = string.IsNullOrEmpty(value) ? new string[0] : new string[] {value}; }
		}

		/// <summary>
		/// Genre names (TagLib turns ID3v1 genre numbers into names), joined with '/'.
		/// </summary>
		public override string Genre
		{
			get { return string.Join("/", mTag.Genres); }
			set { mTag.Genres = string.IsNullOrEmpty(value) ? new string[0] : new string[] {value}; }
		}

		/// <summary>
		/// The number part of TRCK; setting it keeps the total ("5" with total 12 gives "5/12").
		/// </summary>
		public override int TrackNumber
		{
			get { return TRCKFrame.Part(mTag.GetTextAsString(TRCK), 0); }
			set
			{
				int total = TRCKFrame.Part(mTag.GetTextAsString(TRCK), 1);
				string text = value > 0 ? value.ToString() : string.Empty;
				if (total > 0)
					text += "/" + total;
				if (text.Length == 0)
					mTag.RemoveFrames(TRCK);
				else
					mTag.SetTextFrame(TRCK, text);
			}
		}

		/// <summary>
		/// The frame of the type; a FrameComposite when the tag has several; null when it has none.
		/// </summary>
		public ID3v2Frame this[FrameType pType]
		{
			get
			{
				if (pType == FrameType.Unknown)
					return null;
				TagLib.ByteVector id = TagLib.ByteVector.FromString(FrameIds.GetTagLibID(pType), TagLib.StringType.Latin1);
				List<ID3v2Frame> found = new List<ID3v2Frame>();
				foreach (TagLib.Id3v2.Frame frame in mTag.GetFrames(id))
				{
					if (typeOf(frame) == pType)
						found.Add(ID3v2Frame.Wrap(pType, frame, mTag));
				}
				if (found.Count == 0)
					return null;
				if (found.Count == 1)
					return found[0];
				return new FrameComposite(pType, found);
			}
		}

		public bool HasFrameType(FrameType pType)
		{
			return this[pType] != null;
		}

		/// <summary>
		/// Adds a frame made by ID3v2Frame.GetNewFrame. A tag holds one TDRC and one TDOR, so a year or
		/// date frame replaces the one there.
		/// </summary>
		public void AddFrame(ID3v2Frame pFrame)
		{
			if (FrameIds.GetTypes(pFrame.mFrame.FrameId.ToString()).Count > 1)
				mTag.RemoveFrames(pFrame.mFrame.FrameId);
			mTag.AddFrame(pFrame.mFrame);
			pFrame.mOwner = mTag;
			mAddedTypes[pFrame.mFrame] = pFrame.Type;
		}

		private FrameType typeOf(TagLib.Id3v2.Frame pFrame)
		{
			FrameType type;
			if (mAddedTypes.TryGetValue(pFrame, out type))
				return type;
			List<FrameType> types = FrameIds.GetTypes(pFrame.FrameId.ToString());
			if (types.Count == 0)
				return FrameType.Unknown;
			if (types.Count == 1)
				return types[0];
			// The ID3v2.3 frame and the ID3v2.4 one that TagLib keeps under the same ID.
			return types.First(t => FrameIds.IsV24Only(t) == mReadAsV24);
		}

		/// <summary>
		/// The version of the tag at the start of the file, or None.
		/// </summary>
		public static ID3Versions LookForTag(string pFileName)
		{
			TagLib.Id3v2.Header header;
			if (!readHeader(pFileName, out header))
				return ID3Versions.None;
			switch (header.MajorVersion)
			{
				case 2:
					return ID3Versions.v2_2;
				case 3:
					return ID3Versions.v2_3;
				case 4:
					return ID3Versions.v2_4;
			}
			return ID3Versions.None;
		}

		/// <summary>
		/// Null when the file does not start with an ID3v2 tag.
		/// </summary>
		public static ID3v2Tag ReadTag(string pFileName)
		{
			TagLib.Id3v2.Header header;
			if (!readHeader(pFileName, out header))
				return null;
			byte[] data = new byte[header.CompleteTagSize];
			using (FileStream fs = new FileStream(pFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				if (fs.Read(data, 0, data.Length) != data.Length)
					throw new InvalidTagException("The ID3v2 tag is longer than the file", null);
			}
			try
			{
				return new ID3v2Tag(new TagLib.Id3v2.Tag(new TagLib.ByteVector(data)), header.MajorVersion == 4);
			}
			catch (TagLib.CorruptFileException ex)
			{
				throw new InvalidTagException(ex.Message, ex);
			}
		}

		/// <summary>
		/// Replaces the tag at the start of the file (or puts one there). Version 2.4 is written as
		/// 2.4, any other as 2.3.
		/// </summary>
		public override void WriteTag(string pFileName, ID3Versions pVersion)
		{
			mTag.Version = (byte) (pVersion == ID3Versions.v2_4 ? 4 : 3);
			replaceTag(pFileName, mTag.Render().Data);
		}

		public static void RemoveTag(string pFileName)
		{
			replaceTag(pFileName, new byte[0]);
		}

		private static void replaceTag(string pFileName, byte[] pNewTag)
		{
			TagLib.Id3v2.Header header;
			long oldSize = readHeader(pFileName, out header) ? header.CompleteTagSize : 0;
			byte[] file = File.ReadAllBytes(pFileName);
			oldSize = System.Math.Min(oldSize, file.Length);
			using (FileStream fs = new FileStream(pFileName, FileMode.Create, FileAccess.Write))
			{
				fs.Write(pNewTag, 0, pNewTag.Length);
				fs.Write(file, (int) oldSize, file.Length - (int) oldSize);
			}
		}

		private static bool readHeader(string pFileName, out TagLib.Id3v2.Header pHeader)
		{
			pHeader = new TagLib.Id3v2.Header();
			byte[] data = new byte[TagLib.Id3v2.Header.Size];
			using (FileStream fs = new FileStream(pFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				if (fs.Read(data, 0, data.Length) != data.Length)
					return false;
			}
			if (data[0] != 'I' || data[1] != 'D' || data[2] != '3')
				return false;
			try
			{
				pHeader = new TagLib.Id3v2.Header(new TagLib.ByteVector(data));
			}
			catch (TagLib.CorruptFileException)
			{
				return false;
			}
			return true;
		}
	}
}
