/*
 * Writes ID3 tag fields into each renamed item through the filter's apply context.
 * BeforeGroupApply builds one formatter for each text field that is not disabled and seeds the
 * track counter. Apply then runs once per item: it advances the counter and writes the fields to
 * the tag groups chosen by TagsToSet. AfterGroupApply notifies the formatters that the group is
 * finished. The formatters and the counter are shared across these calls, so BeforeGroupApply must
 * run before the first Apply.
 */
namespace SeldaVio.MFR.Filters {
	using System;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using System.Xml;
	using SeldaVio.MFR.Format;
	using SeldaVio.MFR.Props;

	[FilterInfoAttribute("ID3 Tag Setter", "ID3", "Set fields of ID3 tags in MP3 files.", "id3tagsetterfilter.html", 10)]
	public class ID3SetterFilter : Filter {
		[XmlAttribute()]
		public string Artist = String.Empty;
		[XmlAttribute()]
		public string Title = String.Empty;
		[XmlAttribute()]
		public string Album = String.Empty;
		[XmlAttribute()]
		public string Comment = String.Empty;
		public FieldState TrackNumState;
		public FieldState ArtistState;
		public FieldState TitleState;
		public FieldState AlbumState;
		public FieldState YearState;
		public FieldState GenreState;
		public FieldState CommentState;

		public int Year = DateTime.Now.Year;
		[XmlAttribute()]
		public string Genre = "";
		public int TrackNum = 1;
		public bool AutoIncTrack = true;

		public Tags TagsToSet = Tags.Default;
	
		Formatter mArtistFormatter;
		Formatter mTitleFormatter;
		Formatter mAlbumFormatter;
		Formatter mCommentFormatter;

		int mCurTrackNum;

		public ID3SetterFilter() {
			ApplyTarget = null;
		}

		#region ApplyEvents

		public override void BeforeGroupApply() {
			base.BeforeGroupApply();

			if(TagsToSet == Tags.None)
				return;

			if(ArtistState!=FieldState.Disabled)
				mArtistFormatter = new Formatter(Artist);
			if(TitleState!=FieldState.Disabled)
				mTitleFormatter = new Formatter(Title);
			if(AlbumState!=FieldState.Disabled)
				mAlbumFormatter = new Formatter(Album);
			if(CommentState!=FieldState.Disabled)
				mCommentFormatter = new Formatter(Comment);

			// Starting one below TrackNum offsets the increment that Apply makes before its first
			// write. With TrackNum 1, the first item gets 1 and the second gets 2. Without
			// AutoIncTrack, every item gets TrackNum.
			if(AutoIncTrack)
				mCurTrackNum = TrackNum - 1;
			else
				mCurTrackNum = TrackNum;
		}

		public override void Apply(ref string CurrentName) {
			
		}

		/// <summary>
		/// Enabled always writes and Disabled never does. Any other state writes only when the
		/// group's current value is null or an empty string, so existing values are kept.
		/// </summary>
		bool isEnabled(string pGroupID, string PropertyKey, FieldState FieldState) {
			if(FieldState==FieldState.Enabled)
				return true;
			if(FieldState==FieldState.Disabled)
				return false;

			object curValue = FilterApplyContext.GetPropertyValue(pGroupID, PropertyKey);
			if(curValue==null || curValue is string && (string)curValue==string.Empty)
				return true;
			return false;
		}

		void setField(string pGroupID, string pPropertyKey, FieldState pFieldState, string pValue) {
			if( isEnabled(pGroupID, pPropertyKey, pFieldState))
				FilterApplyContext.RenameItem.GetPropStatus(pGroupID, pPropertyKey).SetValue(pValue);
		}

