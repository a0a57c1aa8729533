/*
 * Exposes MPEG audio header details of one rename item as read-only properties. onInit runs
 * readInfo once, which either parses the file with MP3Info or returns the reason it could not.
 * GetValue and GetInitialValue then answer every key from that single parse, while SetValue and
 * Apply do nothing. A failure is returned as the property value rather than thrown.
 */
using System;
using Monotic.Multimedia.MP3;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
	public class Mp3PG : PropertyGroup
	{
		private MP3Info mMp3Info;
		private System.Exception mException;

		protected override void onInit()
		{
			mException = readInfo();
		}

		public override object GetInitialValue(string pPropertyKey)
		{
			if (mException != null)
			{
				return mException;
			}

			// A parsed header without a positive bitrate turns every key into an error value,
			// because this check runs before the key lookup.
			if (mMp3Info.Bitrate <= 0)
			{
				return new Exception("The MPEG header is invalid or not supported");
			}

			if (pPropertyKey == "Bitrate")
			{
				// The bitrate is shown divided by 1000: 192000 gives "192", or "192 VBR" when the
				// encoding is VBR.
				string strBitrate = (mMp3Info.Bitrate/1000).ToString();
				if (mMp3Info.Encoding == EncodingEnum.VBR)
				{
					strBitrate += " VBR";
				}
				return strBitrate;
			}
				
			else if (pPropertyKey == "Copyright")
			{
				return boolToYesNo(mMp3Info.Copyright);
			}

			else if (pPropertyKey == "DurationSecs")
			{
				return mMp3Info.Length;
			}
				
			else if (pPropertyKey == "Duration")
			{
				// Length in seconds becomes a TimeSpan string; for example, 245 gives "00:04:05".
				return new TimeSpan(0, 0, mMp3Info.Length).ToString();
			}

			else if (pPropertyKey == "Frequency")
			{
				return mMp3Info.SamplingRateFrequency.ToString();
			}
				
			else if (pPropertyKey == "Layer")
			{
				return mMp3Info.Layer.ToString();
			}
				
			else if (pPropertyKey == "Level")
			{
				return mMp3Info.MPEGVersion.ToString();
			}
				
			else if (pPropertyKey == "Mode")
			{
				return mMp3Info.ChannelMode.ToString();
			}
				
			else if (pPropertyKey == "VBR")
			{
				// Returns the Encoding enum value itself, not a string.
				return mMp3Info.Encoding;
			}
				
			// VBRQuality- the quality number in VBR
			else if (pPropertyKey == "VBRQuality")
			{
				int scale = mMp3Info.VBRScale;
				if (scale < 0)
				{
					return String.Empty;
				}
				return scale.ToString();
			}
				
			else if (pPropertyKey == "Emphasis")
			{
				return mMp3Info.Emphasis.ToString();
			}
				
			else if (pPropertyKey == "Samples")
			{
				return mMp3Info.FrameSamples.ToString();
			}
				
			else if (pPropertyKey == "Original")
			{
				return boolToYesNo(mMp3Info.OriginalBit);
			}
				
			else if (pPropertyKey == "Protection")
			{
				return mMp3Info.Protection.ToString();
			}
				
			else if (pPropertyKey == "Private")
			{
				return boolToYesNo(mMp3Info.PrivateBit);
			}

			// Unknown keys throw only for files that parsed; a file that failed returns its stored
			// error for any key.
			throw new NotSupportedException(pPropertyKey);
		}

		public override object GetValue(string pPropertyKey)
		{
			return GetInitialValue(pPropertyKey);
		}

		public override void SetValue(string pPropertyKey, object pValue)
		{
		}

		public override void Apply()
		{
		}

		private System.Exception readInfo()
		{
			// The checks run in this order: folder, .mp3 extension, existence, then parse. The
			// first one that fails supplies the error.
			if (mRenameItem.IsFolder)
			{
				return new Exception("This field is not valid for folders");
			}
				
			if (!Id3PG.IsMp3Ext(mRenameItem.FullPath))
			{
				return new Exception("File does not have a .MP3 extension");
			}

			if (!mRenameItem.Exists)
			{
				return RenameItemNotFoundException;
			}
				
			try
			{
				mMp3Info = new MP3Info(mRenameItem.FullPath);
			}
			catch (Exception ex)
			{
				return ex;
			}

			return null;
		}

		private static string boolToYesNo(bool pValue)
		{
			return pValue ? "Yes" : "No";
		}
	}
}
