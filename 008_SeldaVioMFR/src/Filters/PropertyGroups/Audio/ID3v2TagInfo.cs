/*
 * Wraps a file's ID3v2 tag and records which v2 sub-version was found. Named fields are served
 * through the base class, and any other key is used as a raw frame identifier. Track number and
 * track count share the single TRCK frame in "number/total" form, so each setter rebuilds that
 * text around the other half. Text, UFID and composite frames can be written, and counter and URL
 * frames can also be read. The tag is written as version 2.3 unless the file already had 2.4 or a
 * frame from the 2.4 list is present.
 */
using System;
using ID3Sharp;
using ID3Sharp.Frames;
using ID3Sharp.Exceptions;
using System.Linq;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
  public class ID3v2TagInfo : ID3TagInfo
  {
    ID3Versions mV2SubVersion;

    /// <summary>
    /// Frame types whose presence makes ApplyChanges write the tag as version 2.4 instead of 2.3.
    /// </summary>
    FrameType[] m_frames24 = new FrameType[]
    {
      FrameType.TitleSortOrder, FrameType.AlbumSortOrder, FrameType.SetSubtitle, FrameType.Mood, 
      FrameType.OriginalFilename, FrameType.OriginalLyricist, FrameType.OriginalArtist, FrameType.OriginalReleaseYear, FrameType.RecordingTime, 
      
      FrameType.Language, FrameType.ISRC, FrameType.InitialKey, FrameType.Length, FrameType.SetPart, FrameType.AudioFileURL, 
      FrameType.AudioSourceURL, FrameType.OfficialArtistUrl,
    };

    public ID3v2TagInfo()
      : base()
    {
    }

    public ID3v2TagInfo(string pFilePath)
      : base(pFilePath)
    {
    }

    public override string GetFieldValue(string pFieldID)
    {
      if(pFieldID == "V2SubVersion")
        return getID3v2TagSubVersion();

      if (pFieldID == "TrackCount")
      {
        // The total comes from the second half of the TRCK frame; a missing frame counts as 0
        // before it is turned into text.
        ID3v2Frame frame = (mTag as ID3v2Tag)[FrameType.Track];
        
        int total = frame == null ? 0 : (frame as TRCKFrame).TotalTracks;

        return trackNumberToText(total);
      }
      // Base fields are served first; a null result means the key is not one of them, and it is
      // looked up as a frame ID such as "TPE1".
      string ret = base.GetFieldValue(pFieldID);
      if (ret != null)
        return ret;

      return getV2FrameText(pFieldID);
    }

    public override bool SetFieldValue(string pFieldID, string pValue)
    {
      // Setting any field creates the tag first, as the base class does.
      TagExist = true;
      if (pFieldID == "TrackCount")
      {
        pFieldID = "TRCK";
        int num = textToTrackNumber(pValue);
        // Keeps the current track number and replaces the total; for example, track 3 with a count
        // of "12" becomes "3/12".
        pValue = Tag.TrackNumber + "/" + num;
      }
      if (pFieldID == "Track")
      {
        pFieldID = "TRCK";
        ID3v2Frame frame = (mTag as ID3v2Tag)[FrameType.Track];
        string text = String.Empty;
        // Appends the existing total, so setting track "5" on a "3/12" frame gives "5/12"; without
        // a TRCK frame the bare number is stored.
        if (frame != null)
          text = "/" + (frame as TRCKFrame).TotalTracks;
        
        pValue += text;
      }
      else if(base.SetFieldValue(pFieldID, pValue))
      {
        return true;
      }

      // Reached for Track, for the rewritten TrackCount key when the base declines it, and for any
      // other key the base does not handle, which is then treated as a frame ID.
      setV2FrameText(pFieldID, pValue);
      return true;
    }

    public override void ApplyChanges(string pFileName)
    {
      if (!mChanged)
        return;

      if (this.TagExist)
      {
        // decide whether to write 2.3 or 2.4 based on whether encountered any '2.4' data

       ID3v2Tag my2Tag = ((ID3v2Tag)mTag);

       ID3Versions version = ID3Versions.v2_3;
       if(mV2SubVersion.HasFlag(ID3Versions.v2_4))
        version = ID3Versions.v2_4;

       // For example, a tag read from a 2.3 file that now holds a Mood frame is written as 2.4.
       if(m_frames24.Any(my2Tag.HasFrameType))
         version = ID3Versions.v2_4;

       mTag.WriteTag(pFileName, version);
       mOriginalExist = true;
      }
      else
      {
        if (mOriginalExist) // Only remove the tag if it already existed
          ID3v2Tag.RemoveTag(pFileName);
      }
      mChanged = false;
    }

    public override object Clone()
    {
      ID3v2TagInfo info = new ID3v2TagInfo();
      copyTo(info);
      return info;
    }

    protected override void initTag(string pFileName)
    {
      // LookForTag returns the sub-version flags found in the file; None means the file has no v2
      // tag.
      mV2SubVersion = ID3v2Tag.LookForTag(pFileName);
      if (mV2SubVersion != ID3Versions.None)
      {
        mTag = ID3v2Tag.ReadTag(pFileName);
        mOriginalExist = true;
      }
      else
      {
        mTag = null;
        mOriginalExist = false;
      }
    }

    protected override void createTag()
    {
      mTag = new ID3v2Tag();
      mChanged = true;
    }

    protected override void copyTo(ID3TagInfo pTarget)
    {
      if (!(pTarget is ID3v2TagInfo))
        throw new ArgumentException();
      base.copyTo(pTarget);
      ((ID3v2TagInfo)pTarget).mV2SubVersion = mV2SubVersion;
      // The clone receives a new ID3v2Tag built from this tag, not the same instance.
      if (mTag != null)
        ((ID3v2TagInfo)pTarget).mTag = new ID3v2Tag(mTag);
    }

    private string getV2FrameText(string pFrameID)
    {
      FrameType id = getFrameType(pFrameID); 
      ID3v2Frame frame = (mTag as ID3v2Tag)[id];
      // A key with no frame in the tag reads as an empty string, not as an error.
      if (frame == null)
        return string.Empty;

      verifyFrameType(frame, true);
      // Composite frames hold several subframes; only the first one is read or written.
      if (frame is ID3Sharp.Frames.FrameComposite)
        frame = ((ID3Sharp.Frames.FrameComposite)frame)[0];
      if (frame is TextInformationFrame)
        return ((TextInformationFrame)frame).Text;
      if (frame is UFIDFrame)
        return ((UFIDFrame)frame).OwnerIdentifier;
      if (frame is PCNTFrame)
        return ((PCNTFrame)frame).Counter.ToString();
      if (frame is URLLinkFrame)
        return ((URLLinkFrame)frame).Url;
      throw new NotSupportedException("Frame Type not supported");
    }

    private void setV2FrameText(string pFrameID, string pValue)
    {
      FrameType id = getFrameType(pFrameID);
      mChanged = true;
      // An empty or null value never adds a missing frame, but on an existing frame it is written
      // as empty text and the frame stays. mChanged is set first, so even a skipped add marks the
      // tag as changed.
      bool willRemove = String.IsNullOrEmpty(pValue);

      ID3v2Frame frame;
      ID3v2Tag tag = mTag as ID3v2Tag;
      if (!tag.HasFrameType(id))
      {
        if (willRemove) return;
        frame = ID3v2Frame.GetNewFrame(id);
        // A new frame is checked before it is added, so an unsupported type throws without leaving
        // an empty frame in the tag.
        verifyFrameType(frame, false);
        tag.AddFrame(frame);
      }
      else
      {
        frame = tag[id];
        verifyFrameType(frame, false);
      }

      if (frame is ID3Sharp.Frames.FrameComposite)
        frame = ((ID3Sharp.Frames.FrameComposite)frame)[0];
      if (frame is TextInformationFrame)
      {
        ((TextInformationFrame)frame).Text = pValue;
        return;
      }
      if (frame is UFIDFrame)
      {
        ((UFIDFrame)frame).OwnerIdentifier = pValue;
        return;
      }
      if (frame is URLLinkFrame)
      {
        ((URLLinkFrame)frame).Url = pValue;
        return;
      }
      throw new NotSupportedException("Frame Type not supported");
    }


    private string getID3v2TagSubVersion()
    {
      // With no tag the result is empty; otherwise the highest flag set wins, and "2.?" means none
      // of the known flags is present.
      if (!TagExist)
        return string.Empty;
      if(mV2SubVersion.HasFlag(ID3Versions.v2_4))
        return "2.4";
      if(mV2SubVersion.HasFlag(ID3Versions.v2_3))
        return "2.3";
      if(mV2SubVersion.HasFlag(ID3Versions.v2_2))
        return "2.2";
      if(mV2SubVersion.HasFlag(ID3Versions.v2_0))
        return "2.0";
      return "2.?";
    }

    private static FrameType getFrameType(string pFrameID)
    {
      FrameType id;
      // The ID is tried as a 2.4, then 2.3, then 2.2 identifier, so three-letter 2.2 IDs still
      // resolve; an ID unknown to all three throws.
      id = ID3v2Frame.GetFrameType(pFrameID, ID3Versions.v2_4);
      if (id != FrameType.Unknown)
        return id;
      id = ID3v2Frame.GetFrameType(pFrameID, ID3Versions.v2_3);
      if (id != FrameType.Unknown)
        return id;
      id = ID3v2Frame.GetFrameType(pFrameID, ID3Versions.v2_2);
      if (id != FrameType.Unknown)
        return id;
      throw new NotSupportedException("Unrecognized FrameID: " + pFrameID);
    }

    private static void verifyFrameType(ID3v2Frame pFrame, bool pRead)
    {

      // pRead widens the accepted set: reads also allow play-counter and URL frames, whose values
      // come back as text.
      if (pFrame is TextInformationFrame || pFrame is UFIDFrame ||
        pFrame is ID3Sharp.Frames.FrameComposite || 
        (pFrame is PCNTFrame && pRead) || 
        (pFrame is URLLinkFrame && pRead))
        return; // No exceptions
      throw new NotSupportedException("FrameType " + pFrame.Type.ToString() + " is not textual.");
    }
  }
}