		/// <summary>
		/// Disabled fields never reach Formatter.Apply, which matters because BeforeGroupApply may
		/// not have built their formatter.
		/// </summary>
		void setField(string pGroupID, string PropertyKey, FieldState FieldState, Formatter Formatter) {
			if( isEnabled(pGroupID, PropertyKey, FieldState)) {
				string Val;
				Formatter.Apply(out Val);
				FilterApplyContext.RenameItem.GetPropStatus(pGroupID, PropertyKey).SetValue(Val);
			}
		}

		/// <summary>
		/// Writes all seven fields into one tag group, and each field is checked separately against
		/// its own state.
		/// </summary>
		void applyTag(string pGroupID) {
			setField(pGroupID, "Track", TrackNumState, mCurTrackNum.ToString());
			setField(pGroupID, "Artist", ArtistState, mArtistFormatter);
			setField(pGroupID, "Title", TitleState, mTitleFormatter);
			setField(pGroupID, "Album", AlbumState, mAlbumFormatter);
			setField(pGroupID, "Comment", CommentState, mCommentFormatter);
			setField(pGroupID, "Year", YearState, Year.ToString());
			setField(pGroupID, "Genre", GenreState, Genre);
		}

		void applyID3v1() {
			applyTag("ID3v1");
		}

		void applyID3v2() {
			applyTag("ID3v2");
		}

		void applyId3Default() {
			applyTag("ID3");
		}

		public override void Apply() {
			base.Apply();

			if(AutoIncTrack)
				mCurTrackNum++;

			if(TagsToSet == Tags.None)
				return;

			// Default writes to the "ID3" group, and V1Only and V2Only each write to one group.
			// V1V2 writes ID3v1 first and then ID3v2, using the same counter value for both. Any
			// other TagsToSet value writes nothing.
			if( TagsToSet == Tags.Default )
				applyId3Default();
			else 
				if(TagsToSet ==Tags.V1Only) 
					applyID3v1();
			else
				if(TagsToSet == Tags.V2Only)
					applyID3v2();
			else
				if(TagsToSet == Tags.V1V2) {
					applyID3v1();
					applyID3v2();
				}
		}

		bool isTagExist(string pGroupID) {
			object res = FilterApplyContext.RenameItem.GetPropStatus(pGroupID, "Exist").GetValue(false);
			if( !(res is bool) )
				throw new ApplicationException("Unexpected value for the Property " + pGroupID + "/Exist");

			return (bool)res;
		}


		public override void AfterGroupApply() {
			base.AfterGroupApply();


			if(TagsToSet == Tags.None)
				return;

			// Uses the same Disabled checks as BeforeGroupApply, so only formatters built for this
			// group are notified.
			if(ArtistState!=FieldState.Disabled)
				mArtistFormatter.AfterGroupApply();
			if(TitleState!=FieldState.Disabled)
				mTitleFormatter.AfterGroupApply();
			if(AlbumState!=FieldState.Disabled)
				mAlbumFormatter.AfterGroupApply();
			if(CommentState!=FieldState.Disabled)
				mCommentFormatter.AfterGroupApply();

		}


		#endregion

		protected override Control CreateEditor() {
			return new ID3SetterFilterEditor(this);
		}

		/// <summary>
		/// When the stored node's XML contains no "FilterVersion" text, the five string fields get
		/// empty XmlAttributes overrides. This removes their [XmlAttribute] mapping, so the
		/// serializer reads them as child elements instead of attributes.
		/// </summary>
		protected override XmlAttributeOverrides getXmlAttributeOverrides(XmlNode pNode) {
			XmlAttributeOverrides res = base.getXmlAttributeOverrides(pNode);
			if(pNode.InnerXml.IndexOf("FilterVersion")<0) {
				res.Add(GetType(), "Artist", new XmlAttributes());
				res.Add(GetType(), "Title", new XmlAttributes());
				res.Add(GetType(), "Album", new XmlAttributes());
				res.Add(GetType(), "Comment", new XmlAttributes());
				res.Add(GetType(), "Genre", new XmlAttributes());
			}
			return res;
		}
	}
}
