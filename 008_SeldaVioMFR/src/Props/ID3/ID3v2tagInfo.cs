/*
 * Handles ID3v2 tags by extending the base key lookup with v2-only keys ("V2SubVersion",
 * "TrackCount") and with raw frame IDs such as "TIT2". Reading and writing try, in order, the
 * special keys, then the base class's common fields, then a frame found by frame ID. Track number
 * and total share one TRCK frame, so writing either key rebuilds the frame text "number/total"
 * from the other part. initTag records which v2 version the file holds, but ApplyChanges always
 * writes version 2.4.
 */
using System;

using ID3Sharp;
using ID3Sharp.Frames;

namespace SeldaVio.MFR.Props.ID3
{
    public class ID3v2TagInfo : ID3TagInfo
    {
        /// <summary>
        /// Written only by initTag from the file's tag lookup; getID3v2TagSubVersion turns it into
        /// text.
        /// </summary>
        private ID3Versions mV2SubVersion;

        #region Constructors

        public ID3v2TagInfo()
            : base()
        {
        }

        public ID3v2TagInfo(string pFilePath)
            : base(pFilePath)
        {
        }
        #endregion // Constructors

        #region TagInfo Overrides

        public override string GetFieldValue(string pFieldID)
        {
            // see if it's a v2 specific field
            if (pFieldID == "V2SubVersion")
                return getID3v2TagSubVersion();

            if (pFieldID == "TrackCount")
            {
                // Without an ID3v2 tag there is no track number frame, so the count reads as zero.
                ID3Sharp.ID3v2Frame frame = mTag == null ? null : (mTag as ID3Sharp.ID3v2Tag)[FrameType.TrackNumber];
                int trackCount;
                if (frame == null)
                {
                    trackCount = 0;
                }
                else
                {
                    TRCKFrame trackFrame = frame as TRCKFrame;
                    trackCount = trackFrame.TotalTracks;
                }
                // trackNumberToText turns a total of 0 into an empty string, so a missing frame
                // and a frame without a total both read as empty.
                return trackNumberToText(trackCount);
            }

            // detect base class fields
            {
                // see if base class can get it
                string baseFieldValue = base.GetFieldValue(pFieldID);
                // The base returns null only for keys it does not know and throws when there is no
                // tag, so reaching the frame lookup below means a tag exists.
                if (baseFieldValue != null)
                    return baseFieldValue;
            }

            return getV2FrameText(pFieldID);
        }

        public override bool SetFieldValue(string pFieldID, string pValue)
        {
            // The total is stored as "number/total" in the TRCK frame, taking the number from the
            // tag: with track number 3 and value "12" the text becomes "3/12". A value that
            // textToTrackNumber rejects gives a total of 0.
            if (pFieldID == "TrackCount")
            {
                pFieldID = "TRCK";
                int totalTracks = textToTrackNumber(pValue);
                pValue = Tag.TrackNumber + "/" + totalTracks;
            }
            // After the TrackCount rewrite pFieldID is "TRCK", so that case takes the else branch,
            // where the base does not recognize "TRCK" and control falls through to
            // setV2FrameText.
            if (pFieldID == "Track")
            {
                pFieldID = "TRCK";

                ID3v2Frame trckFrame = (mTag as ID3v2Tag)[FrameType.TrackNumber];
                string trackCount = string.Empty;
                // The existing total is kept: with a frame total of 12, setting Track to "5"
                // writes "5/12"; without a TRCK frame the value is written alone.
                if (trckFrame != null)
                    trackCount = "/" + (trckFrame as TRCKFrame).TotalTracks;
                
                pValue = pValue + trackCount;
            }
            else
            {
                // see if base class can get it
                bool setSucessful = base.SetFieldValue(pFieldID, pValue);
                // Common fields stop here; any other key is treated as a frame ID by
                // setV2FrameText, which throws NotSupportedException for IDs it cannot resolve.
                if (setSucessful)
                    return true;
            }

            // try setting this as a string type frame
            setV2FrameText(pFieldID, pValue);
            return true;
        }

