/*
 * A WinForms editor bound to one AudioTagSetterFilter. SyncUI copies the filter's fields into the
 * controls when the handle is created and after a tag is loaded. Every control change runs
 * FieldChanged, which calls SyncFilter; SyncFilter copies all controls back into the filter and
 * raises OnChanged. A three-state check box maps to FieldState, with the grayed state meaning
 * "only if empty". The file-drop button fills the filter from a file's tag read with TagLib,
 * either from a dragged file or from the first item of the rename list.
 */
using System;
using System.Windows.Forms;
using ID3Sharp;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using SeldaVio.MFR.Format;

namespace SeldaVio.MFR.Filters.Filters.Audio.AudioTagSetterFilter
{
	public class AudioTagSetterFilterEditor : UserControl
	{
		private IContainer components;
		private AudioTagSetterFilter mFilter;
		/// <summary>
		/// Set while SyncUI writes controls, so the change events it fires do not copy half-updated
		/// control values back into the filter.
		/// </summary>
		private bool mBlockSyncFilter;
		private ComboBox comboGenre;
		private CheckBox cbTrack;
		private CheckBox cbArtist;
		private CheckBox cbTitle;
		private CheckBox cbAlbum;
		private CheckBox cbYear;
		private CheckBox cbGenre;
		private CheckBox cbComment;
		private NumericUpDown spinYear;
		private NumericUpDown spinTrack;
		private FormatEditor tbAlbum;
		private FormatEditor tbComment;
		private FormatEditor tbTitle;
		private FormatEditor tbArtist;
		private CheckBox cbAutoIncTrack;
		private Button btnFileDrop;
		private PictureBox pictureBox1;
		private Label label1;
		private PictureBox pictureBox2;
		private Label label2;
		private ImageList IML;

		public AudioTagSetterFilterEditor()
		{
			InitializeComponent();
		}

		public AudioTagSetterFilterEditor(AudioTagSetterFilter f) : this()
		{
			mFilter = f;

			// The empty entry lets the user clear the genre; the list comes from ID3Genre.Genres
			// and is sorted.
			comboGenre.Items.Add(String.Empty);
			comboGenre.Items.AddRange(GetGenres().ToArray());
			comboGenre.Sorted = true;
		}

		public static IEnumerable<string> GetGenres()
		{
			return ID3Genre.Genres;
		}

