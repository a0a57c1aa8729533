/*
 * Defines format processors and one filter that turn file properties into text or write properties
 * for a group of files. SimpleFP is the base for processors whose whole format string is their
 * initial. FullNameFP, RandomCharFP and FolderFP produce the full file name, a random character in
 * a range, and a parent folder name. FreeDbFilter leaves names alone and instead copies a FreeDB
 * CD entry into the "FreeDB" property group and into ID3 tag groups, one track per file. Its
 * BeforeGroupApply must run before the per-file Apply calls, because it resets the counter that
 * picks each file's track.
 */
using System;
using System.Windows.Forms;
using System.Text;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
    /// <summary>
    /// Base class for Filter processors that take no parameters
    /// </summary>
    public abstract class SimpleFP : Fp
    {
        /// <summary>
        /// Return the initial of the filter processor
        /// </summary>
        /// <returns></returns>
        public override string GetFormatString()
        {
            // The format string is just the processor's initial, with no parameters.
            return Info.Initial;
        }

        /// <summary>
        /// Check that the format string consists of the initial only
        /// </summary>
        /// <param name="Text"></param>
        public override void SetFormatString(string Text)
        {
            // Our format consists only of initial so check it
            if (String.Compare(Text, this.GetFormatString(), true) != 0)
            {
                // The comparison ignores case, so the initial in any casing is accepted, but any
                // other text, such as one carrying parameters, raises the formatting error.
                ThrowFormattingException("Error in format string");
            }
        }

        protected override Control CreateEditor()
        {
            // There are no parameters to edit, so no editor control is returned.
            return null;
        }
    }

    /// <summary>
    /// Filter format process that returns current file name
    /// </summary>
    [FpInfo("Full Name", "File Name", "Use full filename name including extension", 
        "full-name")]
    public class FullNameFP : SimpleFP
    {
        /// <summary>
        /// Return the full file name
        /// </summary>
        /// <returns></returns>
        public override string Apply()
        {
            return (string)FilterApplyContext.GetPropertyValue("Basic", "FullName");
        }
    }
}

namespace SeldaVio.MFR.Filters
{
    [FilterInfo("Set from FreeDB", "ID3", 
        "Set ID3 tags from FreeDB.", 
        "freedbfilter.html", 11.0)]
    public class FreeDbFilter : Filter
    {
        /// <summary>
        /// Left out of XML serialization, so a reloaded filter has no CD entry and does nothing
        /// until one is set again.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Freedb.CDEntry CDEntry = null;

        /// <summary>
        /// Chooses the ID3 groups Apply writes into; Default targets the generic "ID3" group and
        /// V1V2 writes the v1 and v2 groups in turn.
        /// </summary>
        public Tags TagsToSet = Tags.V2Only;

        /// <summary>
        /// These flags affect only the ID3 groups written by applyOnTag; the "FreeDB" group gets
        /// its values regardless of them.
        /// </summary>
        public bool SetTrack = true;
        public bool SetArtist = true;
        public bool SetAlbum = true;
        public bool SetTitle = true;
        public bool SetYear = true;
        public bool SetGenre = true;

        public FreeDbFilter()
        {
            ApplyTarget = null;
        }

        public override void Apply(ref string CurrentName)
        {
            // The name-based overload leaves the current name unchanged; this filter only writes
            // properties.
            return; // do nothing
        }

        /// <summary>
        /// Zero-based index of the current file within the group, used to pick its entry from
        /// CDEntry.Tracks.
        /// </summary>
        private int mCounter;
        public override void BeforeGroupApply()
        {
            base.BeforeGroupApply();
            if (CDEntry == null)
                return;

            // Starting at -1 lets the first Apply increment it to 0, the first track.
            mCounter = -1;
        }

