/*
 * Exposes a rename item's MPEG audio header fields as read-only display properties. onInitValues
 * reads the file once through readInfo, which returns any failure as an Exception instead of
 * throwing. That Exception is then returned as the value of every key. GetValue returns the same
 * value as GetInitialValue, and SetValue and Apply do nothing.
 */
using System;

using Monotic.Multimedia.MP3;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Props.ID3
{
	public class MpegPG : PropGroup
	{
		MP3Info mMp3Info;
		/// <summary>
		/// Null after a successful read, in which case mMp3Info holds the parsed header.
		/// </summary>
		Exception mException;

		protected override void onInitValues()
		{
			mException = readInfo();
		}

		public override object GetInitialValue(string pPropertyKey)
		{
			if ( mException != null )
				return mException;

			// A bitrate of zero or less is treated as an unreadable header, and it is reported for
			// every key.
			if ( mMp3Info.Bitrate <= 0 )
			{
				return new Exception( "The MPEG header is invalid or not supported" );
			}

			string s;
			TimeSpan t;

			if ( pPropertyKey == "Bitrate" )
			{
				// Converts bits per second to kbps: 128000 becomes "128", and VBR files get " VBR"
				// appended.
				int i = mMp3Info.Bitrate / 1000;
				s = i.ToString();
				if ( mMp3Info.Encoding == Monotic.Multimedia.MP3.EncodingEnum.VBR )
					s += " VBR";
				return s;
			}
			if ( pPropertyKey == "Copyright" )
			{
				return boolToYesNo( mMp3Info.Copyright );
			}
			if ( pPropertyKey == "DurationSecs" )
			{
				return mMp3Info.Length;
			}
			if ( pPropertyKey == "Duration" )
			{
				// Length is in seconds; for example, 245 formats as "00:04:05".
				t = new TimeSpan( 0, 0, mMp3Info.Length );
				return t.ToString();
			}
			if ( pPropertyKey == "Frequency" )
			{
				int i = mMp3Info.SamplingRateFrequency;
				return i.ToString();
			}
			if ( pPropertyKey == "Layer" )
			{
				return mMp3Info.Layer.ToString();
			}
			if ( pPropertyKey == "Level" )
			{
				return mMp3Info.MPEGVersion.ToString();
			}
			if ( pPropertyKey == "Mode" )
			{
				return mMp3Info.ChannelMode.ToString();
			}
			if ( pPropertyKey == "VBR" )
			{
				return mMp3Info.Encoding;
			}
			if ( pPropertyKey == "VBRQuality" )
			{
				int i = mMp3Info.VBRScale;
				
				// A negative scale is shown as an empty string.
				if ( i < 0 )
					return string.Empty;
				else
					return i.ToString();
			}
			if ( pPropertyKey == "Emphasis" )
			{
				return mMp3Info.Emphasis.ToString();
			}
			if ( pPropertyKey == "Samples" )
			{
				return mMp3Info.FrameSamples.ToString();
			}
			if ( pPropertyKey == "Original" )
			{
				return boolToYesNo( mMp3Info.OriginalBit );
			}
			if ( pPropertyKey == "Protection" )
			{
				return mMp3Info.Protection.ToString();
			}			
			if ( pPropertyKey == "Private" )
			{
				return boolToYesNo( mMp3Info.PrivateBit );
			}

			// Any key not matched above throws NotSupportedException.
			throw new NotSupportedException( pPropertyKey );
		}

		public override object GetValue(string pPropertyKey)
		{
			return GetInitialValue( pPropertyKey );
		}

		public override void SetValue(string pPropertyKey, object pValue)
		{
		}

		public override void Apply()
		{
		}

		/// <summary>
		/// Checks run in order: folder, extension, existence, then header parsing. The first
		/// failure is returned, and null means mMp3Info is usable.
		/// </summary>
		Exception readInfo()
		{
			if ( mRI.IsFolder )
				return new Exception( "This field is not valid for folders" );

			if ( !Id3PG.IsMp3Ext( mRI.FullPath ) )
			{
				return new Exception( "File does not have a .MP3 extension" );
			}

			if ( !mRI.Exists )
				return RenameItemNotFoundException;

			try 
			{
				mMp3Info = new MP3Info( mRI.FullPath );
			}
			catch ( Exception e )
			{
				return e;
			}

			return null;
		}

		static string boolToYesNo( bool pValue )
		{
			if ( pValue == false )
				return "No";
			
			return "Yes";
		}
	}
}
