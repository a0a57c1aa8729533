// Stand-in for Monotic.Multimedia.MP3's MP3Info (Monotic's library is not part of this source).
// TagLibSharp's TagLib.Mpeg.AudioHeader gives version, layer, bitrate, rate, mode, flags and length;
// the private bit, the emphasis and the VBR quality are read here from the same first frame.
using System;
using System.IO;
using System.Linq;

namespace Monotic.Multimedia.MP3
{
	public enum EncodingEnum
	{
		CBR,
		VBR
	}

	public enum MPEGVersionEnum
	{
		MPEG1,
		MPEG2,
		MPEG2_5
	}

	public enum ChannelModeEnum
	{
		Stereo,
		JointStereo,
		DualChannel,
		SingleChannel
	}

	public enum EmphasisEnum
	{
		None,
		Emphasis50_15ms,
		Reserved,
		CCITT_J17
	}

	public enum ProtectionEnum
	{
		None,
		CRC
	}

	/// <summary>
	/// The MPEG audio properties of a file, read from its first audio frame (and the Xing or VBRI
	/// header in it). Throws when the file holds no MPEG audio.
	/// </summary>
	public class MP3Info
	{
		private readonly TagLib.Mpeg.AudioHeader mHeader;
		private readonly byte[] mRaw;
		private readonly EncodingEnum mEncoding;
		private readonly int mVBRScale = -1;

		public MP3Info(string pFileName)
		{
			using (TagLib.Mpeg.AudioFile file = new TagLib.Mpeg.AudioFile(pFileName, TagLib.ReadStyle.Average))
			{
				mHeader = file.Properties.Codecs.OfType<TagLib.Mpeg.AudioHeader>().First();

				// TagLib closes the file after reading the properties.
				file.Mode = TagLib.File.AccessMode.Read;
				long frame = findFrame(file, file.InvariantStartPosition);
				file.Seek(frame);
				byte[] data = file.ReadBlock(4 + 36 + 120).Data;
				mRaw = data.Take(4).ToArray();

				// "Xing" marks a VBR file; LAME writes "Info" in the same place for CBR.
				int xing = TagLib.Mpeg.XingHeader.XingHeaderOffset(mHeader.Version, mHeader.ChannelMode);
				string xingId = data.Length >= xing + 8 ? System.Text.Encoding.ASCII.GetString(data, xing, 4) : string.Empty;
				string vbriId = data.Length >= 40 ? System.Text.Encoding.ASCII.GetString(data, 36, 4) : string.Empty;
				mEncoding = xingId == "Xing" || vbriId == "VBRI" ? EncodingEnum.VBR : EncodingEnum.CBR;

				if (xingId == "Xing")
				{
					int flags = readInt(data, xing + 4);
					int at = xing + 8;
					if ((flags & 1) != 0) at += 4; // frame count
					if ((flags & 2) != 0) at += 4; // byte count
					if ((flags & 4) != 0) at += 100; // seek table
					if ((flags & 8) != 0 && data.Length >= at + 4)
						mVBRScale = readInt(data, at);
				}
			}
		}

		/// <summary>
		/// Bits per second; the average one for VBR files.
		/// </summary>
		public int Bitrate
		{
			get { return mHeader.AudioBitrate * 1000; }
		}

		public EncodingEnum Encoding
		{
			get { return mEncoding; }
		}

		public bool Copyright
		{
			get { return mHeader.IsCopyrighted; }
		}

		public bool OriginalBit
		{
			get { return mHeader.IsOriginal; }
		}

		public bool PrivateBit
		{
			get { return (mRaw[2] & 1) != 0; }
		}

		public ProtectionEnum Protection
		{
			get { return mHeader.IsProtected ? ProtectionEnum.CRC : ProtectionEnum.None; }
		}

		public EmphasisEnum Emphasis
		{
			get { return (EmphasisEnum) (mRaw[3] & 3); }
		}

		/// <summary>
		/// Whole seconds.
		/// </summary>
		public int Length
		{
			get { return (int) mHeader.Duration.TotalSeconds; }
		}

		/// <summary>
		/// Hz.
		/// </summary>
		public int SamplingRateFrequency
		{
			get { return mHeader.AudioSampleRate; }
		}

		/// <summary>
		/// 1, 2 or 3.
		/// </summary>
		public int Layer
		{
			get { return mHeader.AudioLayer; }
		}

		public MPEGVersionEnum MPEGVersion
		{
			get
			{
				switch (mHeader.Version)
				{
					case TagLib.Mpeg.Version.Version2:
						return MPEGVersionEnum.MPEG2;
					case TagLib.Mpeg.Version.Version25:
						return MPEGVersionEnum.MPEG2_5;
				}
				return MPEGVersionEnum.MPEG1;
			}
		}

		public ChannelModeEnum ChannelMode
		{
			get { return (ChannelModeEnum) mHeader.ChannelMode; }
		}

		/// <summary>
		/// The quality number of the Xing header of a VBR file (0 - 100), or -1 when there is none.
		/// </summary>
		public int VBRScale
		{
			get { return mVBRScale; }
		}

		/// <summary>
		/// Samples in one frame.
		/// </summary>
		public int FrameSamples
		{
			get
			{
				if (mHeader.AudioLayer == 1)
					return 384;
				if (mHeader.AudioLayer == 2 || mHeader.Version == TagLib.Mpeg.Version.Version1)
					return 1152;
				return 576;
			}
		}

		/// <summary>
		/// The first frame header after the leading tags: 11 sync bits, then no reserved version,
		/// layer, bitrate or rate index.
		/// </summary>
		private static long findFrame(TagLib.Mpeg.AudioFile pFile, long pStart)
		{
			const int BLOCK = 4096;
			for (long pos = pStart; pos < pFile.Length; pos += BLOCK - 3)
			{
				pFile.Seek(pos);
				byte[] b = pFile.ReadBlock(BLOCK).Data;
				for (int i = 0; i + 3 < b.Length; i++)
				{
					if (b[i] == 0xFF && (b[i + 1] & 0xE0) == 0xE0 && (b[i + 1] & 0x18) != 0x08
					    && (b[i + 1] & 0x06) != 0 && (b[i + 2] & 0xF0) != 0xF0 && (b[i + 2] & 0x0C) != 0x0C)
						return pos + i;
				}
			}
			throw new InvalidDataException("No MPEG audio frame found");
		}

		private static int readInt(byte[] pData, int pOffset)
		{
			return (pData[pOffset] << 24) | (pData[pOffset + 1] << 16) | (pData[pOffset + 2] << 8) | pData[pOffset + 3];
		}
	}
}