        public override void Apply()
        {
            // if no data then nothing to do
            if (CDEntry == null)
                return;

            mCounter++;

            FilterApplyContext.SetPropertyValue("FreeDB", "Artist", CDEntry.Artist);
            FilterApplyContext.SetPropertyValue("FreeDB", "Album", CDEntry.Title);
            FilterApplyContext.SetPropertyValue("FreeDB", "Genre", CDEntry.Genre);
            FilterApplyContext.SetPropertyValue("FreeDB", "Year", CDEntry.Year);
            // Files beyond the track list get no title; with 10 tracks, the eleventh file has
            // mCounter 10 and its FreeDB title keeps its previous value.
            if (CDEntry.Tracks.Count > mCounter)
            {
                FilterApplyContext.SetPropertyValue("FreeDB", "Title", CDEntry.Tracks[mCounter].Title);
            }
            // now set this speecific settings
            if (TagsToSet == Tags.Default)
            {
                this.applyOnTag("ID3");
            }
            else if (TagsToSet == Tags.V1Only)
            {
                this.applyOnTag("ID3v1");
            }
            else if (TagsToSet == Tags.V2Only)
            {
                this.applyOnTag("ID3v2");
            }
            else if (TagsToSet == Tags.V1V2)
            {
                this.applyOnTag("ID3v1");
                this.applyOnTag("ID3v2");
            }
        }

        private void applyOnTag(string pGroupID)
        {
            if (SetArtist)
            {
                FilterApplyContext.SetPropertyValue(pGroupID, "Artist", CDEntry.Artist);
            }
            if (SetAlbum)
            {
                FilterApplyContext.SetPropertyValue(pGroupID, "Album", CDEntry.Title);
            }
            if (SetYear)
            {
                FilterApplyContext.SetPropertyValue(pGroupID, "Year", CDEntry.Year);
            }
            if (SetGenre)
            {
                FilterApplyContext.SetPropertyValue(pGroupID, "Genre", CDEntry.Genre);
            }
            if (SetTrack)
            {
                // Track numbers are one-based: the third file has mCounter 2 and gets "3", and the
                // total is the length of the track list, such as "12".
                string currentTrack = (mCounter + 1).ToString();
                string totalTracks = CDEntry.Tracks.Count.ToString();
                FilterApplyContext.SetPropertyValue(pGroupID, "Track", currentTrack);
                bool id3v2TagExist = (bool)FilterApplyContext.GetPropertyValue("ID3v2", "Exist");
                // The total goes only to the ID3v2 group, either when writing ID3v2 directly or
                // when writing the generic ID3 group while a v2 tag exists; the ID3v1 target never
                // gets it.
                if (pGroupID == "ID3v2" || (pGroupID == "ID3" && (id3v2TagExist)))
                {
                    FilterApplyContext.SetPropertyValue("ID3v2", "TrackCount", totalTracks);
                }
            }
            if (SetTitle)
            {
                if (CDEntry.Tracks.Count > mCounter)
                    FilterApplyContext.SetPropertyValue(pGroupID, "Title", CDEntry.Tracks[mCounter].Title);
            }
        }

        protected override Control CreateEditor()
        {
            return new FreeDbFilterEditor(this);
        }
    }
}

namespace SeldaVio.MFR.Format
{
    [FpInfo("Random Char", "General",
        "Adds a random character, in a specified range",
        "random-char")]
    public class RandomCharFP : Fp
    {
        public char Start;
        public char End;

        private void InitializeValues()
        {
            // The default range is capital A to Z; SetFormatString restores it when the format
            // string holds only the initial.
            Start = 'A';
            End = 'Z';
        }

        public RandomCharFP()
        {
            InitializeValues();
        }

        protected override Control CreateEditor()
        {
            return new RandomCharFPEditor(this);
        }

        /// <summary>
        /// Return the format string with the character range
        /// </summary>
        /// <returns></returns>
        public override string GetFormatString()
        {
            // Produces "initial:start,end" with each character escaped, so the default range gives
            // the initial followed by ":A,Z".
            return String.Format("{0}:{1},{2}", Info.Initial, FilterUtils.EscapeFormattingParameterLiteral(Start.ToString()), FilterUtils.EscapeFormattingParameterLiteral(End.ToString()));
        }

