/*
 * Wraps one UltraID3 object so a single MP3 file's ID3v1 and ID3v2.3 tags can be read and edited,
 * and its MPEG bit rate and duration reported. The constructor loads the file into the shared mID3
 * field. Every getter, setter and stream query then works on that in-memory copy. Fields are
 * addressed by a TagVersion plus a string FieldID. Common names such as Artist or Track map onto
 * the v1, v2.3 or combined properties. IDs of the form FID_ plus a four-letter frame ID reach
 * single v2.3 frames through the private GetFrame and web-address helpers. Edits reach the file
 * when Write is called, which then reads the file again; DeleteTag for v1 writes at once instead.
 */
using System;
using HundredMilesSoftware.UltraID3Lib;


/*MP3 Resources

http://msdn2.microsoft.com/en-us/library/w0b1ye7e(VS.80).aspx (LAME support)
http://en.wikipedia.org/wiki/LAME

 */




namespace SeldaVio.MFR.Props.ID3
{
	/// <summary>
	/// An instance is bound to the file read at construction, because Write later reads again from
	/// the same file name.
	/// </summary>
	public class ID3OrgTag
	{
		/// <summary>
		/// The library object holding both parsed tags and the MPEG stream info. Read assigns it
		/// before any other member can run, and Write refreshes it by reading the file again.
		/// </summary>
		UltraID3 mID3;


		public ID3OrgTag(string MP3FilePath)
		{
			// Reading happens here, so any exception from the library, or from the no-tag check in
			// Read, surfaces from the constructor and no half-built instance is returned.
			Read(MP3FilePath);
		}

		protected void Read(string MP3FilePath)
		{
			// A fresh UltraID3 is built on every Read, so any in-memory state from an earlier
			// object is dropped rather than merged.
			mID3 = new UltraID3();
			// If neither a v1 nor a v2.3 tag is found, an exception the library recorded in the
			// first-frame info is rethrown. A file with at least one tag is accepted even when
			// that exception is set.
			mID3.Read(MP3FilePath);


			//Note: FirstMPEGFrameInfo return stale value if the MP3 file has no tags, So, handle this case explicitly
			if (!mID3.ID3v1Tag.FoundFlag && !mID3.ID3v23Tag.FoundFlag)
			{
                //Throw exception only of first mpeg frame info is not valid
                if (mID3.FirstMPEGFrameInfo.Exception != null)
                    throw mID3.FirstMPEGFrameInfo.Exception;
			}

		}
  

		/// <summary>
		/// V1 uses the library's found flag, but V2 counts frames in the v2.3 collection. A v2 tag
		/// that is found but empty therefore counts as absent, and frames added in memory, as
		/// GetFrame does for new multiple-instance frames, count as present before any Write. Both
		/// is true when either check holds.
		/// </summary>
		public bool IsTagExist(TagVersion TagVersion)
		{
			if (TagVersion == TagVersion.V1)
				return mID3.ID3v1Tag.FoundFlag;

			if (TagVersion == TagVersion.V2)
				return mID3.ID3v23Tag.Frames.Count > 0;

			//TagVersion is both
			return IsTagExist(TagVersion.V1) || IsTagExist(TagVersion.V2);
		}