        /// <summary>
        /// Does nothing until a change is pending. A present tag is written as version 2.4 whatever
        /// version was read, and an absent one is removed only if the file had one.
        /// </summary>
        public override void ApplyChanges(string pFileName)
        {
            if (!mChanged)
                return;

            if (TagExist)
            {
                mTag.WriteTag(pFileName, ID3Versions.V2_4);
                mOriginalExist = true;
            }
            else
            {
                // Remove the tag if it exists
                if (mOriginalExist)
                    ID3Sharp.ID3v2Tag.RemoveTag(pFileName);
            }
            mChanged = false;
        }

        /// <summary>
        /// Implement the cloning overidable methods
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            ID3v2TagInfo newVersion = new ID3v2TagInfo();
            copyTo(newVersion);
            return newVersion;
        }

        protected override void copyTo(ID3TagInfo pTarget)
        {
            if (!(pTarget is ID3v2TagInfo))
                throw new ArgumentException();

            base.copyTo(pTarget); // let the base class method do it's thing

            if (mTag != null)
            {
                ID3v2TagInfo tag = (ID3v2TagInfo)pTarget;
                tag.mTag = new ID3v2Tag((ID3v2Tag)mTag);
            }
        }

        #endregion // TagInfo Overrides

        #region Private Methods