        /// <summary>
        /// Read the character range from the format string
        /// </summary>
        /// <param name="Text"></param>
        public override void SetFormatString(string Text)
        {
            FormatStringReader r = new FormatStringReader(Text);
            if (r.IsInitialOnly(Info.Initial))
            {
                this.InitializeValues();
                return;
            }
            r.ReadInitial(Info.Initial);
            // Start is read before End, matching the order GetFormatString writes them.
            Start = r.ReadCharParam("range-start-char");
            End = r.ReadCharParam("range-end-char");
        }

        /// <summary>
        /// Return a random character within the range
        /// </summary>
        /// <returns></returns>
        public override string Apply()
        {
            // Each character becomes its ASCII byte; a non-ASCII character encodes as '?' (63), so
            // the range then starts or ends at that byte.
            int intStart = System.Text.Encoding.ASCII.GetBytes(Start.ToString())[0];
            int intEnd = System.Text.Encoding.ASCII.GetBytes(End.ToString())[0];
            // Exchange min max
            FilterUtils.MinMax(ref intStart, ref intEnd);
            // Next random number
            byte intRandom = (byte)FilterUtils.Rand.Next(intStart, intEnd + 1);
            // The byte was drawn by Random.Next with End's byte plus 1 as the exclusive bound, so
            // End itself can come up: 'A' to 'C' gives 65, 66 or 67, returned here as a
            // one-character string.
            return System.Text.Encoding.ASCII.GetString(new Byte[] { intRandom });
        }
    }

    /// <summary>
    /// Support for reduce parent folder name
    /// </summary>
    [FpInfo("Parent Folder", "File Name", "Use a parent folder name in which the file is located",
        "parent-folder")]
    public class FolderFP : Fp
    {
        /// <summary>
        /// Level 1 selects the folder that directly holds the file, 2 the one above it, and so on,
        /// with 20 as the highest value the format string accepts.
        /// </summary>
        public int Level = 1;				// Default level to read

        public FolderFP()
        {
            ;
        }

        protected override Control CreateEditor()
        {
            return new FolderFPEditor(this);
        }

        /// <summary>
        /// Returns the format string with the level
        /// </summary>
        /// <returns></returns>
        public override string GetFormatString()
        {
            return String.Format("{0}:{1}", Info.Initial, Level);
        }

        /// <summary>
        /// Subfolder Initialization with a Level
        /// </summary>
        /// <param name="Text"></param>
        public override void SetFormatString(string Text)
        {
            FormatStringReader r = new FormatStringReader(Text);
            if (r.IsInitialOnly(Info.Initial))
            {
                // If no other init parameters
                Level = 1;
                return;
            }
            r.ReadInitial(Info.Initial);
            Level = r.ReadNumericParam("level", 1, 20);
        }

        /// <summary>
        /// Recursive get parent directory. Private.
        /// </summary>
        /// <param name="FullPath">The full path to file</param>
        /// <param name="Level">Level to start, 0 - return last. 1 - parent, etc.</param>
        /// <returns>Parent folder name</returns>
        private static string GetParentFolder(string FullPath, int Level)
        {
            // Each recursion strips one path segment. For "C:\Music\Album\song.mp3", Level 1 moves
            // to "C:\Music\Album" and returns "Album", while Level 2 gives "Music". Going past the
            // root yields null, since GetDirectoryName returns null for a root and GetFileName
            // passes null through.
            if (Level == 0)
            {
                return System.IO.Path.GetFileName(FullPath);
            }
            return GetParentFolder(System.IO.Path.GetDirectoryName(FullPath), Level - 1);
        }

        public override string Apply()
        {
            string path = (string)(FilterApplyContext.GetPropertyValue("Basic", "FullPath"));
            // Without a FullPath property the processor yields null instead of a name.
            if (path == null)
                return null;

            return GetParentFolder(path, this.Level);
        }
    }
}