		/// <summary>
		/// Resolves FieldID through a chain of ordinal, case-sensitive string comparisons, and the
		/// first match returns. Common names accept all three versions, while TrackCount and FID_
		/// codes accept only V2. Anything unmatched ends in NotSupportedException, including a
		/// known FID_ code asked for with V1 or Both. Missing FID_ frames give an empty string
		/// rather than null.
		/// </summary>
		public string GetFieldValue(TagVersion TagVersion, string FieldID)
		{
			if (FieldID == "Artist")
			{

				// In each common-name branch, Both falls through to the combined UltraID3 property
				// instead of either tag's own value.
				if (TagVersion == TagVersion.V1)
					return mID3.ID3v1Tag.Artist;

				if (TagVersion == TagVersion.V2)
					return mID3.ID3v23Tag.Artist;


				//Both V1 and V2: Artist only from v2 (default)
				return mID3.Artist;
			}


			if (FieldID == "Title")
			{

				if (TagVersion == TagVersion.V1)
					return mID3.ID3v1Tag.Title;

				if (TagVersion == TagVersion.V2)
					return mID3.ID3v23Tag.Title;

				//Both V1 and V2: Title only from v2 (default)
				return mID3.Title;
			}

			if (FieldID == "Album")
			{
				if (TagVersion == TagVersion.V1)
					return mID3.ID3v1Tag.Album;

				if (TagVersion == TagVersion.V2)
					return mID3.ID3v23Tag.Album;

				//Both V1 and V2: Album only from v2 (default)
				return mID3.Album;
			}

			if (FieldID == "Comment")
			{
				if (TagVersion == TagVersion.V1)
					return mID3.ID3v1Tag.Comments;

				if (TagVersion == TagVersion.V2)
					return mID3.ID3v23Tag.Comments;

				//Both V1 and V2: Comment only from v2 (default)
				return mID3.Comments;
			}

			if (FieldID == "Year")
			{
				if (TagVersion == TagVersion.V1)
					return mID3.ID3v1Tag.Year;

				if (TagVersion == TagVersion.V2)
					return mID3.ID3v23Tag.Year;

				//Both V1 and V2: Year only from v2 (default)
				return mID3.Year;
			}

			if (FieldID == "Genre")
			{
				// The v1 genre is read as a name through GenreName. The matching setter passes the
				// text to SetGenre instead of assigning a property.
				if (TagVersion == TagVersion.V1)
					return mID3.ID3v1Tag.GenreName;

				if (TagVersion == TagVersion.V2)
					return mID3.ID3v23Tag.Genre;

				//Both V1 and V2: Genre only from v2 (default)
				return mID3.Genre;
			}


			if (FieldID == "Track")
			{

				if (TagVersion == TagVersion.V1)
					return mID3.ID3v1Tag.TrackNum;

				if (TagVersion == TagVersion.V2)
					return mID3.ID3v23Tag.TrackNum;

				return mID3.TrackNum;

			}

			//track count is only in V2!
			if (TagVersion == TagVersion.V2 && FieldID == "TrackCount")
				return mID3.ID3v23Tag.TrackCount;


			// The prefix test needs at least one character after FID_, so a bare FID_ drops to the
			// exception. Substring(4) then yields the frame ID, for example FID_TPE2 gives TPE2.
			if (TagVersion == TagVersion.V2 && FieldID.Length > 4 && FieldID.Substring(0, 4) == "FID_")
			{
				string FrameID = FieldID.Substring(4);

				// COMM is read through the v2.3 Comments property rather than a frame lookup, the
				// same way the setter writes it.
				if (FrameID == "COMM")
					return mID3.ID3v23Tag.Comments;

				if (FrameID == "TALB")
				{
					// Each text-frame branch follows one pattern: look up without creating, return
					// empty when absent, let ValidFrame throw for encrypted or compressed frames,
					// then cast to the frame class tied to that ID. A frame of any other class
					// makes the cast throw InvalidCastException.
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.AlbumTitle);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3AlbumFrame)f).Album;

				}

