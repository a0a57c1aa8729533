/*
 * Describes the "Media Properties" group: Init builds fifteen string-typed descriptors with empty
 * descriptions and sorts them, and CreatePropertyGroup returns a new MediaPropertiesPg, whose
 * GetInitialValue answers each of these fifteen keys from the opened file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeldaVio.MFR.Props;


namespace SeldaVio.MFR.Filters.PropertyGroups.Media
{
	/// <summary>
	/// Information about audio file properties.
	/// </summary>
	public class MediaPropertiesPgInfo : PropGroupInfo
	{

		/// <summary>
		/// Initializes information about audio file properties.
		/// </summary>
		public override void Init()
		{			
			mOrderValue = 4;
			mID = "MediaProperties";
			mName = "Media Properties";

			// Entries are added in a fixed order here, but that order is lost once the list is
			// sorted below.
			var list = new List<PropInfo>();

			list.Add(new PropInfo(mName, "MimeType", "MIME Type", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "PossiblyCorrupt", "Possibly Corrupt", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "AudioBitrate", "Audio Bitrate", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "AudioChannels", "Audio Channels", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "AudioSampleRate", "Audio Sample Rate", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "BitsPerSample", "Bits Per Sample", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "Description", "Description", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "Duration", "Duration", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "DurationSeconds", "Duration (Seconds)", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "MediaTypes", "Media Types", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "PhotoHeight", "Photo Height", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "PhotoQuality", "Photo Quality", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "PhotoWidth", "Photo Width", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "VideoHeight", "Video Height", string.Empty, PropertyType.String, 100));
			list.Add(new PropInfo(mName, "VideoWidth", "Video Width", string.Empty, PropertyType.String, 100));

            // Sorted by PropInfo.Name with culture-sensitive string.Compare, so the order of
            // mPropInfos follows Name and not the Add order; a new entry added anywhere above
            // lands in the same place.
            list.Sort((pi1, pi2) => string.Compare(pi1.Name, pi2.Name));

            mPropInfos = list.ToArray();
		}

		/// <summary>
		/// Creates a property group for audio file properties.
		/// </summary>
		/// <returns>Audio file properties group.</returns>
		public override PropertyGroup CreatePropertyGroup()
		{
			// The group it returns is read-only: its SetValue throws NotSupportedException and its
			// Apply does nothing.
			return new MediaPropertiesPg();
		}
	}

}
