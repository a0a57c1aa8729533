/*
 * Edits a FreeDbFilter: it gathers search keywords, runs a FreeDB search, stores the album the
 * user picks on the filter, and mirrors the filter's tag and field settings into checkboxes.
 * Keywords come from file names or ID3 tags, either dropped onto a button or taken from the rename
 * list, and are deduplicated in first-seen order. SyncUI copies filter settings into the controls
 * once the handle exists. SyncFilter copies them back on every checkbox change and calls
 * OnChanged. mFilter must be set before the handle is created, because SyncUI reads it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using ID3Sharp;

namespace SeldaVio.MFR.Filters
{
	public class FreeDbFilterEditor : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// The filter being edited; SyncUI reads it, and SyncFilter and a successful search write
		/// to it.
		/// </summary>
		private FreeDbFilter mFilter;
		/// <summary>
		/// True while SyncUI sets checkboxes, so their CheckedChanged handlers, which call
		/// SyncFilter, do not write a half-updated state back into mFilter.
		/// </summary>
		private bool mBlockSyncFilter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rbSearchArtistAlbum;
		private System.Windows.Forms.RadioButton rbSearchFreeText;
		private System.Windows.Forms.Button btnDropName;
		private System.Windows.Forms.Button btnDropTag;
		private System.Windows.Forms.TextBox tbSearch;
		private System.Windows.Forms.GroupBox gbFields;
		private System.Windows.Forms.CheckBox cbAlbum;
		private System.Windows.Forms.CheckBox cbArtist;
		private System.Windows.Forms.CheckBox cbTrackNum;
		private System.Windows.Forms.CheckBox cbGenre;
		private System.Windows.Forms.CheckBox cbYear;
		private System.Windows.Forms.CheckBox cbTitle;
		private System.Windows.Forms.LinkLabel lbResult;
		private System.Windows.Forms.CheckBox cbDefault;
		private System.Windows.Forms.CheckBox cbV2;
		private System.Windows.Forms.CheckBox cbV1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button btnSearch;
		
		public FreeDbFilterEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public FreeDbFilterEditor( FreeDbFilter f ) : this()
		{
			mFilter = f;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			// Runs after InitializeComponent has built the controls, so the checkboxes show the
			// filter's settings before the control is first displayed.
			SyncUI();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreeDbFilterEditor));
			this.lblTitle = new System.Windows.Forms.Label();
			this.rbSearchArtistAlbum = new System.Windows.Forms.RadioButton();
			this.rbSearchFreeText = new System.Windows.Forms.RadioButton();
			this.tbSearch = new System.Windows.Forms.TextBox();
			this.btnDropName = new System.Windows.Forms.Button();
			this.btnDropTag = new System.Windows.Forms.Button();
			this.btnSearch = new System.Windows.Forms.Button();
			this.gbFields = new System.Windows.Forms.GroupBox();
			this.cbDefault = new System.Windows.Forms.CheckBox();
			this.cbV2 = new System.Windows.Forms.CheckBox();
			this.cbV1 = new System.Windows.Forms.CheckBox();
			this.cbTrackNum = new System.Windows.Forms.CheckBox();
			this.cbGenre = new System.Windows.Forms.CheckBox();
			this.cbYear = new System.Windows.Forms.CheckBox();
			this.cbTitle = new System.Windows.Forms.CheckBox();
			this.cbAlbum = new System.Windows.Forms.CheckBox();
			this.cbArtist = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lbResult = new System.Windows.Forms.LinkLabel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.gbFields.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 48);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(248, 20);
			this.lblTitle.TabIndex = 4;
			this.lblTitle.Text = "Search Keywords (separate by spaces):";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// rbSearchArtistAlbum
			// 
			this.rbSearchArtistAlbum.Checked = true;
			this.rbSearchArtistAlbum.Location = new System.Drawing.Point(8, 8);
			this.rbSearchArtistAlbum.Name = "rbSearchArtistAlbum";
			this.rbSearchArtistAlbum.Size = new System.Drawing.Size(184, 24);
			this.rbSearchArtistAlbum.TabIndex = 0;
			this.rbSearchArtistAlbum.TabStop = true;
			this.rbSearchArtistAlbum.Text = "Search by artist && album";
			// 
			// rbSearchFreeText
			// 
			this.rbSearchFreeText.Location = new System.Drawing.Point(8, 26);
			this.rbSearchFreeText.Name = "rbSearchFreeText";
			this.rbSearchFreeText.Size = new System.Drawing.Size(160, 24);
			this.rbSearchFreeText.TabIndex = 1;
			this.rbSearchFreeText.Text = "Search by all fields";
			// 
			// tbSearch
			// 
			this.tbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbSearch.Location = new System.Drawing.Point(8, 72);
			this.tbSearch.Multiline = true;
			this.tbSearch.Name = "tbSearch";
			this.tbSearch.Size = new System.Drawing.Size(464, 48);
			this.tbSearch.TabIndex = 5;
			// 
			// btnDropName
			// 
			this.btnDropName.AllowDrop = true;
			this.btnDropName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDropName.BackColor = System.Drawing.SystemColors.Control;
			this.btnDropName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDropName.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
			this.btnDropName.Location = new System.Drawing.Point(369, 8);
			this.btnDropName.Name = "btnDropName";
			this.btnDropName.Size = new System.Drawing.Size(103, 56);
			this.btnDropName.TabIndex = 3;
			this.btnDropName.Text = "Push or drag item(s)\r\n here to use it\'s name";
			this.btnDropName.UseVisualStyleBackColor = false;
			this.btnDropName.Click += new System.EventHandler(this.btnDropName_Click);
			this.btnDropName.DragDrop += new System.Windows.Forms.DragEventHandler(this.btnDropName_DragDrop);
			this.btnDropName.DragEnter += new System.Windows.Forms.DragEventHandler(this.btnDropName_DragEnter);
			// 
			// btnDropTag
			// 
			this.btnDropTag.AllowDrop = true;
			this.btnDropTag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDropTag.BackColor = System.Drawing.SystemColors.Control;
			this.btnDropTag.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDropTag.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
			this.btnDropTag.Location = new System.Drawing.Point(256, 8);
			this.btnDropTag.Name = "btnDropTag";
			this.btnDropTag.Size = new System.Drawing.Size(104, 56);
			this.btnDropTag.TabIndex = 2;
			this.btnDropTag.Text = "Push or drag MP3 file(s) here to use it\'s ID3 tag";
			this.btnDropTag.UseVisualStyleBackColor = false;
			this.btnDropTag.Click += new System.EventHandler(this.btnDropTag_Click);
			this.btnDropTag.DragDrop += new System.Windows.Forms.DragEventHandler(this.btnDropTag_DragDrop);
			this.btnDropTag.DragEnter += new System.Windows.Forms.DragEventHandler(this.btnDropName_DragEnter);
			// 
			// btnSearch
			// 
			this.btnSearch.BackColor = System.Drawing.SystemColors.Control;
			this.btnSearch.Location = new System.Drawing.Point(8, 128);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(96, 23);
			this.btnSearch.TabIndex = 6;
			this.btnSearch.Text = "Perform Search";
			this.btnSearch.UseVisualStyleBackColor = false;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// gbFields
			// 
			this.gbFields.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbFields.Controls.Add(this.cbDefault);
			this.gbFields.Controls.Add(this.cbV2);
			this.gbFields.Controls.Add(this.cbV1);
			this.gbFields.Controls.Add(this.cbTrackNum);
			this.gbFields.Controls.Add(this.cbGenre);
			this.gbFields.Controls.Add(this.cbYear);
			this.gbFields.Controls.Add(this.cbTitle);
			this.gbFields.Controls.Add(this.cbAlbum);
			this.gbFields.Controls.Add(this.cbArtist);
			this.gbFields.Location = new System.Drawing.Point(8, 168);
			this.gbFields.Name = "gbFields";
			this.gbFields.Size = new System.Drawing.Size(464, 64);
			this.gbFields.TabIndex = 8;
			this.gbFields.TabStop = false;
			this.gbFields.Text = "ID3 fields to set:";
			// 
			// cbDefault
			// 
			this.cbDefault.Location = new System.Drawing.Point(160, 16);
			this.cbDefault.Name = "cbDefault";
			this.cbDefault.Size = new System.Drawing.Size(120, 24);
			this.cbDefault.TabIndex = 3;
			this.cbDefault.Text = "Whichever Exist";
			this.cbDefault.CheckedChanged += new System.EventHandler(this.cbDefault_CheckedChanged);
			// 
			// cbV2
			// 
			this.cbV2.Location = new System.Drawing.Point(88, 16);
			this.cbV2.Name = "cbV2";
			this.cbV2.Size = new System.Drawing.Size(64, 24);
			this.cbV2.TabIndex = 2;
			this.cbV2.Text = "ID3v2";
			this.cbV2.CheckedChanged += new System.EventHandler(this.cbV2_CheckedChanged);
			// 
			// cbV1
			// 
			this.cbV1.Location = new System.Drawing.Point(8, 16);
			this.cbV1.Name = "cbV1";
			this.cbV1.Size = new System.Drawing.Size(64, 24);
			this.cbV1.TabIndex = 1;
			this.cbV1.Text = "ID3v1";
			this.cbV1.CheckedChanged += new System.EventHandler(this.cbV2_CheckedChanged);
			// 
			// cbTrackNum
			// 
			this.cbTrackNum.Location = new System.Drawing.Point(320, 40);
			this.cbTrackNum.Name = "cbTrackNum";
			this.cbTrackNum.Size = new System.Drawing.Size(64, 20);
			this.cbTrackNum.TabIndex = 9;
			this.cbTrackNum.Text = "Track#";
			this.cbTrackNum.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// cbGenre
			// 
			this.cbGenre.Location = new System.Drawing.Point(248, 40);
			this.cbGenre.Name = "cbGenre";
			this.cbGenre.Size = new System.Drawing.Size(64, 20);
			this.cbGenre.TabIndex = 8;
			this.cbGenre.Text = "Genre";
			this.cbGenre.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// cbYear
			// 
			this.cbYear.Location = new System.Drawing.Point(192, 40);
			this.cbYear.Name = "cbYear";
			this.cbYear.Size = new System.Drawing.Size(56, 20);
			this.cbYear.TabIndex = 7;
			this.cbYear.Text = "Year";
			this.cbYear.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// cbTitle
			// 
			this.cbTitle.Location = new System.Drawing.Point(136, 40);
			this.cbTitle.Name = "cbTitle";
			this.cbTitle.Size = new System.Drawing.Size(56, 20);
			this.cbTitle.TabIndex = 6;
			this.cbTitle.Text = "Title";
			this.cbTitle.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// cbAlbum
			// 
			this.cbAlbum.Location = new System.Drawing.Point(72, 40);
			this.cbAlbum.Name = "cbAlbum";
			this.cbAlbum.Size = new System.Drawing.Size(68, 20);
			this.cbAlbum.TabIndex = 5;
			this.cbAlbum.Text = "Album";
			this.cbAlbum.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// cbArtist
			// 
			this.cbArtist.Location = new System.Drawing.Point(8, 40);
			this.cbArtist.Name = "cbArtist";
			this.cbArtist.Size = new System.Drawing.Size(56, 20);
			this.cbArtist.TabIndex = 4;
			this.cbArtist.Text = "Artist";
			this.cbArtist.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(24, 232);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(448, 32);
			this.label1.TabIndex = 33;
			this.label1.Text = "Hint: After adding this filter, you can use the FreeDB formatting parameters.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbResult
			// 
			this.lbResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbResult.Enabled = false;
			this.lbResult.Location = new System.Drawing.Point(112, 128);
			this.lbResult.Name = "lbResult";
			this.lbResult.Size = new System.Drawing.Size(360, 24);
			this.lbResult.TabIndex = 7;
			this.lbResult.TabStop = true;
			this.lbResult.Text = "(Unloaded)";
			this.lbResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lbResult.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbResult_LinkClicked);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 238);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.TabIndex = 34;
			this.pictureBox1.TabStop = false;
			// 
			// FreeDbFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lbResult);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.gbFields);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.btnDropTag);
			this.Controls.Add(this.btnDropName);
			this.Controls.Add(this.tbSearch);
			this.Controls.Add(this.rbSearchFreeText);
			this.Controls.Add(this.rbSearchArtistAlbum);
			this.Controls.Add(this.lblTitle);
			this.Name = "FreeDbFilterEditor";
			this.Size = new System.Drawing.Size(480, 264);
			this.gbFields.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// All three version boxes are cleared first, then only those matching TagsToSet are
		/// checked; V1V2 checks both. A value matching none of the four cases leaves all three
		/// unchecked.
		/// </summary>
		private void SyncUI()
		{
			mBlockSyncFilter = true;
			cbV1.Checked = false;
			cbV2.Checked = false;
			cbDefault.Checked = false;

			if ( mFilter.TagsToSet == Tags.V1Only )
			{
				cbV1.Checked = true;
			}
			else if ( mFilter.TagsToSet == Tags.V2Only )
			{
				cbV2.Checked = true;
			}
			else if ( mFilter.TagsToSet == Tags.V1V2 )
			{
				cbV1.Checked = true;
				cbV2.Checked = true;
			}
			else if ( mFilter.TagsToSet == Tags.Default )
			{
				cbDefault.Checked = true;
			}

			cbTrackNum.Checked = mFilter.SetTrack;
			cbArtist.Checked = mFilter.SetArtist;
			cbTitle.Checked	= mFilter.SetTitle;
			cbAlbum.Checked	= mFilter.SetAlbum;
			cbYear.Checked = mFilter.SetYear;
			cbGenre.Checked	= mFilter.SetGenre;

			mBlockSyncFilter = false;
		}

		/// <summary>
		/// Check order matters: both versions checked wins over either alone, and Default counts
		/// only when neither version is checked; otherwise TagsToSet becomes None.
		/// </summary>
		private void SyncFilter()
		{
			if ( mBlockSyncFilter )
				return;
			
			if ( cbV1.Checked && cbV2.Checked )
			{
				mFilter.TagsToSet = Tags.V1V2;
			}
			else if ( cbV1.Checked )
			{
				mFilter.TagsToSet = Tags.V1Only;
			}
			else if ( cbV2.Checked )
			{
				mFilter.TagsToSet = Tags.V2Only;
			}
			else if ( cbDefault.Checked )
			{
				mFilter.TagsToSet = Tags.Default;
			}
			else
			{
				mFilter.TagsToSet = Tags.None;
			}

			mFilter.SetTrack = cbTrackNum.Checked;
			mFilter.SetArtist = cbArtist.Checked;
			mFilter.SetTitle = cbTitle.Checked;
			mFilter.SetAlbum = cbAlbum.Checked;
			mFilter.SetYear = cbYear.Checked;
			mFilter.SetGenre = cbGenre.Checked;
			mFilter.OnChanged();
		}

		private void FieldChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}

		private void showError( string msg )
		{
			MessageBox.Show( this, msg, "FreeDB Filter", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
		}

		/// <summary>
		/// Returns null after showing a message when the text is empty, the search throws or
		/// nothing matches, and also when the user cancels the selection dialog. Keywords are split
		/// on single spaces.
		/// </summary>
		private Freedb.CDEntry performSearch()
		{
			string search = tbSearch.Text;
			if ( search.Length == 0 )
			{
				showError( "At least on keyword must be entered." );
				return null;
			}

			// get array of words
			string [] wordList = search.Split( ' ' );
			FreeDbSearcher s = new FreeDbSearcher();
			Freedb.CDEntry [] cdList = null;
			try
			{
				if ( rbSearchArtistAlbum.Checked )
				{
					cdList = s.SearchArtistAlbum( wordList );
				}
				else
					cdList = s.SearchFullText( wordList );
			}
			catch ( System.Exception exc )
			{
				showError( "Search in FreeDB failed: " + exc.Message );
				return null;
			}

			if ( cdList.Length == 0 )
			{
				showError( "No matching titles found" );
				return null;
			}

			// allow user to select one
			AlbumSelectForm f = new AlbumSelectForm( cdList );
			// Reads ParentForm, so the control must be hosted on a form when a search runs.
			f.Icon = this.ParentForm.Icon;
			if ( f.ShowDialog() == DialogResult.Cancel )
				return null;
			
			return f.SelectedCd;
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// The button is disabled and pending messages are processed so the disabled state is
			// painted before the blocking search starts.
			btnSearch.Enabled = false;
			this.AutoScrollPosition = new Point(0,0);
			Application.DoEvents();
			Freedb.CDEntry cd = performSearch();
			btnSearch.Enabled = true;
			this.AutoScrollPosition = new Point(0,0);
			if ( null == cd )
				return;

			string artist = cd.Artist;
			if ( artist == string.Empty )
				artist = "Unknown Artist";

			string title = cd.Title;
			if ( title == string.Empty )
				title = "Unknown Title";

			string year = string.Empty;
			if ( cd.Year != string.Empty )
				year = cd.Year + " / ";

			// For example, artist "X", year "1999", title "Y" and 12 tracks give "X / 1999 / Y (12
			// Tracks)"; an empty year drops the middle segment.
			this.lbResult.Text = string.Format( "{0} / {1}{2} ({3} Tracks)", artist, year, title, cd.Tracks.Count );
			this.lbResult.Enabled = true;
			// Enabling the link and storing the CD here is what lets lbResult_LinkClicked read
			// CDEntry.
			mFilter.CDEntry = cd;
			mFilter.OnChanged();
		}

		/// <summary>
		/// Shared by both drop buttons: only file drops get the Copy effect, and any other data
		/// keeps the default effect, so it cannot be dropped.
		/// </summary>
		private void btnDropName_DragEnter(object sender, DragEventArgs e)
		{
			if ( e.Data.GetDataPresent(DataFormats.FileDrop) )
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// Switches to full-text search, then takes keywords from each dropped file's name without
		/// extension. The Hashtable gives fast duplicate checks, and the ArrayList keeps the words
		/// in first-seen order.
		/// </summary>
		private void btnDropName_DragDrop(object sender, DragEventArgs e)
		{
			this.rbSearchFreeText.Checked = true;

			string [] ary = (string []) e.Data.GetData(DataFormats.FileDrop);
			Hashtable words = new Hashtable();
			ArrayList words2 = new ArrayList();
			foreach ( string fullname in ary )
			{
				string fn = System.IO.Path.GetFileNameWithoutExtension( fullname );
				string [] sFileWords = getFileNameKeyWords( fn );
				if ( sFileWords == null )
					continue;

				foreach ( string w in sFileWords )
				{
					if ( !words.ContainsKey( w ) )
					{
						words2.Add( w );
						words[ w ] = 1;
					}
				}
			}

			// Appends to the existing text; joinWords leaves a trailing separator, so a later
			// append stays separated.
			tbSearch.Text += joinWords( " ", words2 );
		}

		/// <summary>
		/// Case-insensitive match of Str against any of the given strings.
		/// </summary>
		private static bool isStringEqual( string Str, params string[] Strings )
		{
			foreach( string astr in Strings )
			{
				if ( string.Compare( Str, astr, true ) == 0 )
					return true;
			}

			return false;
		}

		/// <summary>
		/// For artist and album, and for title only in full-text mode, the ID3v2 value is preferred
		/// over ID3v1. Returns an empty array when neither tag exists. Any failure is rethrown as
		/// an ApplicationException naming the path.
		/// </summary>
		private string [] getId3KeyWords( string pFullPath )
		{
			try
			{
				ID3Tag v1 = ID3v1Tag.ReadTag( pFullPath );
				ID3Tag v2 = ID3v2Tag.ReadTag( pFullPath );

				if ( v1 == null && v2 == null ) 
					return new string[] {};

				string sAll = string.Empty;

				if ( v2 != null && v2.HasArtist )
					sAll += v2.Artist + " ";
				else if ( v1 != null && v1.HasArtist )
					sAll += v1.Artist + " ";

				if ( v2 != null && v2.HasAlbum )
					sAll += v2.Album + " ";
				else if ( v1 != null && v1.HasAlbum )
					sAll += v1.Album + " ";

				if ( rbSearchFreeText.Checked )
				{
					if ( v2 != null && v2.HasTitle )
						sAll += v2.Title + " ";
					else if ( v1 != null && v1.HasTitle )
						sAll += v1.Title + " ";
				}

				return extractWords( sAll ); 
			}
			catch ( System.Exception exc )
			{
				throw new ApplicationException( "Cannot extract mp3 words for: " + pFullPath, exc );
			}
		}

		/// <summary>
		/// A file that fails is reported and skipped, so the remaining files still contribute.
		/// Unlike the name drop, the search mode is left unchanged.
		/// </summary>
		private void btnDropTag_DragDrop(object sender, DragEventArgs e)
		{
			string [] ary = (string []) e.Data.GetData(DataFormats.FileDrop);
			Hashtable words = new Hashtable();
			ArrayList words2 = new ArrayList();
			foreach ( string fullname in ary )
			{
				string [] sFileWords = null;
				try 
				{
					sFileWords = getId3KeyWords( fullname );
				}
				catch ( System.Exception exc2 )
				{
					showError( exc2.Message );
					continue;
				}

				foreach ( string w in sFileWords )
				{
					if ( !words.ContainsKey( w ) )
					{
						words2.Add( w );
						words[ w ] = 1;
					}
				}
			}

			tbSearch.Text += joinWords( " ", words2 );
		}

		/// <summary>
		/// Uses only non-folder rename items with a .MP3 extension, checked case-insensitively, and
		/// silently skips files whose tags cannot be read. Unlike the drop handlers, it replaces
		/// the search text instead of appending.
		/// </summary>
		private void btnDropTag_Click(object sender, System.EventArgs e)
		{
			if ( mFilter.FilterApplyContext.RenameInfo == null || mFilter.FilterApplyContext.RenameInfo.RenameItemList.Count == 0 )
			{
				showError( "Rename List is empty" );
				return;
			}

			// extract info from mp3 files
			Hashtable words = new Hashtable();
			ArrayList words2 = new ArrayList();
			foreach ( SeldaVio.MFR.Items.IRenameItem ri in mFilter.FilterApplyContext.RenameInfo.RenameItemList )
			{
				if ( ri.IsFolder || System.IO.Path.GetExtension( ri.FullName ).ToUpper() != ".MP3" )
					continue;

				string [] sFileWords = null;
				try 
				{
					sFileWords = getId3KeyWords( ri.FullPath );
				}
				catch 
				{
					continue;
				}

				foreach ( string w in sFileWords )
				{
					if ( !words.ContainsKey( w ) )
					{
						words2.Add( w );
						words[ w ] = 1;
					}
				}

				// Stops after the file that brings the unique word count to five or more.
				if ( words2.Count >= 5 ) 
					break;
			}

			// The last file read may add several words, so the list is trimmed to its first five.
			if ( words2.Count > 5 )
				words2.RemoveRange( 5, words2.Count-5 );

			tbSearch.Text = joinWords( " ", words2 );
		}

		private string joinWords( string sep, ArrayList al )
		{
			// For example, ["A","B"] with " " gives "A B ", including the trailing separator.
			string [] ary = (string []) al.ToArray( typeof( string ) );
			return string.Join( sep, ary ) + sep;
		}

		private string [] getFileNameKeyWords( string FileName )
		{
			return extractWords( FileName );
		}

		/// <summary>
		/// Splits on spaces and the listed punctuation, then drops tokens of one character or less,
		/// stop words and numeric tokens, and upper-cases the rest. For example, "The_Beatles -
		/// Help!" gives "BEATLES" and "HELP". Upper-casing makes the callers' duplicate checks
		/// case-insensitive.
		/// </summary>
		private string[] extractWords( string s )
		{
			string[] sWordsRaw = s.Split( new char[] {' ', '_', '-',  ',',  '.', '&', '/', '\\', '(', ')', '!', '<', '>', '?'} );
			ArrayList a = new ArrayList( sWordsRaw.Length );
			foreach ( string w in sWordsRaw )
			{
				if ( w.Length <= 1 )
					continue;

				if ( isStringEqual( w, "and", "or", "the", "in", "of", "mp3", "on", "to", "for", "an", "disc", "cd", "track" ) )
					continue;

				if ( FilterUtils.IsNumeric( w ) )
					continue;

				a.Add( w.ToUpper() );
			}

			return (string []) a.ToArray( typeof( string ) );
		}

		/// <summary>
		/// Same word gathering as the name drop, but over the whole rename list with a five-word
		/// limit, and the search text is replaced.
		/// </summary>
		private void btnDropName_Click(object sender, System.EventArgs e)
		{
			if ( mFilter.FilterApplyContext.RenameInfo == null || mFilter.FilterApplyContext.RenameInfo.RenameItemList.Count == 0 )
			{
				showError( "Rename List is empty" );
				return;
			}

			rbSearchFreeText.Checked = true;

			// extract keywords
			Hashtable words = new Hashtable();
			ArrayList words2 = new ArrayList();
			foreach ( SeldaVio.MFR.Items.IRenameItem ri in mFilter.FilterApplyContext.RenameInfo.RenameItemList )
			{
				string fn = System.IO.Path.GetFileNameWithoutExtension( ri.FullPath );
				string [] sFileWords = getFileNameKeyWords( fn );
				if ( sFileWords == null )
					continue;

				foreach ( string w in sFileWords )
				{
					if ( !words.ContainsKey( w ) )
					{
						words2.Add( w );
						words[ w ] = 1;
					}
				}

				if ( words.Count >= 5 ) 
					break;
			}

			if ( words2.Count > 5 )
				words2.RemoveRange( 5, words2.Count-5 );

			tbSearch.Text = joinWords( " ", words2 );
		}

		/// <summary>
		/// CDEntry is set only by a successful search, which is also what enables this link. Tracks
		/// are numbered from 1 in list order.
		/// </summary>
		private void lbResult_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string msg = string.Empty;
			msg += "Artist: " + mFilter.CDEntry.Artist + "\n";
			msg += "Album: " + mFilter.CDEntry.Title + "\n";
			msg += "Year: " + mFilter.CDEntry.Year + "\n";
			msg += "Genre: " + mFilter.CDEntry.Genre + "\n"; 
			msg += "FreeDB Disc ID: " + mFilter.CDEntry.Discid + "\n";
			msg += "Tracks: " + mFilter.CDEntry.Tracks.Count + "\n\n";
			int i = 0;
			foreach ( Freedb.Track t in mFilter.CDEntry.Tracks )
			{
				i++;
				msg += i.ToString() + ". " + t.Title + "\n";
			}

			MessageBox.Show( this, msg, "Album Details" );
		}

		private void cbDefault_CheckedChanged(object sender, System.EventArgs e)
		{
			// Default and the explicit versions exclude each other; clearing cbV1 and cbV2 fires
			// their own handlers, which also call SyncFilter.
			if ( cbDefault.Checked )
			{
				cbV1.Checked = false;
				cbV2.Checked = false;
			}
			SyncFilter();
		}

		private void cbV2_CheckedChanged(object sender, System.EventArgs e)
		{
			// Shared by cbV1 and cbV2, so checking either version clears Default.
			if ( ((CheckBox) sender).Checked )
				cbDefault.Checked = false;
			SyncFilter();
		}
	}
}