				if (FrameID == "TBPM")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.BeatsPerMinute);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3BeatsPerMinuteFrame)f).BeatsPerMinute;

				}

				if (FrameID == "TCOM")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Composers);
					if (!ValidFrame(f))
						return string.Empty;

					System.Collections.Specialized.StringCollection v = ((ID3ComposersFrame)f).Composers;




					// An empty composer list returns empty instead of failing on index 0.
					if (v.Count == 0)
						return string.Empty;

					//Support only first composer
					return v[0] ;

				}

				if (FrameID == "TCON")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Content);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3GenreFrame)f).Genre;

				}

				if (FrameID == "TCOP")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.CopyrightMessage);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3CopyrightMessageFrame)f).CopyrightMessage;

				}

				if (FrameID == "TDAT")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.RecordingDayMonth);
					if (!ValidFrame(f))
						return string.Empty;

					// Day and Month are joined with Day first. A frame with Day 05 and Month 12
					// reads as 0512, the same four-character form the setter splits apart.
					return ((ID3RecordingDayMonthFrame)f).Day + ((ID3RecordingDayMonthFrame)f).Month;

				}

				if (FrameID == "TENC")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.EncodedBy);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3EncodedByFrame)f).EncodedBy;

				}

				if (FrameID == "TEXT")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Lyricist);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3LyricistFrame)f).Lyricist;
				}


				if (FrameID == "TFLT")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.FileType);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3FileTypeFrame)f).FileType;
				}

				if (FrameID == "TIT1")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.ContentGroupDescription);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3ContentGroupDescriptionFrame)f).ContentGroupDescription;
				}

				if (FrameID == "TIT2")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Title);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3TitleFrame)f).Title;
				}

				if (FrameID == "TIT3")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Subtitle);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3SubtitleFrame)f).Subtitle;
				}

				if (FrameID == "TKEY")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.InitialKey);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3InitialKeyFrame)f).InitialKey;
				}

				if (FrameID == "TLAN")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Language);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3LanguagesFrame)f).Languages;
				}

				if (FrameID == "TMED")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OriginalMediaType);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3MediaTypeFrame)f).MediaType;
				}

				if (FrameID == "TOAL")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OriginalAlbum);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3OriginalAlbumFrame)f).OriginalAlbum;
				}

				if (FrameID == "TOFN")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OriginalFileName);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3OriginalFileNameFrame)f).OriginalFileName;
				}

				if (FrameID == "TOLY")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OriginalLyricist);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3OriginalLyricistFrame)f).OriginalLyricist;
				}

				if (FrameID == "TOPE")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OriginalArtist);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3OriginalArtistFrame)f).OriginalArtist;
				}

				if (FrameID == "TORY")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OriginalYear);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3OriginalYearFrame)f).OriginalYear;
				}

				if (FrameID == "TPE1")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Artist);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3ArtistFrame)f).Artist;
				}

				if (FrameID == "TPE2")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OtherPerformers);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3BandFrame)f).Band;
				}


				if (FrameID == "TPE3")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Director);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3ConductorFrame)f).Conductor;
				}

				if (FrameID == "TPE4")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Interpreter);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3InterpretedByFrame)f).InterpretedBy;
				}

				if (FrameID == "TPOS")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.PartOfSet);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3PartOfSetFrame)f).SetNum;
				}

				if (FrameID == "TPUB")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Publisher);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3PublisherFrame)f).Publisher;
				}

				if (FrameID == "TRCK")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.TrackNumber);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3TrackNumFrame)f).TrackNum;
				}

				if (FrameID == "TRDA")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.RecordingDates);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3RecordingDatesFrame)f).RecordingDates;
				}

				if (FrameID == "TRSN")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.INTERNETRADIOSTATIONNAME);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3InternetRadioStationNameFrame)f).InternetRadioStationName;
				}

				if (FrameID == "TRSO")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.INTERNETRADIOSTATIONOWNER);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3InternetRadioStationOwnerFrame)f).InternetRadioStationOwner;
				}

				if (FrameID == "TSIZ")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.SizeBytes);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3SizeBytesFrame)f).SizeBytes;
				}

				if (FrameID == "TSRC")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.INTERNATIONALSTANDARDRECORDINGCODE);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3InternationalStandardRecordingCodeFrame)f).InternationalStandardRecordingCode;
				}

				if (FrameID == "TSSE")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.EncodingSettings);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3EncoderSettingsFrame)f).EncoderSettings;
				}

				if (FrameID == "TYER")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Year);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3YearFrame)f).Year;
				}

				if (FrameID == "TXXX")
				{
					// Only the first user-defined text frame is read, whatever its description;
					// any further TXXX frames are ignored.
					ID3Frame f = GetFrame(MultipleInstanceFrameTypes.UserDefinedText);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3UserDefinedTextFrame)f).UserDefinedText;
				}


				if (FrameID == "UFID")
				{
					// UFID, like the other multiple-instance frames, reads only the first instance
					// through the index-0 lookup.
					ID3Frame f = GetFrame(MultipleInstanceFrameTypes.UniqueFileID);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3UniqueFileIDFrame)f).OwnerIdentifier;
				}

				if (FrameID == "USER")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.TermsOfUse);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3TermsOfUseFrame)f).TermsOfUse;
				}

				if (FrameID == "USLT")
				{
					ID3Frame f = GetFrame(MultipleInstanceFrameTypes.UnsynchedLyrics);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3UnsynchedLyricsFrame)f).UnsynchedLyrics;
				}

				if (FrameID == "WCOM")
				{
					// GetWebAddressFrameText returns the address, or empty when the frame is
					// absent. The overload is chosen by whether the frame type is a
					// single-instance or a multiple-instance enum.
					return GetWebAddressFrameText(MultipleInstanceFrameTypes.Commercial);
				}


				if (FrameID == "WCOP")
				{
					return GetWebAddressFrameText(SingleInstanceFrameTypes.CopyrightLegal);
					
				}



				if (FrameID == "WOAF")
				{
					return GetWebAddressFrameText(SingleInstanceFrameTypes.OfficialAudioFileWebpage);

				}

				if (FrameID == "WOAR")
				{
					// WOAR is resolved inline with its own frame class, but it uses the same
					// first-instance lookup and also passes through ValidFrame.
					ID3Frame f = GetFrame(MultipleInstanceFrameTypes.OFFICIALARTISTWEBAddress);
					if (!ValidFrame(f))
						return string.Empty;

					return ((ID3OfficialArtistWebAddressFrame)f).WebAddress;
				}

				if (FrameID == "WOAS")
				{
					return GetWebAddressFrameText(SingleInstanceFrameTypes.OfficialAudioSourceWebpage);


				}

				if (FrameID == "WORS")
				{
					return GetWebAddressFrameText(SingleInstanceFrameTypes.OfficialRadioStationWebpage);

				}

				if (FrameID == "WPAY")
				{
					return GetWebAddressFrameText(SingleInstanceFrameTypes.PaymentWebpage);
				}

				if (FrameID == "WPUB")
				{
					return GetWebAddressFrameText(SingleInstanceFrameTypes.PublishersOfficialWebpage);
				}

			}





			// Reached by any unmatched FieldID, by TrackCount or FID_ codes with V1 or Both, and
			// by FID_ codes not listed above. The message carries the rejected ID.
			throw new NotSupportedException("FieldID not valid: " + FieldID);


		}

		/// <summary>
		/// Returns false only for a missing frame. An encrypted or compressed frame throws instead,
		/// so a caller gets an exception rather than an empty string for a frame it cannot read as
		/// text.
		/// </summary>
		static bool ValidFrame(ID3Frame f)
		{
			if (f == null)
				return false;

			//Make sure that we dont get our frame packed...
			if (f.FrameFlags.Encrypted || f.FrameFlags.Compressed)
				throw new Exception("Frame is encrypted or compressed");


			//Anyway, all ready to go!
			return true;
		}

		/// <summary>
		/// Checks a new track number against the v2.3 TrackCount; its only caller is the v1 Track
		/// setter. The check is skipped when the number is null or empty or the count is empty.
		/// Example: track 12 with count 10 throws, and track 12 with count 12 passes.
		/// </summary>
		void VerifyTrackCount(string TrackNum)
		{
			if (TrackNum == null || TrackNum == string.Empty)
				return;

			string TrackCount = mID3.ID3v23Tag.TrackCount;
			if (TrackCount == string.Empty)
				return;

			//Check if track num is valid
			int Track = 0;
			int Count = 0;

			// Both values are parsed in one try, and the bare catch absorbs format, overflow and
			// null-argument failures. If either parse fails, the whole check is abandoned; for
			// example, track 3 with count "ten" simply returns.
			try
			{
				Track = Int32.Parse(TrackNum);
				Count = Int32.Parse(TrackCount);
			}
			catch
			{
				return;
			}
			if (Track > Count)
				throw new Exception(string.Format("Track number ('{0}') cannot be higher than track count ('{1}') when track count is not empty", Track, Count));


		}
		/// <summary>
		/// Mirrors the dispatch of GetFieldValue, but each matched branch returns after assigning.
		/// An unmatched FieldID, or one used with the wrong version, falls through and changes
		/// nothing without raising an error. All changes stay in memory until Write.
		/// </summary>
		public void SetFieldValue(TagVersion TagVersion, string FieldID, string Value)
		{

			if (FieldID == "Artist")
			{

				if (TagVersion == TagVersion.V1)
					mID3.ID3v1Tag.Artist = Value;

				else if (TagVersion == TagVersion.V2)
					mID3.ID3v23Tag.Artist = Value;


				//Both V1 and V2: Artist only from v2 (default)
				else mID3.Artist = Value;

				return;
			}



			if (FieldID == "Title")
			{

				if (TagVersion == TagVersion.V1)
					mID3.ID3v1Tag.Title = Value;

				else if (TagVersion == TagVersion.V2)
					mID3.ID3v23Tag.Title = Value;

				//Both V1 and V2: Title only from v2 (default)
				else mID3.Title = Value;

				return;
			}

			if (FieldID == "Album")
			{
				if (TagVersion == TagVersion.V1)
					mID3.ID3v1Tag.Album = Value;

				else if (TagVersion == TagVersion.V2)
					mID3.ID3v23Tag.Album = Value;


				//Both V1 and V2: Album only from v2 (default)
				else mID3.Album = Value;
				return;
			}

			if (FieldID == "Comment")
			{
				if (TagVersion == TagVersion.V1)
					mID3.ID3v1Tag.Comments = Value;

				else if (TagVersion == TagVersion.V2)
					mID3.ID3v23Tag.Comments = Value;

				//Both V1 and V2: Comment only from v2 (default)
				else mID3.Comments = Value;

				return;
			}

			if (FieldID == "Year")
			{
				if (TagVersion == TagVersion.V1)
					mID3.ID3v1Tag.Year = Value;

				else if (TagVersion == TagVersion.V2)
					mID3.ID3v23Tag.Year = Value;


				//Both V1 and V2: Year only from v2 (default)
				else mID3.Year = Value;

				return;
			}

			if (FieldID == "Genre")
			{
				// The v1 genre text is handed to SetGenre rather than assigned; GenreName is what
				// GetFieldValue reads back.
				if (TagVersion == TagVersion.V1)
					mID3.ID3v1Tag.SetGenre(Value);

				else if (TagVersion == TagVersion.V2)
					mID3.ID3v23Tag.Genre = Value;


				//Both V1 and V2: Genre only from v2 (default)
				else mID3.Genre = Value;

				return;
			}


			if (FieldID == "Track")
			{

				// VerifyTrackCount runs before the comment trim. A rejected number therefore
				// throws before the v1 comment is altered or the track is assigned.
				if (TagVersion == TagVersion.V1)
				{
					//If track count is in use, verify track number if valid
					VerifyTrackCount(Value);

					//Strip all right spaces from comments end (or we won't be able to write our track!!)
					mID3.ID3v1Tag.Comments = mID3.ID3v1Tag.Comments.TrimEnd(' ');

					mID3.ID3v1Tag.TrackNum = Value;
				}

				else if (TagVersion == TagVersion.V2) mID3.ID3v23Tag.TrackNum = Value;

				else mID3.TrackNum = Value;



				return;

			}

			//track count is only in V2!
			if (TagVersion == TagVersion.V2 && FieldID == "TrackCount")
			{
				// TrackCount is stored without checking the current v1 track number; that check
				// happens only when the v1 track is set afterwards.
				mID3.ID3v23Tag.TrackCount = Value;

				return;
			}


			// Uses the same FID_ parsing as the getter. Frames without a v2.3 convenience property
			// are requested with Create true and used without a null check, so each branch depends
			// on that call returning a frame.
			if (TagVersion == TagVersion.V2 && FieldID.Length > 4 && FieldID.Substring(0, 4) == "FID_")
			{
				string FrameID = FieldID.Substring(4);

				if (FrameID == "COMM")
				{
					mID3.ID3v23Tag.Comments = Value;
					return;
				}

				// TALB, TCON, TIT2, TPE1, TRCK and TYER, like COMM, write through v2.3 convenience
				// properties instead of the frame lookup the getter uses.
				if (FrameID == "TALB")
				{
					mID3.ID3v23Tag.Album = Value;
					return;
				}

				if (FrameID == "TBPM")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.BeatsPerMinute,true);
					((ID3BeatsPerMinuteFrame)f).BeatsPerMinute = Value;
					return;
				}

				if (FrameID == "TCOM")
				{
					// Only the first composer is set. An empty list gets one entry; otherwise
					// index 0 is overwritten and any later composers stay as they were.
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Composers, true);
					System.Collections.Specialized.StringCollection v = ((ID3ComposersFrame)f).Composers;

					//Support only first composer
					if (v.Count == 0)
						v.Add(Value);
					else
						v[0] = Value;
					return;
				}

				if (FrameID == "TCON")
				{
					mID3.ID3v23Tag.Genre = Value;
					return;
				}

				if (FrameID == "TCOP")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.CopyrightMessage, true);
					((ID3CopyrightMessageFrame)f).CopyrightMessage = Value;
					return;
				}

				if (FrameID == "TDAT")
				{
					// Length is checked before the frame is fetched, so a bad value throws without
					// creating a frame; the characters are not checked for digits. Example: 0512
					// sets Day 05 and Month 12, while 512 or null throws.
					if (Value == null || Value.Length != 4)
						throw new Exception("Value must be 4 digits long");

					ID3Frame f = GetFrame(SingleInstanceFrameTypes.RecordingDayMonth, true);
					((ID3RecordingDayMonthFrame)f).Day = Value.Substring(0, 2);
					((ID3RecordingDayMonthFrame)f).Month = Value.Substring(2, 2);
					return;
				}

				if (FrameID == "TENC")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.EncodedBy, true);
					((ID3EncodedByFrame)f).EncodedBy = Value;
					return;
				}

				if (FrameID == "TEXT")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Lyricist, true);
					((ID3LyricistFrame)f).Lyricist = Value;
					return;
				}


				if (FrameID == "TFLT")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.FileType, true);
					((ID3FileTypeFrame)f).FileType = Value;
					return;
				}

				if (FrameID == "TIT1")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.ContentGroupDescription, true);
					((ID3ContentGroupDescriptionFrame)f).ContentGroupDescription = Value;
					return;
				}

				if (FrameID == "TIT2")
				{
					mID3.ID3v23Tag.Title = Value;
					return;
				}

				if (FrameID == "TIT3")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Subtitle, true);
					((ID3SubtitleFrame)f).Subtitle = Value;
					return;
				}

				if (FrameID == "TKEY")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.InitialKey, true);
					((ID3InitialKeyFrame)f).InitialKey = Value;
					return;
				}

				if (FrameID == "TLAN")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Language, true);
					((ID3LanguagesFrame)f).Languages = Value;
					return;
				}

				if (FrameID == "TMED")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OriginalMediaType, true);
					((ID3MediaTypeFrame)f).MediaType = Value;
					return;
				}

				if (FrameID == "TOAL")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OriginalAlbum, true);
					((ID3OriginalAlbumFrame)f).OriginalAlbum = Value;
					return;
				}

				if (FrameID == "TOFN")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OriginalFileName, true);
					((ID3OriginalFileNameFrame)f).OriginalFileName = Value;
					return;
				}

				if (FrameID == "TOLY")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OriginalLyricist, true);
					((ID3OriginalLyricistFrame)f).OriginalLyricist = Value;
					return;
				}

				if (FrameID == "TOPE")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OriginalArtist, true);
					((ID3OriginalArtistFrame)f).OriginalArtist = Value;
					return;
				}

				if (FrameID == "TORY")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OriginalYear, true);
					((ID3OriginalYearFrame)f).OriginalYear = Value;
					return;
				}

				if (FrameID == "TPE1")
				{
					mID3.ID3v23Tag.Artist = Value;
					return;
				}

				if (FrameID == "TPE2")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.OtherPerformers, true);
					((ID3BandFrame)f).Band = Value;
					return;
				}


				if (FrameID == "TPE3")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Director, true);
					((ID3ConductorFrame)f).Conductor = Value;
					return;
				}

				if (FrameID == "TPE4")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Interpreter, true);
					((ID3InterpretedByFrame)f).InterpretedBy = Value;
					return;
				}

				if (FrameID == "TPOS")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.PartOfSet, true);
					((ID3PartOfSetFrame)f).SetNum = Value;
					return;
				}

				if (FrameID == "TPUB")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.Publisher, true);
					((ID3PublisherFrame)f).Publisher = Value;
					return;
				}

				if (FrameID == "TRCK")
				{
					mID3.ID3v23Tag.TrackNum = Value;
					return;
				}

				if (FrameID == "TRDA")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.RecordingDates, true);
					((ID3RecordingDatesFrame)f).RecordingDates = Value;
					return;
				}

				if (FrameID == "TRSN")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.INTERNETRADIOSTATIONNAME, true);
					((ID3InternetRadioStationNameFrame)f).InternetRadioStationName = Value;
					return;
				}

				if (FrameID == "TRSO")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.INTERNETRADIOSTATIONOWNER, true);
					((ID3InternetRadioStationOwnerFrame)f).InternetRadioStationOwner = Value;
					return;
				}

				if (FrameID == "TSIZ")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.SizeBytes, true);
					((ID3SizeBytesFrame)f).SizeBytes = Value;
					return;
				}

				if (FrameID == "TSRC")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.INTERNATIONALSTANDARDRECORDINGCODE, true);
					((ID3InternationalStandardRecordingCodeFrame)f).InternationalStandardRecordingCode = Value;
					return;
				}

				if (FrameID == "TSSE")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.EncodingSettings, true);
					((ID3EncoderSettingsFrame)f).EncoderSettings = Value;
					return;
				}

				if (FrameID == "TYER")
				{
					mID3.ID3v23Tag.Year = Value;
					return;
				}

				if (FrameID == "TXXX")
				{
					// The cast is immediate, so a frame of another class throws here. A frame
					// whose IsSet is false gets the description MFR before its text is assigned; a
					// set frame keeps its own description.
					ID3UserDefinedTextFrame f = (ID3UserDefinedTextFrame)GetFrame(MultipleInstanceFrameTypes.UserDefinedText, true);
					if (!f.IsSet) f.Description = "MFR";
					f.UserDefinedText = Value;
					return;
				}


				if (FrameID == "UFID")
				{
					ID3Frame f = GetFrame(MultipleInstanceFrameTypes.UniqueFileID, true);
					((ID3UniqueFileIDFrame)f).OwnerIdentifier = Value;
					return;
				}

				if (FrameID == "USER")
				{
					ID3Frame f = GetFrame(SingleInstanceFrameTypes.TermsOfUse, true);
					((ID3TermsOfUseFrame)f).TermsOfUse = Value;
					return;
				}

				if (FrameID == "USLT")
				{
					ID3Frame f = GetFrame(MultipleInstanceFrameTypes.UnsynchedLyrics, true);
					((ID3UnsynchedLyricsFrame)f).UnsynchedLyrics = Value;
					return;
				}

				if (FrameID == "WCOM")
				{
					// The multiple-instance overload builds and appends a frame when none exists.
					// The single-instance overloads rely on the library's create flag.
					SetWebAddressFrameText(MultipleInstanceFrameTypes.Commercial, Value);
					return;
				}


				if (FrameID == "WCOP")
				{
					SetWebAddressFrameText(SingleInstanceFrameTypes.CopyrightLegal, Value);
					return;
				}



				if (FrameID == "WOAF")
				{

					SetWebAddressFrameText(SingleInstanceFrameTypes.OfficialAudioFileWebpage, Value);
					return;

				}

				if (FrameID == "WOAR")
				{
					ID3Frame f = GetFrame(MultipleInstanceFrameTypes.OFFICIALARTISTWEBAddress, true);
					((ID3OfficialArtistWebAddressFrame)f).WebAddress = Value;
					return;
				}

				if (FrameID == "WOAS")
				{
					SetWebAddressFrameText(SingleInstanceFrameTypes.OfficialAudioSourceWebpage, Value);
					return;
				}

				if (FrameID == "WORS")
				{
					SetWebAddressFrameText(SingleInstanceFrameTypes.OfficialRadioStationWebpage, Value);
					return;
				}

				if (FrameID == "WPAY")
				{
					SetWebAddressFrameText(SingleInstanceFrameTypes.PaymentWebpage, Value);
					return;
				}

				if (FrameID == "WPUB")
				{
					SetWebAddressFrameText(SingleInstanceFrameTypes.PublishersOfficialWebpage, Value);
					return;
				}


			}


		}

		/// <summary>
		/// A pass-through to the v2.3 frame collection. Callers of the non-creating form treat a
		/// null result as an absent frame.
		/// </summary>
		ID3Frame GetFrame(SingleInstanceFrameTypes type,bool Create)
		{
			return mID3.ID3v23Tag.Frames.GetFrame(type, Create);
		}

		ID3Frame GetFrame(SingleInstanceFrameTypes type)
		{
			return mID3.ID3v23Tag.Frames.GetFrame(type,Create:false);
		}

		/// <summary>
		/// Returns the first of possibly several frames of a multiple-instance type, or null when
		/// there are none. Reads of TXXX, UFID, USLT, WOAR and WCOM therefore always target index
		/// 0.
		/// </summary>
		ID3Frame GetFrame(MultipleInstanceFrameTypes type)
		{


			ID3FrameCollection fc = mID3.ID3v23Tag.Frames.GetFrames(type);
			if (fc.Count == 0)
				return null;

			return fc[0];
		}

		/// <summary>
		/// With Create false it defers to the lookup above. Otherwise it reuses the first existing
		/// frame, or builds one through ID3v23Tag.GetNewFrame with Unicode text encoding and
		/// appends it, so IsTagExist(V2) sees it at once.
		/// </summary>
		ID3Frame GetFrame(MultipleInstanceFrameTypes type, bool Create)
		{
			if (!Create)
				return GetFrame(type);

			ID3FrameCollection fc = mID3.ID3v23Tag.Frames.GetFrames(type);
			if (fc.Count == 0)
			{
				//Create a new frame
				//Note that Unicode encoding and no compression is being used
				ID3Frame newFrame = ID3v23Tag.GetNewFrame(type, TextEncodingTypes.Unicode);
				mID3.ID3v23Tag.Frames.Add(newFrame);
				return newFrame;
			}

			return fc[0];
		}

		/// <summary>
		/// The library's lookup result is cast directly, so a frame of another class throws; null
		/// means no such frame and becomes an empty string.
		/// </summary>
		string GetWebAddressFrameText(SingleInstanceFrameTypes type)
		{
			ID3WebAddressFrame w = ((ID3WebAddressFrame)this.mID3.ID3v23Tag.Frames.GetFrame(type));

			if (w == null)
				return string.Empty;

			return w.WebAddress;
		}

		/// <summary>
		/// Asks the library to create the frame when missing and assigns the address without a null
		/// check.
		/// </summary>
		void SetWebAddressFrameText(SingleInstanceFrameTypes type,string Value)
		{
			ID3WebAddressFrame w = ((ID3WebAddressFrame)this.mID3.ID3v23Tag.Frames.GetFrame(type,true));
			w.WebAddress = Value;
		}

		/// <summary>
		/// Same contract as the single-instance reader, but it goes through the index-0 lookup, so
		/// only the first frame of the type is read.
		/// </summary>
		string GetWebAddressFrameText(MultipleInstanceFrameTypes type)
		{
			ID3WebAddressFrame w = ((ID3WebAddressFrame)GetFrame(type));

			if (w == null)
				return string.Empty;

			return w.WebAddress;
		}

		/// <summary>
		/// Creates and appends a frame when none exists, otherwise overwrites the address of the
		/// first one.
		/// </summary>
		void SetWebAddressFrameText(MultipleInstanceFrameTypes type, string Value)
		{
			ID3WebAddressFrame w = ((ID3WebAddressFrame)GetFrame(type, true));
			w.WebAddress = Value;


		}

		public void Write()
		{
            // Both tags are committed in this one call, whereas DeleteTag(V1) writes the v1 tag on
            // its own. An exception from the re-read below surfaces after the file has already
            // been written.
            mID3.Write();

			//This will cause our tags to be read again, so that they reflect what we have just written
			mID3.Read(mID3.FileName);
		}

		/// <summary>
		/// V1 is cleared and written to the file at once, while V2 is only cleared in memory and
		/// needs Write to persist. Both runs V1 then V2, so the v1 removal is on disk even if Write
		/// is never called.
		/// </summary>
		public void DeleteTag(TagVersion TagVersion)
		{
			if (TagVersion == TagVersion.V1)
			{
				mID3.ID3v1Tag.ClearProperties();
				//Otherwise we get exception...Returning false. We cant call write when v1 and v2 written to same file!!
				mID3.ID3v1Tag.Write();
				return;
			}

			if (TagVersion == TagVersion.V2)
			{
				mID3.ID3v23Tag.ClearProperties();
				return;
			}

			DeleteTag(TagVersion.V1);
			DeleteTag(TagVersion.V2);


		}

		/// <summary>
		/// Only sets WriteFlag on the chosen tag and touches no file; Both sets it on v1 and then
		/// on v2.
		/// </summary>
		public void CreateTag(TagVersion TagVersion)
		{
			if (TagVersion == TagVersion.V1)
			{
				mID3.ID3v1Tag.WriteFlag = true;
				return;
			}

			if (TagVersion == TagVersion.V2)
			{
				mID3.ID3v23Tag.WriteFlag = true;
				return;
			}

			CreateTag(TagVersion.V1);
			CreateTag(TagVersion.V2);


		}

		/// <summary>
		/// Returns the library's first-frame info unchanged. Its Exception property may be set, and
		/// Read rethrows it only for files with no tag.
		/// </summary>
		public MPEGFrameInfo FirstMPEGFrameInfo 
		{
			get
			{
				return this.mID3.FirstMPEGFrameInfo;
			}
		}

		/// <summary>
		/// Each call asks the library again. GetBitRate and GetDuration call this only on their VBR
		/// paths.
		/// </summary>
		public MPEGTrackInfo GetMPEGTrackInfo()
		{
			return mID3.GetMPEGTrackInfo();
		}

		/// <summary>
		/// Taken from the first MPEG frame, so VBR detection rests on that frame alone.
		/// </summary>
		public VBRInfo VBRInfo
		{
			get
			{
				return FirstMPEGFrameInfo.VBRInfo;
			}
		}

		/// <summary>
		/// A VBR file reports the average bit rate from track info with a VBR suffix, for example
		/// 192 VBR. A constant-rate file reports the first frame's Bitrate as a bare number, for
		/// example 128, so callers parsing the string must allow for the suffix.
		/// </summary>
		public string GetBitRate()
		{
			VBRInfo vbr = VBRInfo;
			if (vbr.FoundFlag)
			{
				//MP3 is using Variable bit rate for encoding
				MPEGTrackInfo trackinfo = GetMPEGTrackInfo();

				return trackinfo.AverageBitRate.ToString() + " VBR";
			}

			//Constant bit rate
			return FirstMPEGFrameInfo.Bitrate.ToString();
			
		}

		/// <summary>
		/// Chooses the cheapest source: the duration in the VBR header when present, else the track
		/// info for VBR, and the UltraID3 Duration for constant bit rate. Each is returned through
		/// ToString, so the text format follows the underlying value type.
		/// </summary>
		public string GetDuration()
		{
			VBRInfo vbr = VBRInfo;
			if (vbr.FoundFlag)
			{
				//MP3 is using Variable bit rate for encoding

				//Check if duration is exists in VBR information in MP3
				if (vbr.DurationExists)
				{
					return vbr.Duration.ToString();
				}
				//It isn't! We have to iterate through the entire list of frames in this mp3
				MPEGTrackInfo trackinfo = GetMPEGTrackInfo();


				return trackinfo.Duration.ToString();
			}

			//Constant bit rate
			return mID3.Duration.ToString();


		}
	}




    /// <summary>
    /// Each method handles Both in its own way. The getters and setters use combined UltraID3
    /// properties, IsTagExist uses either-or, and DeleteTag and CreateTag apply V1 then V2.
    /// TrackCount and FID_ fields accept only V2.
    /// </summary>
    public enum TagVersion { V1, V2, Both };




}
