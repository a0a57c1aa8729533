/*
 * Edits an ID3SetterFilter's settings: which tag versions to write, whether each field is set, and
 * the field values. SyncUI copies the filter into the controls when the handle is created and
 * after a tag is loaded from a file. Every control change handler calls SyncFilter, which copies
 * all controls back into the filter and raises OnChanged. The shared flag mBlockSyncFilter stops
 * the change events fired by SyncUI from writing a half-filled UI back. Field values can also be
 * seeded from an MP3's own tag, by drop or from the first rename item.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SeldaVio.MFR.Format;
using SeldaVio.Filters;
using ID3Sharp;
using System.Linq;

namespace SeldaVio.MFR.Filters
{
	public class ID3SetterFilterEditor : System.Windows.Forms.UserControl
	{
        private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label lblTitle;
		private ID3SetterFilter         mFilter;
        /// <summary>
        /// True only while SyncUI runs; SyncFilter returns at once while it is set.
        /// </summary>
        private bool                    mBlockSyncFilter;
		private System.Windows.Forms.ComboBox comboGenre;
		private System.Windows.Forms.CheckBox cbV1;
		private System.Windows.Forms.CheckBox cbV2;
		private System.Windows.Forms.CheckBox cbDefault;
		private System.Windows.Forms.CheckBox cbTrack;
		private System.Windows.Forms.CheckBox cbArtist;
		private System.Windows.Forms.CheckBox cbTitle;
		private System.Windows.Forms.CheckBox cbAlbum;
		private System.Windows.Forms.CheckBox cbYear;
		private System.Windows.Forms.CheckBox cbGenre;
		private System.Windows.Forms.CheckBox cbComment;
		private System.Windows.Forms.NumericUpDown spinYear;
		private System.Windows.Forms.NumericUpDown spinTrack;
		private FormatEditor tbAlbum;
		private FormatEditor tbComment;
		private FormatEditor tbTitle;
		private FormatEditor tbArtist;
		private System.Windows.Forms.CheckBox cbAutoIncTrack;
        private System.Windows.Forms.Button btnFileDrop;
        private System.Windows.Forms.ImageList IML;

		public ID3SetterFilterEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// The filter given here is the one SyncUI and SyncFilter read and write, so it has to be
		/// set before the handle exists and OnHandleCreated calls SyncUI.
		/// </summary>
		public ID3SetterFilterEditor( ID3SetterFilter f ) : this()
		{
			this.mFilter = f;

			// The blank entry lets the genre be empty; once Sorted is set, the list is ordered and
			// the blank string sorts to the top.
			comboGenre.Items.Add( "" );
            comboGenre.Items.AddRange(GetGenres().ToArray());

			comboGenre.Sorted  = true;
		}

        public static IEnumerable<String> GetGenres()
        {
            return ID3Genre.Genres;
        }

		protected override void OnHandleCreated( System.EventArgs e )
		{
			base.OnHandleCreated( e );
			SyncUI();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
		    if( disposing )
			if (components != null) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ID3SetterFilterEditor));
			this.lblTitle = new System.Windows.Forms.Label();
            this.IML = new System.Windows.Forms.ImageList(this.components);
			this.cbV1 = new System.Windows.Forms.CheckBox();
			this.cbV2 = new System.Windows.Forms.CheckBox();
			this.cbDefault = new System.Windows.Forms.CheckBox();
			this.cbTrack = new System.Windows.Forms.CheckBox();
			this.cbArtist = new System.Windows.Forms.CheckBox();
			this.cbTitle = new System.Windows.Forms.CheckBox();
			this.cbAlbum = new System.Windows.Forms.CheckBox();
			this.cbYear = new System.Windows.Forms.CheckBox();
			this.cbGenre = new System.Windows.Forms.CheckBox();
			this.cbComment = new System.Windows.Forms.CheckBox();
			this.spinYear = new System.Windows.Forms.NumericUpDown();
			this.comboGenre = new System.Windows.Forms.ComboBox();
			this.spinTrack = new System.Windows.Forms.NumericUpDown();
			this.tbArtist = new SeldaVio.MFR.Format.FormatEditor();
			this.tbTitle = new SeldaVio.MFR.Format.FormatEditor();
			this.tbAlbum = new SeldaVio.MFR.Format.FormatEditor();
			this.tbComment = new SeldaVio.MFR.Format.FormatEditor();
			this.cbAutoIncTrack = new System.Windows.Forms.CheckBox();
            this.btnFileDrop = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.spinYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinTrack)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(80, 24);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Tags to set:";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // IML
            // 
            this.IML.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IML.ImageStream")));
            this.IML.TransparentColor = System.Drawing.Color.Blue;
            this.IML.Images.SetKeyName(0, "");
            // 
            // cbV1
            // 
            this.cbV1.Location = new System.Drawing.Point(96, 8);
            this.cbV1.Name = "cbV1";
            this.cbV1.Size = new System.Drawing.Size(64, 24);
            this.cbV1.TabIndex = 1;
            this.cbV1.Text = "ID3v1";
            this.cbV1.CheckedChanged += new System.EventHandler(this.cbV1_CheckedChanged);
            // 
            // cbV2
            // 
            this.cbV2.Location = new System.Drawing.Point(160, 8);
            this.cbV2.Name = "cbV2";
            this.cbV2.Size = new System.Drawing.Size(64, 24);
            this.cbV2.TabIndex = 2;
            this.cbV2.Text = "ID3v2";
            this.cbV2.CheckedChanged += new System.EventHandler(this.cbV1_CheckedChanged);
            // 
            // cbDefault
            // 
            this.cbDefault.Location = new System.Drawing.Point(224, 8);
            this.cbDefault.Name = "cbDefault";
            this.cbDefault.Size = new System.Drawing.Size(120, 24);
            this.cbDefault.TabIndex = 3;
            this.cbDefault.Text = "Whichever Exist";
            this.cbDefault.CheckedChanged += new System.EventHandler(this.cbDefault_CheckedChanged);
            // 
            // cbTrack
            // 
            this.cbTrack.Location = new System.Drawing.Point(8, 40);
            this.cbTrack.Name = "cbTrack";
            this.cbTrack.Size = new System.Drawing.Size(136, 24);
            this.cbTrack.TabIndex = 5;
            this.cbTrack.Text = "Set track number:";
            this.cbTrack.ThreeState = true;
            this.cbTrack.CheckStateChanged += new System.EventHandler(this.FieldChanged);
            // 
            // cbArtist
            // 
            this.cbArtist.Location = new System.Drawing.Point(8, 64);
            this.cbArtist.Name = "cbArtist";
            this.cbArtist.Size = new System.Drawing.Size(136, 24);
            this.cbArtist.TabIndex = 8;
            this.cbArtist.Text = "Set artist:";
            this.cbArtist.ThreeState = true;
            this.cbArtist.CheckStateChanged += new System.EventHandler(this.FieldChanged);
            // 
            // cbTitle
            // 
            this.cbTitle.Location = new System.Drawing.Point(8, 88);
            this.cbTitle.Name = "cbTitle";
            this.cbTitle.Size = new System.Drawing.Size(136, 24);
            this.cbTitle.TabIndex = 10;
            this.cbTitle.Text = "Set title:";
            this.cbTitle.ThreeState = true;
            this.cbTitle.CheckStateChanged += new System.EventHandler(this.FieldChanged);
            // 
            // cbAlbum
            // 
            this.cbAlbum.Location = new System.Drawing.Point(8, 112);
            this.cbAlbum.Name = "cbAlbum";
            this.cbAlbum.Size = new System.Drawing.Size(136, 24);
            this.cbAlbum.TabIndex = 12;
            this.cbAlbum.Text = "Set album:";
            this.cbAlbum.ThreeState = true;
            this.cbAlbum.CheckStateChanged += new System.EventHandler(this.FieldChanged);
            // 
            // cbYear
            // 
            this.cbYear.Location = new System.Drawing.Point(8, 136);
            this.cbYear.Name = "cbYear";
            this.cbYear.Size = new System.Drawing.Size(136, 24);
            this.cbYear.TabIndex = 14;
            this.cbYear.Text = "Set year:";
            this.cbYear.ThreeState = true;
            this.cbYear.CheckStateChanged += new System.EventHandler(this.FieldChanged);
            // 
            // cbGenre
            // 
            this.cbGenre.Location = new System.Drawing.Point(8, 160);
            this.cbGenre.Name = "cbGenre";
            this.cbGenre.Size = new System.Drawing.Size(136, 24);
            this.cbGenre.TabIndex = 16;
            this.cbGenre.Text = "Set genre:";
            this.cbGenre.ThreeState = true;
            this.cbGenre.CheckStateChanged += new System.EventHandler(this.FieldChanged);
            // 
            // cbComment
            // 
            this.cbComment.Location = new System.Drawing.Point(8, 184);
            this.cbComment.Name = "cbComment";
            this.cbComment.Size = new System.Drawing.Size(136, 24);
            this.cbComment.TabIndex = 18;
            this.cbComment.Text = "Set comment:";
            this.cbComment.ThreeState = true;
            this.cbComment.CheckStateChanged += new System.EventHandler(this.FieldChanged);
            // 
            // spinYear
            // 
            this.spinYear.Location = new System.Drawing.Point(144, 136);
            this.spinYear.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.spinYear.Name = "spinYear";
            this.spinYear.Size = new System.Drawing.Size(80, 20);
            this.spinYear.TabIndex = 15;
            this.spinYear.Value = new decimal(new int[] {
            2004,
            0,
            0,
            0});
            this.spinYear.ValueChanged += new System.EventHandler(this.FieldChanged);
            this.spinYear.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spinYear_KeyUp);
            // 
            // comboGenre
            // 
            this.comboGenre.Location = new System.Drawing.Point(144, 160);
            this.comboGenre.Name = "comboGenre";
            this.comboGenre.Size = new System.Drawing.Size(216, 21);
            this.comboGenre.TabIndex = 17;
            this.comboGenre.SelectedIndexChanged += new System.EventHandler(this.FieldChanged);
            this.comboGenre.TextChanged += new System.EventHandler(this.FieldChanged);
            // 
            // spinTrack
            // 
            this.spinTrack.Location = new System.Drawing.Point(144, 40);
            this.spinTrack.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinTrack.Name = "spinTrack";
            this.spinTrack.Size = new System.Drawing.Size(80, 20);
            this.spinTrack.TabIndex = 6;
            this.spinTrack.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinTrack.ValueChanged += new System.EventHandler(this.FieldChanged);
            this.spinTrack.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spinYear_KeyUp);
            // 
            // tbArtist
            // 
            this.tbArtist.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbArtist.FormatString = "";
            this.tbArtist.Location = new System.Drawing.Point(144, 64);
            this.tbArtist.MultiLine = false;
            this.tbArtist.Name = "tbArtist";
            this.tbArtist.Size = new System.Drawing.Size(368, 24);
            this.tbArtist.TabIndex = 9;
            this.tbArtist.FormatStringChanged += new System.EventHandler(this.FieldChanged);
            // 
            // tbTitle
            // 
            this.tbTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTitle.FormatString = "";
            this.tbTitle.Location = new System.Drawing.Point(144, 88);
            this.tbTitle.MultiLine = false;
            this.tbTitle.Name = "tbTitle";
            this.tbTitle.Size = new System.Drawing.Size(368, 24);
            this.tbTitle.TabIndex = 11;
            this.tbTitle.FormatStringChanged += new System.EventHandler(this.FieldChanged);
            // 
            // tbAlbum
            // 
            this.tbAlbum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAlbum.FormatString = "";
            this.tbAlbum.Location = new System.Drawing.Point(144, 112);
            this.tbAlbum.MultiLine = false;
            this.tbAlbum.Name = "tbAlbum";
            this.tbAlbum.Size = new System.Drawing.Size(368, 24);
            this.tbAlbum.TabIndex = 13;
            this.tbAlbum.FormatStringChanged += new System.EventHandler(this.FieldChanged);
            // 
            // tbComment
            // 
            this.tbComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbComment.FormatString = "";
            this.tbComment.Location = new System.Drawing.Point(144, 184);
            this.tbComment.MultiLine = false;
            this.tbComment.Name = "tbComment";
            this.tbComment.Size = new System.Drawing.Size(368, 24);
            this.tbComment.TabIndex = 19;
            this.tbComment.FormatStringChanged += new System.EventHandler(this.FieldChanged);
            // 
            // cbAutoIncTrack
            // 
            this.cbAutoIncTrack.Location = new System.Drawing.Point(232, 40);
            this.cbAutoIncTrack.Name = "cbAutoIncTrack";
            this.cbAutoIncTrack.Size = new System.Drawing.Size(120, 20);
            this.cbAutoIncTrack.TabIndex = 7;
            this.cbAutoIncTrack.Text = "Auto-increment";
            this.cbAutoIncTrack.CheckedChanged += new System.EventHandler(this.FieldChanged);
            // 
            // btnFileDrop
            // 
            this.btnFileDrop.AllowDrop = true;
            this.btnFileDrop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFileDrop.BackColor = System.Drawing.SystemColors.Control;
            this.btnFileDrop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFileDrop.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.btnFileDrop.Location = new System.Drawing.Point(360, 8);
            this.btnFileDrop.Name = "btnFileDrop";
            this.btnFileDrop.Size = new System.Drawing.Size(152, 48);
            this.btnFileDrop.TabIndex = 4;
            this.btnFileDrop.Text = "Push or drag an MP3 file here to use it\'s ID3 tag";
            this.btnFileDrop.UseVisualStyleBackColor = false;
            this.btnFileDrop.Click += new System.EventHandler(this.btnFileDrop_Click);
            this.btnFileDrop.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblFileDrop_DragDrop);
            this.btnFileDrop.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblFileDrop_DragEnter);
            // 
            // ID3SetterFilterEditor
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.btnFileDrop);
            this.Controls.Add(this.cbAutoIncTrack);
            this.Controls.Add(this.tbComment);
            this.Controls.Add(this.tbAlbum);
            this.Controls.Add(this.tbTitle);
            this.Controls.Add(this.tbArtist);
            this.Controls.Add(this.spinTrack);
            this.Controls.Add(this.comboGenre);
            this.Controls.Add(this.spinYear);
            this.Controls.Add(this.cbComment);
            this.Controls.Add(this.cbGenre);
            this.Controls.Add(this.cbYear);
            this.Controls.Add(this.cbAlbum);
            this.Controls.Add(this.cbTitle);
            this.Controls.Add(this.cbArtist);
            this.Controls.Add(this.cbTrack);
            this.Controls.Add(this.cbDefault);
            this.Controls.Add(this.cbV2);
            this.Controls.Add(this.cbV1);
            this.Controls.Add(this.lblTitle);
            this.Name = "ID3SetterFilterEditor";
            this.Size = new System.Drawing.Size(520, 216);
            ((System.ComponentModel.ISupportInitialize)(this.spinYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinTrack)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Maps the three-state field boxes to filter states: Checked to Enabled, Indeterminate to
		/// EnabledIfEmpty, anything else to Disabled; the method below is the exact inverse.
		/// </summary>
		private FieldState CheckStateToFieldState( CheckState s )
		{
			if( s == CheckState.Checked )
				return FieldState.Enabled;

			if( s == CheckState.Indeterminate )
				return FieldState.EnabledIfEmpty;

			return FieldState.Disabled;
		}

		private CheckState FieldStateToCheckState( FieldState s )
		{
			if( s == FieldState.Enabled )
				return CheckState.Checked;

			if( s == FieldState.EnabledIfEmpty )
				return CheckState.Indeterminate;

			return CheckState.Unchecked;
		}

		private void SyncUI()
		{
            this.mBlockSyncFilter = true;

			// Clearing all three first means the chain below only sets boxes; a TagsToSet matching
			// no branch, such as None, leaves all unchecked. Each assignment fires the version
			// handlers, but their SyncFilter calls return early under the flag.
			cbV1.Checked = false;
			cbV2.Checked = false;
			cbDefault.Checked = false;
			if( mFilter.TagsToSet == Tags.V1Only )
				cbV1.Checked = true;
			else if( mFilter.TagsToSet == Tags.V2Only )
				cbV2.Checked = true;
			else if( mFilter.TagsToSet == Tags.V1V2 )
			{
				cbV1.Checked = true;
				cbV2.Checked = true;
			}
			else if( mFilter.TagsToSet == Tags.Default )
				cbDefault.Checked = true;

			cbTrack.CheckState    = FieldStateToCheckState( mFilter.TrackNumState );
			cbArtist.CheckState   = FieldStateToCheckState( mFilter.ArtistState );
			cbTitle.CheckState    = FieldStateToCheckState( mFilter.TitleState );
			cbAlbum.CheckState    = FieldStateToCheckState( mFilter.AlbumState );
			cbYear.CheckState     = FieldStateToCheckState( mFilter.YearState );
			cbGenre.CheckState    = FieldStateToCheckState( mFilter.GenreState );
			cbComment.CheckState  = FieldStateToCheckState( mFilter.CommentState );

			spinTrack.Value = mFilter.TrackNum;
			spinYear.Value  = mFilter.Year;
			comboGenre.SelectedItem = mFilter.Genre;
			tbArtist.FormatString   = mFilter.Artist;
			tbTitle.FormatString    = mFilter.Title;
			tbAlbum.FormatString    = mFilter.Album;
			tbComment.FormatString  = mFilter.Comment;

			cbAutoIncTrack.Checked = mFilter.AutoIncTrack;

			this.mBlockSyncFilter = false;
		}

		private void SyncFilter()
		{
            if (mBlockSyncFilter)
                return;

			// The combined case is tested first; otherwise a V1-only result would win when both
			// boxes are checked. No box checked gives Tags.None.
			if( cbV1.Checked && cbV2.Checked )
				mFilter.TagsToSet = Tags.V1V2;
			else if( cbV1.Checked )
				mFilter.TagsToSet = Tags.V1Only;
			else if( cbV2.Checked )
				mFilter.TagsToSet = Tags.V2Only;
			else if( cbDefault.Checked )
				mFilter.TagsToSet = Tags.Default;
			else
				mFilter.TagsToSet = Tags.None;

			mFilter.TrackNumState = CheckStateToFieldState( cbTrack.CheckState );
			mFilter.ArtistState = CheckStateToFieldState( cbArtist.CheckState );
			mFilter.TitleState = CheckStateToFieldState( cbTitle.CheckState );
			mFilter.AlbumState = CheckStateToFieldState( cbAlbum.CheckState );
			mFilter.YearState = CheckStateToFieldState( cbYear.CheckState );
			mFilter.GenreState = CheckStateToFieldState( cbGenre.CheckState );
			mFilter.CommentState = CheckStateToFieldState( cbComment.CheckState );

			mFilter.TrackNum = (int)spinTrack.Value;
			mFilter.Year     = (int)spinYear.Value;
			mFilter.Genre    = comboGenre.Text;
			mFilter.Artist   = tbArtist.Text;
			mFilter.Title    = tbTitle.Text;
			mFilter.Album    = tbAlbum.Text;
			mFilter.Comment  = tbComment.Text;

			mFilter.AutoIncTrack = cbAutoIncTrack.Checked;

			// Every control is copied on each change, so the filter always mirrors the whole UI
			// rather than just the edited field.
			mFilter.OnChanged();
		}

		private void spinYear_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			spinYear.Value.ToString();
		}

		private void FieldChanged(object sender, EventArgs e)
		{
			SyncFilter();
		}

		private void OnCheckedChanged()
		{
			// ID3v1 stores genre as an index into a fixed list, so the combo accepts only listed
			// genres when v1 or Default is chosen, and free text otherwise.
			if( cbV1.Checked || cbDefault.Checked )
				comboGenre.DropDownStyle = ComboBoxStyle.DropDownList;
			else
				comboGenre.DropDownStyle = ComboBoxStyle.DropDown;
		}

		/// <summary>
		/// Handles both the v1 and v2 boxes; checking either clears Default, so Default is
		/// exclusive with an explicit version choice.
		/// </summary>
		private void cbV1_CheckedChanged(object sender, EventArgs e)
		{
			if( ((CheckBox)sender).Checked )
				cbDefault.Checked = false;
			OnCheckedChanged();
			SyncFilter();
		}

		/// <summary>
		/// Clearing v1 and v2 fires their handler, which syncs mid-change; the final SyncFilter
		/// here writes the settled state.
		/// </summary>
		private void cbDefault_CheckedChanged(object sender, EventArgs e)
		{
			if( ((CheckBox)sender).Checked )
			{
				cbV1.Checked = false;
				cbV2.Checked = false;
			}
			OnCheckedChanged();
			SyncFilter();
		}

		private void lblFileDrop_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only file drops are accepted; otherwise Effect stays unset and the drop is refused.
			if( e.Data.GetDataPresent( DataFormats.FileDrop ) )
				e.Effect = DragDropEffects.Copy;
		}

		/// <summary>
		/// Tries the v2 reader, then the v1 reader; an exception from either counts as no tag, and
		/// null comes back when neither yields one.
		/// </summary>
		private ID3Tag getFileTag( String pFullPath )
		{
			ID3Tag tag = null;

			try
			{
				tag = ID3v2Tag.ReadTag( pFullPath );
				if( tag != null )
					return tag;
			}
			catch
			{}

			try
			{
				tag = ID3v1Tag.ReadTag( pFullPath );
				if( tag != null )
					return tag;
			}
			catch {}

			return null;
		}

		private void DoMp3Drop( String pFullPath )
		{
			ID3Tag tag = getFileTag( pFullPath );

			if( tag == null )
			{
			    MessageBox.Show( this, "No valid tag in " + pFullPath, "ID3 Setter Filter", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return;
			}

			// Only values change here; field states and the version choice stay as they were.
			mFilter.Artist = tag.Artist;
			mFilter.Album = tag.Album;
			mFilter.Title = tag.Title;
			// Newlines become spaces because the comment editor is single-line.
			if( tag.Comments != null )
                mFilter.Comment = tag.Comments.Replace( "\n", " " );
            else
                mFilter.Comment = string.Empty;
			// A missing track number, read as 0, falls back to 1.
			if( tag.TrackNumber != 0 )
				mFilter.TrackNum = tag.TrackNumber;
			else
				mFilter.TrackNum = 1;
			int year;
			// A year such as "1999" is used as 1999; an empty or non-numeric year such as "n/a"
			// falls back to the current year.
			if( !string.IsNullOrEmpty( tag.Year ) && Int32.TryParse( tag.Year, out year ) )
				mFilter.Year = year;
			else
				mFilter.Year = DateTime.Now.Year;
			mFilter.Genre = tag.Genre;

			// SyncUI runs under the block flag, so SyncFilter never fires here and OnChanged has
			// to be raised explicitly.
			SyncUI();
			mFilter.OnChanged();
		}

		private void lblFileDrop_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only the first dropped file is read; any others are ignored.
			Array a = (Array)e.Data.GetData( DataFormats.FileDrop );
			DoMp3Drop((String) a.GetValue(0) );
		}

        private void btnFileDrop_Click(object sender, EventArgs e)
        {
            // Uses the first item of the rename list; a missing RenameInfo or an empty list only
            // shows a warning.
            if (this.mFilter.FilterApplyContext.RenameInfo != null && ((ICollection)mFilter.FilterApplyContext.RenameInfo.RenameItemList).Count > 0 )
            {
                DoMp3Drop(mFilter.FilterApplyContext.RenameInfo.RenameItemList.GetItem(0).FullPath);
            }
            else
            {
                MessageBox.Show(this, "Rename List is empty", "ID3 Setter Filter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
