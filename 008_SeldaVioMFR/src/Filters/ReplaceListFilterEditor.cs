/*
 * Provides a WinForms control for editing a ReplaceListFilter. It shows the chosen replace list
 * path as a link, four option check boxes, and buttons to browse for a file, create one or reload
 * it. SyncUI copies the filter's state into the controls, and SyncFilter copies the controls back
 * and calls OnChanged. Each selected path goes through VerifyFile, which asks the filter to load
 * it and may reject it. A disabled link means no file is selected.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Editor for ReplaceListFilter.
	/// </summary>
	public class ReplaceListFilterEditor : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components;
		private ReplaceListFilter mFilter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox gbOptions;
		private System.Windows.Forms.CheckBox cbMatchCase;
		private System.Windows.Forms.CheckBox cbFirstOnly;
		private System.Windows.Forms.CheckBox cbWholeWords;
		private System.Windows.Forms.CheckBox cbRegularEx;
		private System.Windows.Forms.LinkLabel linkFile;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnReload;
		private System.Windows.Forms.OpenFileDialog OpenListDialog;
		/// <summary>
		/// True only while SyncUI runs. Setting Checked there raises the CheckedChanged handlers,
		/// and without this flag they would push half-restored state back into the filter.
		/// </summary>
		private bool mBlockSyncFilter;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.SaveFileDialog SaveNewReplaceListDlg;

		public ReplaceListFilterEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// mFilter must be assigned before SyncUI, because SyncUI reads every value from it.
		/// </summary>
		public ReplaceListFilterEditor(ReplaceListFilter f) : this()
		{
			mFilter = f;
			SyncUI();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer Generated Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the Code Editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.gbOptions = new System.Windows.Forms.GroupBox();
			this.cbRegularEx = new System.Windows.Forms.CheckBox();
			this.cbWholeWords = new System.Windows.Forms.CheckBox();
			this.cbFirstOnly = new System.Windows.Forms.CheckBox();
			this.cbMatchCase = new System.Windows.Forms.CheckBox();
			this.linkFile = new System.Windows.Forms.LinkLabel();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnReload = new System.Windows.Forms.Button();
			this.OpenListDialog = new System.Windows.Forms.OpenFileDialog();
			this.btnNew = new System.Windows.Forms.Button();
			this.SaveNewReplaceListDlg = new System.Windows.Forms.SaveFileDialog();
			this.gbOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "Search and replace from a replace list file:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// gbOptions
			// 
			this.gbOptions.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.gbOptions.Controls.Add(this.cbRegularEx);
			this.gbOptions.Controls.Add(this.cbWholeWords);
			this.gbOptions.Controls.Add(this.cbFirstOnly);
			this.gbOptions.Controls.Add(this.cbMatchCase);
			this.gbOptions.Location = new System.Drawing.Point(8, 72);
			this.gbOptions.Name = "gbOptions";
			this.gbOptions.Size = new System.Drawing.Size(480, 72);
			this.gbOptions.TabIndex = 5;
			this.gbOptions.TabStop = false;
			this.gbOptions.Text = "Options";
			// 
			// cbRegularEx
			// 
			this.cbRegularEx.Location = new System.Drawing.Point(216, 40);
			this.cbRegularEx.Name = "cbRegularEx";
			this.cbRegularEx.Size = new System.Drawing.Size(192, 24);
			this.cbRegularEx.TabIndex = 3;
			this.cbRegularEx.Text = "Use regular expressions";
			this.cbRegularEx.CheckedChanged += new System.EventHandler(this.cbRegularEx_CheckedChanged);
			// 
			// cbWholeWords
			// 
			this.cbWholeWords.Location = new System.Drawing.Point(216, 16);
			this.cbWholeWords.Name = "cbWholeWords";
			this.cbWholeWords.Size = new System.Drawing.Size(192, 24);
			this.cbWholeWords.TabIndex = 1;
			this.cbWholeWords.Text = "Replace only whole words";
			this.cbWholeWords.CheckedChanged += new System.EventHandler(this.CheckedChanged);
			// 
			// cbFirstOnly
			// 
			this.cbFirstOnly.Location = new System.Drawing.Point(8, 40);
			this.cbFirstOnly.Name = "cbFirstOnly";
			this.cbFirstOnly.Size = new System.Drawing.Size(200, 24);
			this.cbFirstOnly.TabIndex = 2;
			this.cbFirstOnly.Text = "Replace only first occurrence";
			this.cbFirstOnly.CheckedChanged += new System.EventHandler(this.CheckedChanged);
			// 
			// cbMatchCase
			// 
			this.cbMatchCase.Location = new System.Drawing.Point(8, 16);
			this.cbMatchCase.Name = "cbMatchCase";
			this.cbMatchCase.Size = new System.Drawing.Size(168, 24);
			this.cbMatchCase.TabIndex = 0;
			this.cbMatchCase.Text = "Match Case";
			this.cbMatchCase.CheckedChanged += new System.EventHandler(this.CheckedChanged);
			// 
			// linkFile
			// 
			this.linkFile.AutoSize = true;
			this.linkFile.Enabled = false;
			this.linkFile.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkFile.Location = new System.Drawing.Point(8, 40);
			this.linkFile.Name = "linkFile";
			this.linkFile.Size = new System.Drawing.Size(75, 16);
			this.linkFile.TabIndex = 1;
			this.linkFile.TabStop = true;
			this.linkFile.Text = "[Not Selected]";
			this.linkFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkFile_LinkClicked);
			// 
			// btnBrowse
			// 
			this.btnBrowse.BackColor = System.Drawing.SystemColors.Control;
			this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnBrowse.Location = new System.Drawing.Point(104, 35);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(24, 23);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnReload
			// 
			this.btnReload.BackColor = System.Drawing.SystemColors.Control;
			this.btnReload.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnReload.Location = new System.Drawing.Point(192, 35);
			this.btnReload.Name = "btnReload";
			this.btnReload.Size = new System.Drawing.Size(72, 23);
			this.btnReload.TabIndex = 4;
			this.btnReload.Text = "&Reload";
			this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
			// 
			// OpenListDialog
			// 
			this.OpenListDialog.DefaultExt = "txt";
			this.OpenListDialog.Filter = "Text Files|*.txt|All Files|*.*";
			this.OpenListDialog.Title = "Select Replace List File";
			// 
			// btnNew
			// 
			this.btnNew.BackColor = System.Drawing.SystemColors.Control;
			this.btnNew.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnNew.Location = new System.Drawing.Point(136, 35);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(48, 23);
			this.btnNew.TabIndex = 3;
			this.btnNew.Text = "&New";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// SaveNewReplaceListDlg
			// 
			this.SaveNewReplaceListDlg.DefaultExt = "txt";
			this.SaveNewReplaceListDlg.Filter = "Text Files|*.txt|All Files|*.*";
			this.SaveNewReplaceListDlg.Title = "Select name for new replace list file";
			// 
			// ReplaceListFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.btnReload);
			this.Controls.Add(this.linkFile);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.gbOptions);
			this.Controls.Add(this.label1);
			this.Name = "ReplaceListFilterEditor";
			this.Size = new System.Drawing.Size(496, 152);
			this.gbOptions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Places the buttons in a row after the auto-sized link, 5 pixels apart. With the link at
		/// Left 8 and width 75, Browse lands at 88, New at 117 and Reload at 170.
		/// </summary>
		void AdjustBrowseButton()
		{
			btnBrowse.Left = linkFile.Left + linkFile.Width + 5;
			btnNew.Left = btnBrowse.Left + btnBrowse.Width + 5;
			btnReload.Left = btnNew.Left + btnNew.Width + 5;
		}

		void SetEmpty()
		{
			// A disabled link is the state that SyncFilter turns into a null path.
			linkFile.Enabled = false;
			linkFile.Text = "[Not Selected]";
			btnReload.Enabled = false;
			AdjustBrowseButton();
		}

		void SetFile(string path)
		{
			linkFile.Text = path;
			linkFile.Enabled = true;
			btnReload.Enabled = true;
			AdjustBrowseButton();
			// Processes pending window messages so the new text and layout are drawn before any
			// dialog that follows, such as VerifyFile's message box.
			Application.DoEvents();
		}

		void OnRegularExCheck()
		{
			// While regular expressions are on, whole words is unchecked and locked, so SyncFilter
			// stores WholeWords as false.
			cbWholeWords.Enabled = !cbRegularEx.Checked;
			if (cbRegularEx.Checked) cbWholeWords.Checked = false;
		}

		void SyncUI()
		{
			mBlockSyncFilter = true;

			if (mFilter.ReplaceListPath == null || mFilter.ReplaceListPath == string.Empty)
				SetEmpty();
			else
			{
				SetFile(mFilter.ReplaceListPath);
				// A rejected stored path only resets the link here. SyncFilter is blocked, so the
				// filter's own path is left as it was.
				if (!VerifyFile(linkFile.Text)) SetEmpty();
			}

			cbMatchCase.Checked = mFilter.MatchCase;
			cbFirstOnly.Checked = mFilter.FirstOnly;
			cbWholeWords.Checked = mFilter.WholeWords;
			cbRegularEx.Checked = mFilter.IsRegEx;
			// Runs after IsRegEx is restored so that a regex filter shows whole words off and
			// disabled.
			OnRegularExCheck();

			mBlockSyncFilter = false;
		}

		void SyncFilter()
		{
			// All settings are rewritten on every change, not just the one that fired, and then
			// listeners are notified through OnChanged.
			if (mBlockSyncFilter) return;
			if (linkFile.Enabled)
				mFilter.ReplaceListPath = linkFile.Text;
			else
				mFilter.ReplaceListPath = null;
			mFilter.MatchCase = cbMatchCase.Checked;
			mFilter.FirstOnly = cbFirstOnly.Checked;
			mFilter.WholeWords = cbWholeWords.Checked;
			mFilter.IsRegEx = cbRegularEx.Checked;			
			mFilter.OnChanged();
		}

		private void CheckedChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}

		private void cbRegularEx_CheckedChanged(object sender, System.EventArgs e)
		{
			OnRegularExCheck();
			SyncFilter();
		}

		/// <summary>
		/// Returns true when LoadFile reports no problem (null) or the user accepts the warning
		/// with OK. Returns false on Cancel or an IOException. Other exception types propagate to
		/// the caller.
		/// </summary>
		bool VerifyFile(string path)
		{
			try
			{
				string msg = mFilter.LoadFile(path);
				if (msg != null)
				{
					return DialogResult.OK == MessageBox.Show(this,
						"The file '" + path + "' is invalid replace list file: " + msg + ". Continue ?",
						"Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				}
			}
			catch (IOException) // failed to read file
			{
				MessageBox.Show(this, "Failed to read replace list file: " + path,
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			if (OpenListDialog.ShowDialog() == DialogResult.Cancel) return;
			LoadFile(OpenListDialog.FileName);
		}

		void LoadFile(string path)
		{
			// The link state must be updated first, because SyncFilter reads the path from
			// linkFile.Enabled and Text.
			if (!VerifyFile(path)) SetEmpty(); else SetFile(path);
			SyncFilter();
		}

		void OnLinkClicked()
		{
			FilterUtils.EditFile(linkFile.Text, false);
		}

		private void linkFile_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			OnLinkClicked();
		}

		void Reload()
		{
			// Does nothing when no file is selected. It calls OnChanged directly instead of
			// SyncFilter, so the stored path and options are not rewritten.
			if (!linkFile.Enabled) return;
			if (!VerifyFile(linkFile.Text)) SetEmpty();
			mFilter.OnChanged();
		}

		private void btnReload_Click(object sender, System.EventArgs e)
		{
			Reload();
		}

		private void btnNew_Click(object sender, System.EventArgs e)
		{
			// Writes a sample list of find/replace line pairs after a header of lines starting
			// with two backslashes. On any write failure it shows an error and leaves the current
			// selection unchanged.
			if (SaveNewReplaceListDlg.ShowDialog() == DialogResult.Cancel) return;
			try
			{
				using (TextWriter tw = new StreamWriter(SaveNewReplaceListDlg.FileName))
				{					
					tw.WriteLine(@"\\ Example Replace List file");
					tw.WriteLine(@"\\ -------------------------");
					tw.WriteLine(@"\\");
					tw.WriteLine(@"\\ Replace List file format is pairs of:");
					tw.WriteLine(@"\\");
					tw.WriteLine(@"\\ Find expression");
					tw.WriteLine(@"\\ Replace expression");
					tw.WriteLine(@"\\");
					tw.WriteLine(@"\\");
					tw.WriteLine(@"\\ Hints:");
					tw.WriteLine(@"\\ * EACH replacement pair in the Replace List will be applied on EACH item in the Rename List.");
					tw.WriteLine(@"\\ * You can use an empty line as a replace expression.");
					tw.WriteLine(@"\\ * You can use formatting parameters in the replace expression.");
					tw.WriteLine(@"\\ * You can use regular expressions in the find expression.");
					tw.WriteLine(@"\\ * 'Match case', 'Whole words only', 'Use once' and 'Regular expression' modifiers can be selected from within MFR.");
					tw.WriteLine("");

					// first replacement
					tw.WriteLine("could");
					tw.WriteLine("might");
					tw.WriteLine("");
					
					// second replacement
					tw.WriteLine("-");
					// This pair has an empty replacement line, so "-" is replaced with nothing.
					tw.WriteLine("");
					
					// third replacement
					tw.WriteLine("");
					tw.WriteLine("");
					
					// forth replacement
					tw.WriteLine(@"[0-9]+");
					tw.WriteLine(@"<counter:10,1,0,2,0>");
				}
			}
			catch
			{
				MessageBox.Show(this, "Failed to write new Replace List file to: " + SaveNewReplaceListDlg.FileName,
					"Replace List", MessageBoxButtons.OK, MessageBoxIcon.Error);		
				return;
			}
			// The new file is selected without going through VerifyFile.
			SetFile(SaveNewReplaceListDlg.FileName);
			SyncFilter();

			// lets the user edit file
			OnLinkClicked();
		}
	}
}
