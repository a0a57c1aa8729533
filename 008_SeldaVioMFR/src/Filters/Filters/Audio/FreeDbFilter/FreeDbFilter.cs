/*
 * Copies a chosen freedb album entry onto each file of a group as tag properties. BeforeGroupApply
 * resets a per-group counter, and each Apply call advances it, so the n-th file applied gets track
 * n and the n-th track's title; the order of the files therefore decides the mapping. Album fields
 * always go to the "FreeDB" group, while the Set flags choose which of them also go to "MediaTag".
 */
using System;
using System.Windows.Forms;
using SeldaVio.MFR.Props;
using Freedb;
using System.Xml.Serialization;
using System.Globalization;

namespace SeldaVio.MFR.Filters.Filters.Audio.FreeDbFilter
{
	[FilterInfoAttribute("Set from FreeDB", "ID3", "Set Audio file tag from FreeDB.", "freedbfilter.html", 11)]
  public class FreeDbFilter : Filter
  {
		/// <summary>
		/// XmlSerializer skips this field but keeps the public Set flags. While it is null, group
		/// setup and Apply do nothing.
		/// </summary>
		[XmlIgnore]
    public CDEntry CDEntry;

    public bool SetTrack = true;
    public bool SetArtist = true;
    public bool SetAlbum = true;
    public bool SetTitle = true;
    public bool SetYear = true;
    public bool SetGenre = true;

    private int mCounter;

		public FreeDbFilter()
		{
			this.ApplyTarget= null;
		}

		#region Apply

	  public override void Apply(ref string CurrentName)
		{
		}

		public override void BeforeGroupApply()
		{
			base.BeforeGroupApply();

			if (CDEntry == null)
				return;
			// Starts at -1 so the first Apply raises it to 0, the index of the first track.
			mCounter = -1;
		}

		public override void Apply()
		{
			if ( CDEntry == null)
				return;

      mCounter++;

			this.FilterApplyContext.SetPropertyValue("FreeDB", "Artist", CDEntry.Artist);
      this.FilterApplyContext.SetPropertyValue("FreeDB", "Album", CDEntry.Title);
      this.FilterApplyContext.SetPropertyValue("FreeDB", "Genre", CDEntry.Genre);
      this.FilterApplyContext.SetPropertyValue("FreeDB", "Year", CDEntry.Year);
      // Guards files past the end of the track list: with 10 tracks, the 11th file has mCounter 10
      // and gets no title.
      if (CDEntry.Tracks.Count > mCounter)
      {
        this.FilterApplyContext.SetPropertyValue("FreeDB", "Title", CDEntry.Tracks[mCounter].Title);
      }

			ApplyOnTag("MediaTag");
		}

		private void ApplyOnTag(string GroupID)
		{
			if ( SetArtist )
			{
				FilterApplyContext.SetPropertyValue(GroupID, "Performers", CDEntry.Artist);
			}

			if ( SetAlbum )
			{
				FilterApplyContext.SetPropertyValue(GroupID, "Album", CDEntry.Title);
			}

			if ( SetYear )
			{
				FilterApplyContext.SetPropertyValue(GroupID, "Year", CDEntry.Year);
			}

			if ( SetGenre )
			{
				FilterApplyContext.SetPropertyValue(GroupID, "Genres", CDEntry.Genre);
			}


      if (SetTrack)
      {
          // The track number is one-based, so mCounter 2 with 10 tracks writes Track "3" and
          // TrackCount "10". The count goes to "ID3v2" rather than GroupID, and the track number
          // is still written past the last track.
          String trackNumber = (mCounter + 1).ToString(CultureInfo.InvariantCulture);
          String trackCount = CDEntry.Tracks.Count.ToString(CultureInfo.InvariantCulture);

          FilterApplyContext.SetPropertyValue(GroupID, "Track", trackNumber);
          FilterApplyContext.SetPropertyValue("ID3v2", "TrackCount", trackCount);
      }

      if (SetTitle && CDEntry.Tracks.Count > mCounter)
         {
				FilterApplyContext.SetPropertyValue(GroupID, "Title", CDEntry.Tracks[mCounter].Title);
			}
		}
		#endregion

    protected override System.Windows.Forms.Control CreateEditor()
		{
			return new FreeDbFilterEditor(this);
		}
  }
}
