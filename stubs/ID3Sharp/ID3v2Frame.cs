// Stand-in for ID3Sharp's ID3v2Frame and the frame classes of ID3Sharp.Frames (ID3Sharp is not part
// of this source). Each one is a view of a TagLibSharp TagLib.Id3v2 frame inside a tag, so a change
// made through it is in the tag that ID3v2Tag writes.
using System;
using System.Collections.Generic;
using ID3Sharp.Frames;

namespace ID3Sharp
{
	public class ID3v2Frame
	{
		private readonly FrameType mType;
		internal TagLib.Id3v2.Frame mFrame;
		/// <summary>
		/// The TagLib tag that holds the frame; null until the frame is added to a tag.
		/// </summary>
		internal TagLib.Id3v2.Tag mOwner;

		internal ID3v2Frame(FrameType pType, TagLib.Id3v2.Frame pFrame, TagLib.Id3v2.Tag pOwner)
		{
			mType = pType;
			mFrame = pFrame;
			mOwner = pOwner;
		}

		public FrameType Type
		{
			get { return mType; }
		}

		/// <summary>
		/// Unknown when the ID names no frame of that version.
		/// </summary>
		public static FrameType GetFrameType(string pFrameID, ID3Versions pVersion)
		{
			return FrameIds.FindType(pFrameID, pVersion);
		}

		/// <summary>
		/// An empty frame of the type, not yet in any tag.
		/// </summary>
		public static ID3v2Frame GetNewFrame(FrameType pType)
		{
			TagLib.ByteVector id = TagLib.ByteVector.FromString(FrameIds.GetTagLibID(pType), TagLib.StringType.Latin1);
			TagLib.Id3v2.Frame frame;
			if (pType == FrameType.UserText)
				frame = new TagLib.Id3v2.UserTextInformationFrame(string.Empty);
			else if (pType == FrameType.UniqueFileIdentifier)
				frame = new TagLib.Id3v2.UniqueFileIdentifierFrame(string.Empty);
			else if (pType == FrameType.PlayCounter)
				frame = new TagLib.Id3v2.PlayCountFrame();
			else if (id[0] == 'W')
				frame = new TagLib.Id3v2.UrlLinkFrame(id);
			else
				frame = new TagLib.Id3v2.TextInformationFrame(id);
			return Wrap(pType, frame, null);
		}

		internal static ID3v2Frame Wrap(FrameType pType, TagLib.Id3v2.Frame pFrame, TagLib.Id3v2.Tag pOwner)
		{
			if (pFrame is TagLib.Id3v2.TextInformationFrame)
			{
				if (pType == FrameType.Track)
					return new TRCKFrame(pType, pFrame, pOwner);
				return new TextInformationFrame(pType, pFrame, pOwner);
			}
			if (pFrame is TagLib.Id3v2.UrlLinkFrame)
				return new URLLinkFrame(pType, pFrame, pOwner);
			if (pFrame is TagLib.Id3v2.UniqueFileIdentifierFrame)
				return new UFIDFrame(pType, pFrame, pOwner);
			if (pFrame is TagLib.Id3v2.PlayCountFrame)
				return new PCNTFrame(pType, pFrame, pOwner);
			return new ID3v2Frame(pType, pFrame, pOwner);
		}
	}
}

namespace ID3Sharp.Frames
{
	/// <summary>
	/// Several frames of one type in a tag (TXXX, WCOM and the like may repeat).
	/// </summary>
	public class FrameComposite : ID3v2Frame
	{
		private readonly List<ID3v2Frame> mFrames;

		internal FrameComposite(FrameType pType, List<ID3v2Frame> pFrames)
			: base(pType, null, null)
		{
			mFrames = pFrames;
		}

		public ID3v2Frame this[int pIndex]
		{
			get { return mFrames[pIndex]; }
		}
	}

	public class TextInformationFrame : ID3v2Frame
	{
		internal TextInformationFrame(FrameType pType, TagLib.Id3v2.Frame pFrame, TagLib.Id3v2.Tag pOwner)
			: base(pType, pFrame, pOwner)
		{
		}

		/// <summary>
		/// Several values (ID3v2.4, or ID3v2.3 performers split at '/') are joined with '/'. The
		/// ID3v2.3 year frames hold only the year of the date TagLib keeps.
		/// </summary>
		public string Text
		{
			get
			{
				string text = string.Join("/", ((TagLib.Id3v2.TextInformationFrame) mFrame).Text);
				if ((Type == FrameType.Year || Type == FrameType.OriginalReleaseYear) && text.Length > 4)
					text = text.Substring(0, 4);
				return text;
			}
			set { ((TagLib.Id3v2.TextInformationFrame) mFrame).Text = value == null ? new string[0] : new string[] {value}; }
		}
	}

	/// <summary>
	/// Track frame: "number" or "number/total".
	/// </summary>
	public class TRCKFrame : TextInformationFrame
	{
		internal TRCKFrame(FrameType pType, TagLib.Id3v2.Frame pFrame, TagLib.Id3v2.Tag pOwner)
			: base(pType, pFrame, pOwner)
		{
		}

		/// <summary>
		/// 0 when the frame holds no total.
		/// </summary>
		public int TotalTracks
		{
			get { return Part(Text, 1); }
		}

		internal static int Part(string pText, int pIndex)
		{
			string[] parts = (pText ?? string.Empty).Split('/');
			int n;
			if (parts.Length <= pIndex || !int.TryParse(parts[pIndex].Trim(), out n))
				return 0;
			return n;
		}
	}

	public class URLLinkFrame : ID3v2Frame
	{
		internal URLLinkFrame(FrameType pType, TagLib.Id3v2.Frame pFrame, TagLib.Id3v2.Tag pOwner)
			: base(pType, pFrame, pOwner)
		{
		}

		public string Url
		{
			get { return string.Join("/", ((TagLib.Id3v2.UrlLinkFrame) mFrame).Text); }
			set { ((TagLib.Id3v2.UrlLinkFrame) mFrame).Text = value == null ? new string[0] : new string[] {value}; }
		}
	}

	public class UFIDFrame : ID3v2Frame
	{
		internal UFIDFrame(FrameType pType, TagLib.Id3v2.Frame pFrame, TagLib.Id3v2.Tag pOwner)
			: base(pType, pFrame, pOwner)
		{
		}

		/// <summary>
		/// TagLib's owner is read-only, so a new owner replaces the frame in its tag (the identifier
		/// bytes stay).
		/// </summary>
		public string OwnerIdentifier
		{
			get { return ((TagLib.Id3v2.UniqueFileIdentifierFrame) mFrame).Owner ?? string.Empty; }
			set
			{
				TagLib.Id3v2.UniqueFileIdentifierFrame old = (TagLib.Id3v2.UniqueFileIdentifierFrame) mFrame;
				TagLib.Id3v2.UniqueFileIdentifierFrame frame =
					new TagLib.Id3v2.UniqueFileIdentifierFrame(value ?? string.Empty, old.Identifier);
				if (mOwner != null)
					mOwner.ReplaceFrame(old, frame);
				mFrame = frame;
			}
		}
	}

	public class PCNTFrame : ID3v2Frame
	{
		internal PCNTFrame(FrameType pType, TagLib.Id3v2.Frame pFrame, TagLib.Id3v2.Tag pOwner)
			: base(pType, pFrame, pOwner)
		{
		}

		public ulong Counter
		{
			get { return ((TagLib.Id3v2.PlayCountFrame) mFrame).PlayCount; }
		}
	}
}