		/// <summary>
		/// The controls are filled only once a handle exists, so this editor depends on mFilter
		/// having been set by the constructor that takes a filter.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			SyncUI();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AudioTagSetterFilterEditor));
			IML = new ImageList(components);
			cbTrack = new CheckBox();
			cbArtist = new CheckBox();
			cbTitle = new CheckBox();
			cbAlbum = new CheckBox();
			cbYear = new CheckBox();
			cbGenre = new CheckBox();
			cbComment = new CheckBox();
			spinYear = new NumericUpDown();
			comboGenre = new ComboBox();
			spinTrack = new NumericUpDown();
			tbArtist = new FormatEditor();
			tbTitle = new FormatEditor();
			tbAlbum = new FormatEditor();
			tbComment = new FormatEditor();
			cbAutoIncTrack = new CheckBox();
			btnFileDrop = new Button();
			pictureBox1 = new PictureBox();
			label1 = new Label();
			pictureBox2 = new PictureBox();
			label2 = new Label();
			((ISupportInitialize)(spinYear)).BeginInit();
			((ISupportInitialize)(spinTrack)).BeginInit();
			((ISupportInitialize)(pictureBox1)).BeginInit();
			((ISupportInitialize)(pictureBox2)).BeginInit();
			SuspendLayout();
			// 
			// IML
			// 
			IML.ImageStream = (ImageListStreamer) (resources.GetObject("IML.ImageStream"));
			IML.TransparentColor = Color.Blue;
			IML.Images.SetKeyName(0, "");
			// 
			// cbTrack
			// 
			cbTrack.Location = new Point(8, 40);
			cbTrack.Name = "cbTrack";
			cbTrack.Size = new Size(136, 24);
			cbTrack.TabIndex = 5;
			cbTrack.Text = "Set track number:";
			cbTrack.ThreeState = true;
			cbTrack.CheckStateChanged += FieldChanged;
			// 
			// cbArtist
			// 
			cbArtist.Location = new Point(8, 64);
			cbArtist.Name = "cbArtist";
			cbArtist.Size = new Size(136, 24);
			cbArtist.TabIndex = 8;
			cbArtist.Text = "Set performer(s):";
			cbArtist.ThreeState = true;
			cbArtist.CheckStateChanged += FieldChanged;
			// 
			// cbTitle
			// 
			cbTitle.Location = new Point(8, 88);
			cbTitle.Name = "cbTitle";
			cbTitle.Size = new Size(136, 24);
			cbTitle.TabIndex = 10;
			cbTitle.Text = "Set title:";
			cbTitle.ThreeState = true;
			cbTitle.CheckStateChanged += FieldChanged;
			// 
			// cbAlbum
			// 
			cbAlbum.Location = new Point(8, 112);
			cbAlbum.Name = "cbAlbum";
			cbAlbum.Size = new Size(136, 24);
			cbAlbum.TabIndex = 12;
			cbAlbum.Text = "Set album:";
			cbAlbum.ThreeState = true;
			cbAlbum.CheckStateChanged += FieldChanged;
			// 
			// cbYear
			// 
			cbYear.Location = new Point(8, 136);
			cbYear.Name = "cbYear";
			cbYear.Size = new Size(136, 24);
			cbYear.TabIndex = 14;
			cbYear.Text = "Set year:";
			cbYear.ThreeState = true;
			cbYear.CheckStateChanged += FieldChanged;
			// 
			// cbGenre
			// 
			cbGenre.Location = new Point(8, 160);
			cbGenre.Name = "cbGenre";
			cbGenre.Size = new Size(136, 24);
			cbGenre.TabIndex = 16;
			cbGenre.Text = "Set genre(s):";
			cbGenre.ThreeState = true;
			cbGenre.CheckStateChanged += FieldChanged;
			// 
			// cbComment
			// 
			cbComment.Location = new Point(8, 184);
			cbComment.Name = "cbComment";
			cbComment.Size = new Size(136, 24);
			cbComment.TabIndex = 18;
			cbComment.Text = "Set comment:";
			cbComment.ThreeState = true;
			cbComment.CheckStateChanged += FieldChanged;
			// 
			// spinYear
			// 
			spinYear.Location = new Point(144, 136);
			spinYear.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			spinYear.Name = "spinYear";
			spinYear.Size = new Size(80, 20);
			spinYear.TabIndex = 15;
			spinYear.Value = new decimal(new int[] {
            2004,
            0,
            0,
            0});
			spinYear.ValueChanged += FieldChanged;
			spinYear.KeyUp += spinYear_KeyUp;
			// 
			// comboGenre
			// 
			comboGenre.Location = new Point(144, 160);
			comboGenre.Name = "comboGenre";
			comboGenre.Size = new Size(216, 21);
			comboGenre.TabIndex = 17;
			comboGenre.SelectedIndexChanged += FieldChanged;
			comboGenre.TextChanged += FieldChanged;
			// 
			// spinTrack
			// 
			spinTrack.Location = new Point(144, 40);
			spinTrack.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			spinTrack.Name = "spinTrack";
			spinTrack.Size = new Size(80, 20);
			spinTrack.TabIndex = 6;
			spinTrack.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			spinTrack.ValueChanged += FieldChanged;
			spinTrack.KeyUp += spinYear_KeyUp;
			// 
			// tbArtist
			// 
			tbArtist.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
			                   | AnchorStyles.Right);
			tbArtist.FormatString = "";
			tbArtist.Location = new Point(144, 64);
			tbArtist.MultiLine = false;
			tbArtist.Name = "tbArtist";
			tbArtist.Size = new Size(368, 24);
			tbArtist.TabIndex = 9;
			tbArtist.FormatStringChanged += FieldChanged;
			// 
			// tbTitle
			// 
			tbTitle.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
			                  | AnchorStyles.Right);
			tbTitle.FormatString = "";
			tbTitle.Location = new Point(144, 88);
			tbTitle.MultiLine = false;
			tbTitle.Name = "tbTitle";
			tbTitle.Size = new Size(368, 24);
			tbTitle.TabIndex = 11;
			tbTitle.FormatStringChanged += FieldChanged;
			// 
			// tbAlbum
			// 
			tbAlbum.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
			                  | AnchorStyles.Right);
			tbAlbum.FormatString = "";
			tbAlbum.Location = new Point(144, 112);
			tbAlbum.MultiLine = false;
			tbAlbum.Name = "tbAlbum";
			tbAlbum.Size = new Size(368, 24);
			tbAlbum.TabIndex = 13;
			tbAlbum.FormatStringChanged += FieldChanged;
			// 
			// tbComment
			// 
			tbComment.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
			                    | AnchorStyles.Right);
			tbComment.FormatString = "";
			tbComment.Location = new Point(144, 184);
			tbComment.MultiLine = false;
			tbComment.Name = "tbComment";
			tbComment.Size = new Size(368, 24);
			tbComment.TabIndex = 19;
			tbComment.FormatStringChanged += FieldChanged;
			// 
			// cbAutoIncTrack
			// 
			cbAutoIncTrack.Location = new Point(232, 40);
			cbAutoIncTrack.Name = "cbAutoIncTrack";
			cbAutoIncTrack.Size = new Size(120, 20);
			cbAutoIncTrack.TabIndex = 7;
			cbAutoIncTrack.Text = "Auto-increment";
			cbAutoIncTrack.CheckedChanged += FieldChanged;
			// 
			// btnFileDrop
			// 
			btnFileDrop.AllowDrop = true;
			btnFileDrop.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
			                      | AnchorStyles.Right);
			btnFileDrop.BackColor = SystemColors.Control;
			btnFileDrop.FlatStyle = FlatStyle.Flat;
			btnFileDrop.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point,
			                            ((Byte) (177)));
			btnFileDrop.Location = new Point(8, 8);
			btnFileDrop.Name = "btnFileDrop";
			btnFileDrop.Size = new Size(504, 26);
			btnFileDrop.TabIndex = 4;
			btnFileDrop.Text = "Push or drag an audio file here to use it's tag";
			btnFileDrop.UseVisualStyleBackColor = false;
			btnFileDrop.Click += btnFileDrop_Click;
			btnFileDrop.DragDrop += lblFileDrop_DragDrop;
			btnFileDrop.DragEnter += lblFileDrop_DragEnter;
			// 
			// pictureBox1
			// 
			pictureBox1.Image = (Image) (resources.GetObject("pictureBox1.Image"));
			pictureBox1.Location = new Point(11, 217);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new Size(16, 16);
			pictureBox1.TabIndex = 36;
			pictureBox1.TabStop = false;
			// 
			// label1
			// 
			label1.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
			                 | AnchorStyles.Right);
			label1.Location = new Point(27, 211);
			label1.Name = "label1";
			label1.Size = new Size(465, 32);
			label1.TabIndex = 35;
			label1.Text = "Use the ';' character as seperator to input multiple values in relevnt fields.";
			label1.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// pictureBox2
			// 
			pictureBox2.Image = (Image) (resources.GetObject("pictureBox2.Image"));
			pictureBox2.Location = new Point(11, 242);
			pictureBox2.Name = "pictureBox2";
			pictureBox2.Size = new Size(16, 16);
			pictureBox2.TabIndex = 38;
			pictureBox2.TabStop = false;
			// 
			// label2
			// 
			label2.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
			                 | AnchorStyles.Right);
			label2.Location = new Point(27, 236);
			label2.Name = "label2";
			label2.Size = new Size(465, 32);
			label2.TabIndex = 37;
			label2.Text = "Set check box to grayed state to set value only if empty.";
			label2.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// AudioTagSetterFilterEditor
			// 
			AutoScroll = true;
			BackColor = SystemColors.Window;
			Controls.Add(pictureBox2);
			Controls.Add(label2);
			Controls.Add(pictureBox1);
			Controls.Add(label1);
			Controls.Add(btnFileDrop);
			Controls.Add(cbAutoIncTrack);
			Controls.Add(tbComment);
			Controls.Add(tbAlbum);
			Controls.Add(tbTitle);
			Controls.Add(tbArtist);
			Controls.Add(spinTrack);
			Controls.Add(comboGenre);
			Controls.Add(spinYear);
			Controls.Add(cbComment);
			Controls.Add(cbGenre);
			Controls.Add(cbYear);
			Controls.Add(cbAlbum);
			Controls.Add(cbTitle);
			Controls.Add(cbArtist);
			Controls.Add(cbTrack);
			Name = "AudioTagSetterFilterEditor";
			Size = new Size(520, 268);
			((ISupportInitialize)(spinYear)).EndInit();
			((ISupportInitialize)(spinTrack)).EndInit();
			((ISupportInitialize)(pictureBox1)).EndInit();
			((ISupportInitialize)(pictureBox2)).EndInit();
			ResumeLayout(false);
		}

		//
		// Logic
		//

		private FieldState CheckStateToFieldState(CheckState s)
		{
			// Checked maps to Enabled, Indeterminate (grayed) to EnabledIfEmpty, and anything else
			// to Disabled; FieldStateToCheckState below is its exact inverse.
			if (s == CheckState.Checked)
				return FieldState.Enabled;

			if (s == CheckState.Indeterminate)
				return FieldState.EnabledIfEmpty;

			return FieldState.Disabled;
		}

		private CheckState FieldStateToCheckState(FieldState s)
		{
			if (s == FieldState.Enabled)
				return CheckState.Checked;

			if (s == FieldState.EnabledIfEmpty)
				return CheckState.Indeterminate;

			return CheckState.Unchecked;
		}

		private void SyncUI()
		{
			mBlockSyncFilter = true;

			cbTrack.CheckState = FieldStateToCheckState(mFilter.TrackNumState);
			cbArtist.CheckState = FieldStateToCheckState(mFilter.ArtistState);
			cbTitle.CheckState = FieldStateToCheckState(mFilter.TitleState);
			cbAlbum.CheckState = FieldStateToCheckState(mFilter.AlbumState);
			cbYear.CheckState = FieldStateToCheckState(mFilter.YearState);
			cbGenre.CheckState = FieldStateToCheckState(mFilter.GenreState);
			cbComment.CheckState = FieldStateToCheckState(mFilter.CommentState);

			spinTrack.Value = mFilter.TrackNum;
			spinYear.Value = mFilter.Year;
			comboGenre.Text = mFilter.Genre;
			tbArtist.FormatString = mFilter.Artist;
			tbTitle.FormatString = mFilter.Title;
			tbAlbum.FormatString = mFilter.Album;
			tbComment.FormatString = mFilter.Comment;
			cbAutoIncTrack.Checked = mFilter.AutoIncTrack;

			mBlockSyncFilter = false;
		}

		/// <summary>
		/// Copies every control at once, not just the one that changed, then tells the filter it
		/// has changed.
		/// </summary>
		private void SyncFilter()
		{
			if (mBlockSyncFilter)
				return;

			mFilter.TrackNumState = CheckStateToFieldState(cbTrack.CheckState);
			mFilter.ArtistState = CheckStateToFieldState(cbArtist.CheckState);
			mFilter.TitleState = CheckStateToFieldState(cbTitle.CheckState);
			mFilter.AlbumState = CheckStateToFieldState(cbAlbum.CheckState);
			mFilter.YearState = CheckStateToFieldState(cbYear.CheckState);
			mFilter.GenreState = CheckStateToFieldState(cbGenre.CheckState);
			mFilter.CommentState = CheckStateToFieldState(cbComment.CheckState);

			mFilter.TrackNum = (int) spinTrack.Value;
			mFilter.Year = (int) spinYear.Value;
			mFilter.Genre = comboGenre.Text;
			mFilter.Artist = tbArtist.Text;
			mFilter.Title = tbTitle.Text;
			mFilter.Album = tbAlbum.Text;
			mFilter.Comment = tbComment.Text;
			mFilter.AutoIncTrack = cbAutoIncTrack.Checked;

			mFilter.OnChanged();
		}

		private void spinYear_KeyUp(object sender, KeyEventArgs e)
		{
			spinYear.Value.ToString();
		}

		private void FieldChanged(object sender, EventArgs e)
		{
			SyncFilter();
		}

		private void lblFileDrop_DragEnter(object sender, DragEventArgs e)
		{
			//any files dragged
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
		}

		/// <summary>
		/// Tries an ID3v2 tag first and then ID3v1; read exceptions are swallowed, and null means
		/// neither version could be read.
		/// </summary>
		private ID3Tag getFileTag(string pFullPath)
		{
			ID3Tag rc = null;

			try
			{
				rc = ID3v2Tag.ReadTag(pFullPath);
				if (rc != null)
					return rc;
			}
			catch
			{
			}

			try
			{
				rc = ID3v1Tag.ReadTag(pFullPath);
				if (rc != null)
					return rc;
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// The filter fields are set directly and SyncUI then blocks SyncFilter, so OnChanged is
		/// raised explicitly at the end.
		/// </summary>
		private void DoMp3Drop(string pFullPath)
		{
			TagLib.File f;
			try
			{
				f = TagLib.File.Create(pFullPath);
			}
			catch (Exception)
			{
				f = null;
			}
			// On an unreadable or possibly corrupt file, warn and leave the filter unchanged.
			if(f == null || f.PossiblyCorrupt)
			{
				MessageBox.Show(this, @"No valid tag in " + pFullPath, @"ID3 Setter Filter", MessageBoxButtons.OK,
				                MessageBoxIcon.Warning);
				return;
			}

			var t = f.Tag;
			// Multiple performers and genres are joined with ';', the separator that the editor's
			// hint text gives for multiple values.
			mFilter.Artist = string.Join(";", t.Performers);
			mFilter.Album = t.Album;
			mFilter.Title = t.Title;
			// A null comment becomes empty, and CRLF becomes a space because the comment editor is
			// single-line.
			mFilter.Comment = (t.Comment??string.Empty).Replace("\r\n", " ");
			// Track 0 means the tag has no track, so the counter falls back to 1.
			if (t.Track != 0)
				mFilter.TrackNum = (int) t.Track;
			else
				mFilter.TrackNum = 1;

			mFilter.Year = (int) t.Year;
			mFilter.Genre = string.Join(";", t.Genres);

			SyncUI();
			mFilter.OnChanged();
		}

		private void lblFileDrop_DragDrop(object sender, DragEventArgs e)
		{
			string[] files = (string[]) e.Data.GetData(DataFormats.FileDrop);

			// Only the first dropped file is used; any others are ignored.
			DoMp3Drop(files[0]);
		}

		private void btnFileDrop_Click(object sender, EventArgs e)
		{
			// Without a rename list, or with an empty one, there is no file to read, so a warning
			// is shown instead.
			if (mFilter.FilterApplyContext.RenameInfo != null &&
			    mFilter.FilterApplyContext.RenameInfo.RenameItemList.Count > 0)
				DoMp3Drop(mFilter.FilterApplyContext.RenameInfo.RenameItemList.GetItem(0).FullPath);
			else

				MessageBox.Show(this, @"Rename List is empty", @"ID3 Setter Filter", MessageBoxButtons.OK,
				                MessageBoxIcon.Warning);
		}
	}
}
