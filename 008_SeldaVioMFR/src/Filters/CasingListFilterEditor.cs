/*
 * Keeps a CasingListFilter and its controls in step in both directions: SyncUI copies the filter's
 * path and sentence-start setting into the controls, and SyncFilter copies the controls back and
 * calls OnChanged. mBlockSyncFilter is raised during SyncUI, so the CheckedChanged event fired by
 * setting the checkbox there does not write back state that is only partly updated. A path that is
 * synced, browsed or reloaded goes through VerifyFile, which calls the filter's LoadWords, so
 * checking a file also loads its word list into the filter. linkFile.Enabled doubles as the flag
 * that a file is selected.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Casing List filter's editor.
	/// </summary>
	public class CasingListFilterEditor : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.CheckBox cbUppercase;
		private System.Windows.Forms.LinkLabel linkFile;
		private System.Windows.Forms.OpenFileDialog OpenListDialog;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private CasingListFilter mFilter = null;
		/// <summary>
		/// True only while SyncUI runs; SyncFilter returns at once while it is set.
		/// </summary>
		private bool mBlockSyncFilter = false;
		private System.Windows.Forms.Button btnReload;
		
		/// <summary>
		/// Creates new instance of the CasingListFilterEditor.
		/// </summary>
		public CasingListFilterEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Creates new instance of the CasingListFilterEditor for specified filter.
		/// </summary>
		public CasingListFilterEditor(CasingListFilter f) : this()
		{
			mFilter = f;
			SyncUI();
		}

		#region Designer Generated Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CasingListFilterEditor));
			this.lblTitle = new System.Windows.Forms.Label();
			this.cbUppercase = new System.Windows.Forms.CheckBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.linkFile = new System.Windows.Forms.LinkLabel();
			this.OpenListDialog = new System.Windows.Forms.OpenFileDialog();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.btnReload = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(144, 16);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Casing List file to use: ";
			// 
			// cbUppercase
			// 
			this.cbUppercase.Location = new System.Drawing.Point(8, 32);
			this.cbUppercase.Name = "cbUppercase";
			this.cbUppercase.Size = new System.Drawing.Size(288, 24);
			this.cbUppercase.TabIndex = 4;
			this.cbUppercase.Text = "Always uppercase first letter in sentence";
			this.cbUppercase.CheckedChanged += new System.EventHandler(this.cbUppercase_CheckedChanged);
			// 
			// btnBrowse
			// 
			this.btnBrowse.BackColor = System.Drawing.SystemColors.Control;
			this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnBrowse.Location = new System.Drawing.Point(256, 3);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(24, 23);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// linkFile
			// 
			this.linkFile.AutoSize = true;
			this.linkFile.Enabled = false;
			this.linkFile.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkFile.Location = new System.Drawing.Point(152, 8);
			this.linkFile.Name = "linkFile";
			this.linkFile.Size = new System.Drawing.Size(75, 16);
			this.linkFile.TabIndex = 1;
			this.linkFile.TabStop = true;
			this.linkFile.Text = "[Not Selected]";
			this.linkFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkFile_LinkClicked);
			// 
			// OpenListDialog
			// 
			this.OpenListDialog.DefaultExt = "txt";
			this.OpenListDialog.Filter = "Text Files|*.txt|All Files|*.*";
			this.OpenListDialog.Title = "Select Casing List File";
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.label1.Location = new System.Drawing.Point(24, 99);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 16);
			this.label1.TabIndex = 5;
			this.label1.Text = "Select \'MFRCaser.txt\' for an example Casing List.";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 96);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.TabIndex = 20;
			this.pictureBox1.TabStop = false;
			// 
			// btnReload
			// 
			this.btnReload.BackColor = System.Drawing.SystemColors.Control;
			this.btnReload.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnReload.Location = new System.Drawing.Point(288, 3);
			this.btnReload.Name = "btnReload";
			this.btnReload.Size = new System.Drawing.Size(64, 23);
			this.btnReload.TabIndex = 3;
			this.btnReload.Text = "&Reload";
			this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
			// 
			// CasingListFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.btnReload);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.linkFile);
			this.Controls.Add(this.cbUppercase);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.btnBrowse);
			this.Name = "CasingListFilterEditor";
			this.Size = new System.Drawing.Size(584, 120);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Adjust browse buttons location depending on the file name length.
		/// </summary>
		private void AdjustBrowseButton()
		{
			// The link label autosizes to the path text, so the buttons are moved to sit 5 pixels
			// after it and after each other.
			btnBrowse.Left = linkFile.Left + linkFile.Width + 5;
			btnReload.Left = btnBrowse.Left + btnBrowse.Width + 5;
		}

		/// <summary>
		/// Sets empty file name
		/// </summary>
		private void SetEmpty()
		{
			linkFile.Enabled = false;
			linkFile.Text = "[Not Selected]";
			btnReload.Enabled = false;

			AdjustBrowseButton();
		}

		/// <summary>
		/// Sets file name
		/// </summary>
		/// <param name="path">Path to set.</param>
		private void SetFile(string path)
		{
			linkFile.Text = path;
			linkFile.Enabled = true;
			btnReload.Enabled = true;

			AdjustBrowseButton();

			// needed if called from the VisualPreview
			Application.DoEvents();
		}

		/// <summary>
		/// Sync UI with the filter.
		/// </summary>
		private void SyncUI()
		{
			mBlockSyncFilter = true;
			
			if ((null == mFilter.CasingListPath) ||
				(mFilter.CasingListPath == string.Empty))
			{
				SetEmpty();
			}
			else
			{
				SetFile(mFilter.CasingListPath);
				// If the file fails to read, or is invalid and the user cancels, the link is reset
				// to not selected; the filter's CasingListPath is not changed here.
				if (!VerifyFile(linkFile.Text))
				{
					SetEmpty();
				}
			}

			cbUppercase.Checked = mFilter.AlwaysUppercaseSentenceStart;

			mBlockSyncFilter = false;
		}

		/// <summary>
		/// Sync filter with the UI.
		/// </summary>
		private void SyncFilter()
		{
			if (mBlockSyncFilter)
			{
				return;
			}

			mFilter.AlwaysUppercaseSentenceStart = cbUppercase.Checked;
			// A disabled link means no file is selected, so the path becomes null rather than the
			// "[Not Selected]" label text.
			if (linkFile.Enabled)
			{
				mFilter.CasingListPath = linkFile.Text;
			}
			else
			{
				mFilter.CasingListPath = null;
			}

			mFilter.OnChanged();
		}

		/// <summary>
		/// Verifies if specified file is correct Casing List file.
		/// </summary>
		/// <param name="path">Path to file to check.</param>
		/// <returns>True if file is correct Casing List file.</returns>
		private bool VerifyFile(string path)
		{
			try
			{
				// False means a line failed IsLegalWord. Even if the user presses OK, the filter's
				// list stays null, so its BeforeGroupApply reads the file again, gets false again
				// and throws the invalid file exception.
				if (!mFilter.LoadWords(path))
				{
					return
						DialogResult.OK == MessageBox.Show(this,
						"The file '" + path + "' is invalid Casing List File.\n" +
						"Casing list file must contains a single word per line. Continue?", 
						"Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				}
			}			
			catch(System.IO.IOException)
			{
				MessageBox.Show(this,"Failed to read casing list file: " + path,
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Only an IOException is caught here; any other exception from LoadWords reaches
				// the caller.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Opens Casing List file.
		/// </summary>
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			// Cancelling the dialog leaves both the controls and the filter as they were.
			if (OpenListDialog.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}

			if (!VerifyFile(OpenListDialog.FileName))
			{
				SetEmpty();
			}
			else
			{
				SetFile(OpenListDialog.FileName);
			}
			
			// Runs after either branch, so an invalid pick also clears the filter's path.
			SyncFilter();
		}

		/// <summary>
		/// Open file's path link.
		/// </summary>
		private void linkFile_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			FilterUtils.EditFile(linkFile.Text, false);
		}

		/// <summary>
		/// Updates "Always uppercase first letter in sentence" checkbox state.
		/// </summary>
		private void cbUppercase_CheckedChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}

		/// <summary>
		/// Reloads Casing List file.
		/// </summary>
		private void Reload()
		{
			if (!linkFile.Enabled)
			{
				return;
			}

			// Re-reads the file into the filter; on failure only the controls are reset.
			if (!VerifyFile(linkFile.Text))
			{
				SetEmpty();
			}

			// OnChanged is called directly rather than through SyncFilter, so CasingListPath keeps
			// its value even when the link was just reset to empty.
			mFilter.OnChanged();
		}

		/// <summary>
		/// Reloads Casing List on corresponding button's click.
		/// </summary>
		private void btnReload_Click(object sender, System.EventArgs e)
		{
			Reload();
		}
	}	
}
