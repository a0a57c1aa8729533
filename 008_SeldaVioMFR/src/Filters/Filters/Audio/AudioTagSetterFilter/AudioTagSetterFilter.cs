/*
 * A filter that writes user-chosen values into the "MediaTag" properties of each rename item. Each
 * field has a FieldState: always write, never write, or write only when the item's current value
 * is null or empty. BeforeGroupApply must run first, because it builds a Formatter for each text
 * field that is not Disabled and sets the starting track counter. Apply then runs once per item,
 * moving the counter forward and writing each field. AfterGroupApply ends the enabled formatters.
 * The string fields are stored as XML attributes, and older saved data is read through attribute
 * overrides.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using SeldaVio.MFR.Format;
using SeldaVio.MFR.Props;
using ID3Sharp;
using TagLib;
using System.Globalization;

namespace SeldaVio.MFR.Filters.Filters.Audio.AudioTagSetterFilter
{
	[FilterInfo("Audio Tag Setter", "ID3", "Set fields of audio file tag.",
		"id3tagsetterfilter.html", 10)]
	[XmlRoot("ID3SetterFilter")]
	public class AudioTagSetterFilter : Filter
	{
		[XmlAttribute] public string Album = string.Empty;
		public FieldState AlbumState;
		[XmlAttribute] public string Artist = string.Empty;
		public FieldState ArtistState;
		public bool AutoIncTrack = true;
		[XmlAttribute] public string Comment = string.Empty;
		public FieldState CommentState;
		[XmlAttribute] public string Genre = "";
		public FieldState GenreState;
		private Formatter mAlbumFormatter;
		private Formatter mArtistFormatter;
		private Formatter mCommentFormatter;
		private int mCurTrackNum;
		private Formatter mTitleFormatter;
		[XmlAttribute] public string Title = string.Empty;
		public FieldState TitleState;
		public int TrackNum = 1;
		public FieldState TrackNumState;
		public int Year = DateTime.Now.Year;
		public FieldState YearState;

		public AudioTagSetterFilter()
		{
			ApplyTarget = null;
		}

		/// <summary>
		/// Formatters stay null for Disabled fields; setField relies on isEnabled returning false
		/// for Disabled, so it never calls a null formatter.
		/// </summary>
		public override void BeforeGroupApply()
		{
			base.BeforeGroupApply();

			if (ArtistState != FieldState.Disabled)
			{
				mArtistFormatter = new Formatter(Artist);
				mArtistFormatter.BeforeGroupApply();
			}

			if (TitleState != FieldState.Disabled)
			{
				mTitleFormatter = new Formatter(Title);
				mTitleFormatter.BeforeGroupApply();
			}

			if (AlbumState != FieldState.Disabled)
			{
				mAlbumFormatter = new Formatter(Album);
				mAlbumFormatter.BeforeGroupApply();
			}

			if (CommentState != FieldState.Disabled)
			{
				mCommentFormatter = new Formatter(Comment);
				mCommentFormatter.BeforeGroupApply();
			}

			// Apply adds one before it writes, so starting at TrackNum-1 makes the first item get
			// TrackNum: with TrackNum=1, items get 1, 2, 3. Without auto-increment, every item
			// gets TrackNum.
			if (AutoIncTrack)
			{
				mCurTrackNum = TrackNum - 1;
			}
			else
			{
				mCurTrackNum = TrackNum;
			}
		}

		public override void Apply(ref string CurrentName)
		{
		}

		/// <summary>
		/// Enabled and Disabled decide at once; EnabledIfEmpty reads the item's current property
		/// value.
		/// </summary>
		private bool isEnabled(string pGroupID, string PropertyKey, FieldState FieldState)
		{
			if (FieldState == FieldState.Enabled) return true;
			if (FieldState == FieldState.Disabled) return false;

			// field state: enabled if empty
			object v = FilterApplyContext.GetPropertyValue(pGroupID, PropertyKey);

			// Only null or an empty string counts as empty; any other non-null value, including a
			// non-string one, keeps the field unchanged.
			if (v == null || (v is string && (String) v == string.Empty))
				return true;

			return false;
		}

		private void setField(string pGroupID, string pPropertyKey, FieldState pFieldState, string pValue)
		{
			if (isEnabled(pGroupID, pPropertyKey, pFieldState))
				FilterApplyContext.RenameItem.GetPropStatus(pGroupID, pPropertyKey).SetValue(pValue);
		}

		/// <summary>
		/// Overload for formatted text fields: the formatter runs only when the field is enabled,
		/// so its state moves on only for items that are actually written.
		/// </summary>
		private void setField(string pGroupID, string PropertyKey, FieldState FieldState, Formatter Formatter)
		{
			if (isEnabled(pGroupID, PropertyKey, FieldState))
			{
				string v;
				Formatter.Apply(out v);
				FilterApplyContext.RenameItem.GetPropStatus(pGroupID, PropertyKey).SetValue(v);
			}
		}

		/// <summary>
		/// Order matters: the counter goes up before the Track field is written, so an item whose
		/// track is skipped (Disabled or non-empty) still uses up a number.
		/// </summary>
		public override void Apply()
		{
			base.Apply();

			if (AutoIncTrack)
				mCurTrackNum++;

			// Track and Year are written as invariant-culture digit strings, so the result does
			// not depend on the machine's locale.
			setField("MediaTag", @"Track", TrackNumState
				, mCurTrackNum.ToString(CultureInfo.InvariantCulture));

			setField("MediaTag", @"Performers", ArtistState, mArtistFormatter);
			setField("MediaTag", @"Title", TitleState, mTitleFormatter);
			setField("MediaTag", @"Album", AlbumState, mAlbumFormatter);
			setField("MediaTag", @"Comment", CommentState, mCommentFormatter);
			setField("MediaTag", @"Year", YearState, Year.ToString(CultureInfo.InvariantCulture));
			setField("MediaTag", @"Genres", GenreState, Genre);
		}

		/// <summary>
		/// The null checks cover formatters that were never built, such as when a state is changed
		/// to enabled after BeforeGroupApply ran.
		/// </summary>
		public override void AfterGroupApply()
		{
			base.AfterGroupApply();

			if (ArtistState != FieldState.Disabled && mArtistFormatter != null)
				mArtistFormatter.AfterGroupApply();

			if (TitleState != FieldState.Disabled && mTitleFormatter != null)
				mTitleFormatter.AfterGroupApply();

			if (AlbumState != FieldState.Disabled && mAlbumFormatter != null)
				mAlbumFormatter.AfterGroupApply();

			if (CommentState != FieldState.Disabled && mCommentFormatter != null)
				mCommentFormatter.AfterGroupApply();
		}

		protected override Control CreateEditor()
		{
			return new AudioTagSetterFilterEditor(this);
		}

		protected override XmlAttributeOverrides getXmlAttributeOverrides(System.Xml.XmlNode pNode)
		{
			XmlAttributeOverrides r = base.getXmlAttributeOverrides(pNode);
			// Saved XML that has no "FilterVersion" text gets an empty override for the five
			// string fields, which replaces their [XmlAttribute] marking so that the serializer
			// reads them with its default member mapping.
			if (pNode.InnerXml.IndexOf("FilterVersion", StringComparison.Ordinal) < 0)
			{
				r.Add(GetType(), "Artist", new XmlAttributes());
				r.Add(GetType(), "Title", new XmlAttributes());
				r.Add(GetType(), "Album", new XmlAttributes());
				r.Add(GetType(), "Comment", new XmlAttributes());
				r.Add(GetType(), "Genre", new XmlAttributes());
			}
			return r;
		}
	}
}
