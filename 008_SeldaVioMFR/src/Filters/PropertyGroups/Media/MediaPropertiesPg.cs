using System;
using System.Linq;
using System.IO;
using SeldaVio.MFR.Props;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters.PropertyGroups.Media
{
	/// <summary>
	/// getting multimedia file properties based on Taglib-Sharp
	/// </summary>
	public class MediaPropertiesPg : PropertyGroup
	{
		/// <summary>
		/// Audio file to be processed.
		/// </summary>
		private TagLib.File mAudioFile;

		/// <summary>
		/// The exception occured at the audio file process.
		/// </summary>
		private Exception mException;

		/// <summary>
		/// Tag of the file. Work area used temporary.
		/// </summary>
		private TagLib.Tag mTag;

		/// <summary>
		/// Opens the mRenameItem's file at the init phase.
		/// </summary>
		protected override void onInit()
		{
			mException = null;

			// Errors are stored instead of thrown, so a bad file only affects this item; each
			// value read then returns the stored exception.
			if (mRenameItem.IsFolder)
			{
				mException = new Exception("Audio file data is not valid for folders");
				return;
			}

			if (!mRenameItem.Exists)
			{
				mException = RenameItemNotFoundException;
				return;
			}

			try
			{
				// Any failure while parsing, such as an unsupported format, is kept in mException
				// rather than stopping the batch.
				mAudioFile = TagLib.File.Create(mRenameItem.FullPath);
			}
			catch (Exception e)
			{
				mException = e;
			}
		}

		/// <summary>
		/// Returns the audio file property's value at the init phase (based on the file opened before).
		/// </summary>
		/// <param name="pPropertyKey">The identifier of the requested property.</param>
		/// <returns>The value of the requested property.</returns>
		public override object GetInitialValue(string pPropertyKey)
		{
			if (pPropertyKey == null)
			{
				throw new ArgumentNullException("pPropertyKey");
			}

			// Once an error is stored, every key returns that exception instead of a value, not
			// only "Error"; for "Error" with no error, the result is null.
			if (pPropertyKey == "Error" || mException != null)
			{
				return mException;
			}

			if (pPropertyKey == "MimeType")
			{
				return mAudioFile.MimeType;
			}

			if (pPropertyKey == "PossiblyCorrupt")
			{
				return mAudioFile.PossiblyCorrupt;
			}

			// Files without media properties give an empty string for all the remaining keys.
			if (mAudioFile.Properties == null)
			{
				return string.Empty;
			}

			if (pPropertyKey == "AudioBitrate")
			{
				return mAudioFile.Properties.AudioBitrate;
			}

			if (pPropertyKey == "AudioChannels")
			{
				return mAudioFile.Properties.AudioChannels;
			}

			if (pPropertyKey == "AudioSampleRate")
			{
				return mAudioFile.Properties.AudioSampleRate;
			}

			if (pPropertyKey == "BitsPerSample")
			{
				return mAudioFile.Properties.BitsPerSample;
			}

			if (pPropertyKey == "Description")
			{
				return mAudioFile.Properties.Description;
			}

			if (pPropertyKey == "Duration")
			{
				return mAudioFile.Properties.Duration.ToString();
			}

			if (pPropertyKey == "DurationSeconds")
			{
				// Rounded to whole seconds: 2:05.6 gives "126".
				return ((int)Math.Round(mAudioFile.Properties.Duration.TotalSeconds)).ToString();
			}

			if (pPropertyKey == "MediaTypes")
			{
				// Lists every flag set except None, joined with ';', for example "Audio;Video".
				var mediaTypesStrs = (from TagLib.MediaTypes tagType in (TagLib.MediaTypes[])Enum.GetValues(typeof(TagLib.MediaTypes))
								where tagType != TagLib.MediaTypes.None && mAudioFile.Properties.MediaTypes.HasFlag(tagType)
								select Enum.GetName(typeof(TagLib.MediaTypes), tagType));
				return String.Join(";", mediaTypesStrs.ToArray());
			}

			if (pPropertyKey == "PhotoHeight")
			{
				return mAudioFile.Properties.PhotoHeight;
			}

			if (pPropertyKey == "PhotoQuality")
			{
				return mAudioFile.Properties.PhotoQuality;
			}

			if (pPropertyKey == "PhotoWidth")
			{
				return mAudioFile.Properties.PhotoWidth;
			}

			if (pPropertyKey == "VideoHeight")
			{
				return mAudioFile.Properties.VideoHeight;
			}

			if (pPropertyKey == "VideoWidth")
			{
				return mAudioFile.Properties.VideoWidth;
			}

			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Returns the value of the property identified by pPropertyKey.
		/// </summary>
		/// <param name="pPropertyKey">The property identifier.</param>
		/// <returns>The value of the property.</returns>
		public override object GetValue(string pPropertyKey)
		{
			// Values are read-only, so the current value is always the original one.
			return GetInitialValue(pPropertyKey);
		}

		/// <summary>
		/// Sets the value of the property identified by pPropertyKey.
		/// </summary>
		/// <param name="pPropertyKey">The property identifier.</param>
		/// <param name="Value">The property value to be set.</param>
		/// <remarks>The media file properties are read-only.</remarks>
		public override void SetValue(string pPropertyKey, object Value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Applys the properties.
		/// </summary>
		/// <remarks>Changing the values of the media file properties at the preview phase is not allowed, so this feature is not implemented.</remarks>
		public override void Apply()
		{
		}

	}
}
