/*
 * Settings panel for a FreeDbFilter: six check boxes mirror the filter's Set* flags, and a keyword
 * box drives a FreeDB album search. Keywords are typed, taken from dropped files' names or tags,
 * or collected from the filter's rename list, then uppercased and deduplicated. A search goes
 * through FreeDbSearcher, the user picks one album in AlbumSelectForm, and the chosen CDEntry is
 * stored on the filter before OnChanged is raised. SyncUI runs when the handle is created, so the
 * filter must be passed in through the one-argument constructor before the control is shown.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

// MFR stuff
using SeldaVio.MFR.Items;
using System.Collections.Generic;
using Freedb;

namespace SeldaVio.MFR.Filters.Filters.Audio.FreeDbFilter
{
	public class FreeDbFilterEditor : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblTitle;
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
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button btnSearch;

		#region Initialization
		public FreeDbFilterEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Read by SyncUI as soon as the handle exists and by every handler, so it has to be set
		/// through the one-argument constructor.
		/// </summary>
		private FreeDbFilter mFilter;

		public FreeDbFilterEditor(FreeDbFilter f)
			: this()
		{
			// Initialize
			mFilter = f;
		}

		/// <summary>
		/// Checkbox state is loaded here rather than in the constructor, so the boxes show the
		/// filter's flags once the control is actually created.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Update
			SyncUI();
		}
		#endregion

		#region Finalization
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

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
			this.btnDropName.Location = new System.Drawing.Point(347, 8);
			this.btnDropName.Name = "btnDropName";
			this.btnDropName.Size = new System.Drawing.Size(125, 56);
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
			this.btnDropTag.Location = new System.Drawing.Point(222, 8);
			this.btnDropTag.Name = "btnDropTag";
			this.btnDropTag.Size = new System.Drawing.Size(119, 56);
			this.btnDropTag.TabIndex = 2;
			this.btnDropTag.Text = "Push or drag an audio file(s) here to use it\'s tag";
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
			this.gbFields.Controls.Add(this.cbTrackNum);
			this.gbFields.Controls.Add(this.cbGenre);
			this.gbFields.Controls.Add(this.cbYear);
			this.gbFields.Controls.Add(this.cbTitle);
			this.gbFields.Controls.Add(this.cbAlbum);
			this.gbFields.Controls.Add(this.cbArtist);
			this.gbFields.Location = new System.Drawing.Point(8, 168);
			this.gbFields.Name = "gbFields";
			this.gbFields.Size = new System.Drawing.Size(464, 45);
			this.gbFields.TabIndex = 8;
			this.gbFields.TabStop = false;
			this.gbFields.Text = "ID3 fields to set:";
			// 
			// cbTrackNum
			// 
			this.cbTrackNum.Location = new System.Drawing.Point(320, 19);
			this.cbTrackNum.Name = "cbTrackNum";
			this.cbTrackNum.Size = new System.Drawing.Size(64, 20);
			this.cbTrackNum.TabIndex = 9;
			this.cbTrackNum.Text = "Track#";
			this.cbTrackNum.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// cbGenre
			// 
			this.cbGenre.Location = new System.Drawing.Point(248, 19);
			this.cbGenre.Name = "cbGenre";
			this.cbGenre.Size = new System.Drawing.Size(64, 20);
			this.cbGenre.TabIndex = 8;
			this.cbGenre.Text = "Genre";
			this.cbGenre.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// cbYear
			// 
			this.cbYear.Location = new System.Drawing.Point(192, 19);
			this.cbYear.Name = "cbYear";
			this.cbYear.Size = new System.Drawing.Size(56, 20);
			this.cbYear.TabIndex = 7;
			this.cbYear.Text = "Year";
			this.cbYear.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// cbTitle
			// 
			this.cbTitle.Location = new System.Drawing.Point(136, 19);
			this.cbTitle.Name = "cbTitle";
			this.cbTitle.Size = new System.Drawing.Size(56, 20);
			this.cbTitle.TabIndex = 6;
			this.cbTitle.Text = "Title";
			this.cbTitle.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// cbAlbum
			// 
			this.cbAlbum.Location = new System.Drawing.Point(72, 19);
			this.cbAlbum.Name = "cbAlbum";
			this.cbAlbum.Size = new System.Drawing.Size(68, 20);
			this.cbAlbum.TabIndex = 5;
			this.cbAlbum.Text = "Album";
			this.cbAlbum.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// cbArtist
			// 
			this.cbArtist.Location = new System.Drawing.Point(8, 19);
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
			this.label1.Location = new System.Drawing.Point(24, 216);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(448, 25);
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
			this.pictureBox1.Location = new System.Drawing.Point(8, 221);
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
			this.Size = new System.Drawing.Size(480, 255);
			this.gbFields.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// True while SyncUI writes the check boxes. Each Checked assignment fires CheckedChanged,
		/// which calls SyncFilter; without this flag the first assignment would copy half-updated
		/// box states back into the filter and raise OnChanged during a plain load.
		/// </summary>
		bool mBlockSyncFilter = false;

		private void SyncUI()
		{
			mBlockSyncFilter = true;

			// Set tag fields
			cbTrackNum.Checked = mFilter.SetTrack;
			cbArtist.Checked = mFilter.SetArtist;
			cbTitle.Checked = mFilter.SetTitle;
			cbAlbum.Checked = mFilter.SetAlbum;
			cbYear.Checked = mFilter.SetYear;
			cbGenre.Checked = mFilter.SetGenre;

			mBlockSyncFilter = false;
		}
		/// <summary>
		/// Copies all six boxes into the filter at once, whichever box changed, and then notifies
		/// listeners through OnChanged.
		/// </summary>
		private void SyncFilter()
		{
			// Leave if syncing temporary disabled
			if (mBlockSyncFilter)
				return;

			// Update album fields
			mFilter.SetTrack = cbTrackNum.Checked;
			mFilter.SetArtist = cbArtist.Checked;
			mFilter.SetTitle = cbTitle.Checked;
			mFilter.SetAlbum = cbAlbum.Checked;
			mFilter.SetYear = cbYear.Checked;
			mFilter.SetGenre = cbGenre.Checked;

			// Notify
			mFilter.OnChanged();
		}
		private void FieldChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}

        private void showError(string msg)
        {
            MessageBox.Show(this, msg, "FreeDB Filter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Returns null after showing a message when the text is empty, the search throws or
        /// nothing matches. It also returns null, with no message, when the album dialog is
        /// cancelled. Splitting on single spaces means two spaces in a row produce an empty word,
        /// which is passed to the searcher as well.
        /// </summary>
        private CDEntry performSearch()
        {
            // Get text = keywords

            string r_text = tbSearch.Text;
            if (r_text.Length == 0)
            {
                showError("At least on keyword must be entered.");
                return null;
            }

            string[] r_words = r_text.Split(' ');

            FreeDbSearcher fds = new FreeDbSearcher();

            CDEntry[] cds;

            try
            {
                // Do search
                if (rbSearchArtistAlbum.Checked)
                    cds = fds.SearchArtistAlbum(r_words);
                else
                    cds = fds.SearchFullText(r_words);

            }
            catch (Exception exc)
            {
                showError("Search in FreeDB failed: " + exc.Message);
                return null;
            }

            // Check results
            if (cds.Length == 0)
            {
                showError("No matching titles found");
                return null;
            }

            // Select best CD
            AlbumSelectForm asf = new AlbumSelectForm(cds);
            asf.Icon = ParentForm.Icon;

            if (asf.ShowDialog() == DialogResult.Cancel)
                return null;

            return asf.SelectedCd;
		}

		/// <summary>
		/// The search blocks the UI thread, so the button is disabled and DoEvents lets the
		/// disabled state and scroll reset paint first. Example label: artist "A", year "1999",
		/// title "T" with 12 tracks gives "A / 1999 / T (12 Tracks)". An empty year drops its part,
		/// giving "A / T (12 Tracks)".
		/// </summary>
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
            btnSearch.Enabled = false;
            AutoScrollPosition = new System.Drawing.Point(0, 0);
            Application.DoEvents();
            CDEntry cd = performSearch();
            btnSearch.Enabled = true;

            AutoScrollPosition = new System.Drawing.Point(0, 0);

            if (cd == null)
                return;

            // Print results
            string a = cd.Artist;
            if (a == string.Empty) a = "Unknown Artist";
            string t = cd.Title;
            if (t == string.Empty) t = "Unknown Title";
            string y = string.Empty;
            if (cd.Year != string.Empty)
                y = cd.Year + " / ";

            lbResult.Text = String.Format("{0} / {1}{2} ({3} Tracks)",
                a, y, t, cd.Tracks.Count);

            lbResult.Enabled = true;

            // Update filter
            mFilter.CDEntry = cd;
            mFilter.OnChanged();
        }

        /// <summary>
        /// Shared by both drop buttons. Only file drops get the Copy effect; any other data keeps
        /// the default effect, so it cannot be dropped.
        /// </summary>
        private void btnDropName_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Switches to all-fields search, because file names rarely split cleanly into artist and
        /// album. Words are deduplicated across all dropped files, but not against text already in
        /// the box, and are appended after it.
        /// </summary>
        private void btnDropName_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            rbSearchFreeText.Checked = true;
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            Hashtable strings = new Hashtable();
            ArrayList sl = new ArrayList();
            foreach (string file in files)
            {
                // Divide the file name into words
                string[] words = getFileNameKeyWords(System.IO.Path.GetFileNameWithoutExtension(file));
                if (words != null)
                    foreach (string w in words)
                        if (!strings.ContainsKey(w))
                        {
                            sl.Add(w);
                            strings[w] = null;
                        }
            }
            // Append to current list
            tbSearch.Text += joinWords(" ", sl);
		}
		/// <summary>
		/// Case-insensitive match of Str against any of the given strings; an empty list gives
		/// false.
		/// </summary>
		static bool isStringEqual(string Str, params string[] Strings)
		{
			foreach (string s in Strings)
				if (string.Compare(Str, s, true) == 0)
					return true;
			return false;
		}

        /// <summary>
        /// Reads artist and album from the file's tag and adds the title only in all-fields mode. A
        /// file flagged as possibly corrupt yields no words. A null tag value adds nothing, since
        /// concatenating null gives an empty string. Any failure is rethrown with the path, so each
        /// caller decides whether to report it or skip the file.
        /// </summary>
        string[] getId3KeyWords(string pFullPath)
        {

            try
            {
                TagLib.File tag = TagLib.File.Create(pFullPath);
                if (tag.PossiblyCorrupt)
                    return new string[0];

                string s = string.Empty;
                s = s + tag.Tag.FirstPerformer + " ";
                s = s + tag.Tag.Album + " ";
                // Add title if we search in all fields
                if (rbSearchFreeText.Checked)
                    s = s + tag.Tag.Title + " ";
                // Extract
                return extractWords(s);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Cannot extract mp3 words for: " + pFullPath, ex);
            }
        }

        /// <summary>
        /// Unlike the name drop, this keeps the current search mode. A file whose tag cannot be
        /// read is reported and skipped, and the others are still used.
        /// </summary>
        private void btnDropTag_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            Hashtable strings = new Hashtable();
            ArrayList sl = new ArrayList();
            foreach (string file in files)
            {
                string[] words;

                try
                {
                    // Get words
                    words = getId3KeyWords(file);
                }
                catch (Exception ex)
                {
                    showError(ex.Message);
                    continue;
                }

                // Add words if new
                foreach (string w in words)
                    if (!strings.ContainsKey(w))
                    {
                        sl.Add(w);
                        strings[w] = null;
                    }
            }

            // Append to current list
            tbSearch.Text += joinWords(" ", sl);

        }

        /// <summary>
        /// Reads tags from .MP3 items in the rename list, matched case-insensitively, and skips
        /// folders and unreadable files silently. Collection stops once at least five distinct
        /// words exist, and the list is then cut to five. Example: a first file giving 3 words and
        /// a second giving 4 new ones leaves 7, trimmed to the first 5. The result replaces the
        /// box's text.
        /// </summary>
        private void btnDropTag_Click(object sender, EventArgs e)
        {
            if (mFilter.FilterApplyContext.RenameInfo == null || mFilter.FilterApplyContext.RenameInfo.RenameItemList.Count == 0)
            {
                showError("Rename List is empty");
                return;
            }

            Hashtable strings = new Hashtable();
            ArrayList sl = new ArrayList();

            foreach (IRenameItem ri in mFilter.FilterApplyContext.RenameInfo.RenameItemList)
            {
                if (ri.IsFolder)
                    continue;

                if (System.IO.Path.GetExtension(ri.FullName).ToUpper() != ".MP3")
                    continue;

                string[] words;

                try
                {
                    // Get words
                    words = getId3KeyWords(ri.FullPath);
                }
                catch
                {
                    continue;
                }

                // Add words if new
                foreach (string w in words)
                    if (!strings.ContainsKey(w))
                    {
                        sl.Add(w);
                        strings[w] = null;
                    }

                if (sl.Count >= 5)
                    break;
            }

            if (sl.Count > 5)
                sl.RemoveRange(5, sl.Count - 5);

            // Replace current list
            tbSearch.Text = joinWords(" ", sl);

        }

        /// <summary>
        /// Always ends with the separator, so a later append stays separated. ["A","B"] with " "
        /// gives "A B ", and an empty list gives " ".
        /// </summary>
        string joinWords(string sep, ArrayList al)
        {
            string[] s = (string[])al.ToArray(typeof(string));

            return string.Join(sep, s) + sep;
        }

        string[] getFileNameKeyWords(string FileName)
        {
            return extractWords(FileName);
        }

        /// <summary>
        /// Splits on the listed punctuation and drops pieces of one character or less, including
        /// empty ones. It also drops listed filler words in any case and anything
        /// FilterUtils.IsNumeric accepts. Example: "The_Long-Road (Disc 2)" splits into The, Long,
        /// Road, empty, Disc, 2, empty; only LONG and ROAD survive.
        /// </summary>
        string[] extractWords(string s)
        {
            string[] words = s.Split(new char[] { ' ', '_', '-', ',', '.', '&', '/', '\\', '(', ')', '!', '<', '>', '?' });
            ArrayList keyWords = new ArrayList(words.Length);
            foreach (string w in words)
            {
                if (w.Length <= 1)
                    continue;
                if (isStringEqual(w, "and", "or", "the", "in", "of", "mp3", "on", "to", "for", "an", "disc", "cd", "track"))
                    continue;
                if (FilterUtils.IsNumeric(w))
                    continue;
                keyWords.Add(w.ToUpper());
            }
            return (string[])keyWords.ToArray(typeof(string));
        }
        /// <summary>
        /// Uses the names without extension of every rename item, folders included, in all-fields
        /// mode. Collection stops at five or more distinct words, the list is trimmed to five, and
        /// the result replaces the box's text.
        /// </summary>
        private void btnDropName_Click(object sender, EventArgs e)
        {
            if (mFilter.FilterApplyContext.RenameInfo == null || mFilter.FilterApplyContext.RenameInfo.RenameItemList.Count == 0)
            {
                showError("Rename List is empty");
                return;
            }

            // Select magic button
            rbSearchFreeText.Checked = true;

            Hashtable strings = new Hashtable();
            ArrayList sl = new ArrayList();

            foreach (IRenameItem ri in mFilter.FilterApplyContext.RenameInfo.RenameItemList)
            {
                // Divide the file name into words
                string[] words = getFileNameKeyWords(System.IO.Path.GetFileNameWithoutExtension(ri.FullPath));
                if (words != null)
                    foreach (string w in words)
                        if (!strings.ContainsKey(w))
                        {
                            sl.Add(w);
                            strings[w] = null;
                        }
                if (strings.Count >= 5)
                    break;
            }

            if (sl.Count > 5)
                sl.RemoveRange(5, sl.Count - 5);

            // Replace current list
            tbSearch.Text = joinWords(" ", sl);
        }

        /// <summary>
        /// The link is disabled until a search stores a CDEntry, so this reads the filter's entry.
        /// Tracks are listed with their titles, numbered from 1.
        /// </summary>
        private void lbResult_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            string t = string.Empty;

            t = t + "Artist: " + mFilter.CDEntry.Artist + "\n";
            t = t + "Album: " + mFilter.CDEntry.Title + "\n";
            t = t + "Year: " + mFilter.CDEntry.Year + "\n";
            t = t + "Genre: " + mFilter.CDEntry.Genre + "\n";
            t = t + "FreeDB Disc ID: " + mFilter.CDEntry.Discid + "\n";
            t = t + "Tracks: " + mFilter.CDEntry.Tracks.Count + "\n\n";

            int i = 0;
            foreach (Track tr in mFilter.CDEntry.Tracks)
            {
                i++;
                t = t + i.ToString() + ". " + tr.Title + "\n";
            }

            MessageBox.Show(this, t, "Album Details");
        }
	}
}