        protected override void initTag(string pFileName)
        {
            // LookForTag reports the v2 version found, or None when the file has no v2 tag.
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

        /// <summary>
        /// A missing frame reads as an empty string; a composite frame is read through its first
        /// child, and each supported frame kind supplies its own text: text, owner identifier, play
        /// counter or URL.
        /// </summary>
        private string getV2FrameText(string pFrameID)
        {
            ID3Sharp.Frames.FrameType fieldType = getFrameType(pFrameID);
            ID3Sharp.ID3v2Frame fieldFrame = (mTag as ID3Sharp.ID3v2Tag)[fieldType];
            if (fieldFrame == null)
                return string.Empty;

            // Check that it is a string frame here first...
            verifyFrameType(fieldFrame, true);

            if (fieldFrame is ID3Sharp.Frames.FrameComposite)
                fieldFrame = ((ID3Sharp.Frames.FrameComposite)fieldFrame)[0];

            if (fieldFrame is ID3Sharp.Frames.TextInformationFrame)
                return ((ID3Sharp.Frames.TextInformationFrame)fieldFrame).Text;
            if (fieldFrame is ID3Sharp.Frames.UFIDFrame)
                return ((ID3Sharp.Frames.UFIDFrame)fieldFrame).OwnerIdentifier;
            if (fieldFrame is ID3Sharp.Frames.PCNTFrame)
                return ((ID3Sharp.Frames.PCNTFrame)fieldFrame).Counter.ToString();
            if (fieldFrame is ID3Sharp.Frames.URLLinkFrame)
                return ((ID3Sharp.Frames.URLLinkFrame)fieldFrame).Url;
            else
                throw new NotSupportedException("Frame Type not supported");
        }

        private void setV2FrameText(string pFrameID, string pValue)
        {
            ID3Sharp.Frames.FrameType fieldType = getFrameType(pFrameID);

            // The change flag is set before any check, so even a call that returns without
            // touching a frame marks the tag changed.
            mChanged = true;

            // An empty value only prevents a new frame from being created; an existing frame stays
            // in the tag and gets the empty value written into it.
            bool deleteFrame = (pValue == null || pValue == string.Empty);

            ID3Sharp.ID3v2Frame fieldFrame;
            ID3Sharp.ID3v2Tag tag = mTag as ID3Sharp.ID3v2Tag;
            // try to get an existing frame first
            bool frameExists = tag.HasFrameType(fieldType);
            if (frameExists == false)
            {
                if (deleteFrame)
                    return;
                // create a new frame here
                fieldFrame = ID3Sharp.ID3v2Frame.GetNewFrame(fieldType);
                // pRead false permits only text, unique file identifier and composite frames, so
                // play counter and URL frames are rejected for writing.
                verifyFrameType(fieldFrame, false);
                tag.AddFrame(fieldFrame);
            }
            else
            {
                fieldFrame = tag[fieldType];
                verifyFrameType(fieldFrame, false);
            }

            if (fieldFrame is ID3Sharp.Frames.FrameComposite)
                fieldFrame = ((ID3Sharp.Frames.FrameComposite)fieldFrame)[0];

            if (fieldFrame is ID3Sharp.Frames.TextInformationFrame)
                ((ID3Sharp.Frames.TextInformationFrame)fieldFrame).Text = pValue;
            else if (fieldFrame is ID3Sharp.Frames.UFIDFrame)
                ((ID3Sharp.Frames.UFIDFrame)fieldFrame).OwnerIdentifier = pValue;
            else if (fieldFrame is ID3Sharp.Frames.URLLinkFrame)
                ((ID3Sharp.Frames.URLLinkFrame)fieldFrame).Url = pValue;
            else
                throw new NotSupportedException("Frame Type not supported");
        }

        private string getID3v2TagSubVersion()
        {
            if (!TagExist)
                return string.Empty;
            // Any version other than the four listed reads as "2.?".
            if (mV2SubVersion == ID3Versions.V2_4)
                return "2.4";
            else if (mV2SubVersion == ID3Versions.V2_3)
                return "2.3";
            else if (mV2SubVersion == ID3Versions.V2_2)
                return "2.2";
            else if (mV2SubVersion == ID3Versions.V2)
                return "2.0";
            else
                return "2.?";
        }

        private static ID3Sharp.Frames.FrameType getFrameType(string pFrameID)
        {
            // Looks the ID up as a 2.4 ID, then 2.3, then 2.2, so four-letter IDs such as "TIT2"
            // and three-letter 2.2 IDs such as "TT2" both resolve; anything else throws.
            ID3Sharp.Frames.FrameType ft = ID3Sharp.ID3v2Frame.GetFrameType(pFrameID, ID3Versions.V2_4);
            if (ft != ID3Sharp.Frames.FrameType.Unknown)
                return ft;

            ft = ID3Sharp.ID3v2Frame.GetFrameType(pFrameID, ID3Versions.V2_3);
            if (ft != ID3Sharp.Frames.FrameType.Unknown)
                return ft;

            ft = ID3Sharp.ID3v2Frame.GetFrameType(pFrameID, ID3Versions.V2_2);
            if (ft != ID3Sharp.Frames.FrameType.Unknown)
                return ft;

           
            throw new NotSupportedException("Unrecognized FrameID: " + pFrameID);
        }

        /// <summary>
        /// Reading accepts text, unique file identifier, composite, play counter and URL frames,
        /// while writing (pRead false) accepts only the first three. A composite passes without
        /// checking what its child frames are.
        /// </summary>
        private static void verifyFrameType(ID3v2Frame pFrame, bool pRead)
        {
            // text info frame
            if (pFrame is ID3Sharp.Frames.TextInformationFrame)
                return;

            // unique file identifier frame
            if (pFrame is ID3Sharp.Frames.UFIDFrame)
                return;
            // Frame Composite (contains one or more frames)
            else if (pFrame is ID3Sharp.Frames.FrameComposite)
                return;
            // play count frame
            else if (pFrame is ID3Sharp.Frames.PCNTFrame)
            {
                if (pRead)
                    return;
            }
            // url frame
            else if (pFrame is ID3Sharp.Frames.URLLinkFrame)
            {
                if (pRead)
                    return;
            }


            throw new NotSupportedException("FrameType " + pFrame.Type.ToString() 
            + " is not textual.");
        }

        #endregion //Private Methods
    }
}
