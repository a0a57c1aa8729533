/*
 * Edits a MoverFilter's root folder and sub-folder format in a user control. When the control's
 * handle is created, SyncUI copies the filter's values into the text box and format editor. Edits
 * in either control, or a folder picked with the Browse link, flow back through SyncFilter, which
 * writes both values and calls OnChanged on the filter. The filter must be passed to the second
 * constructor before the handle exists, because SyncUI reads it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Filters
{
	public class MoverFilterEditor : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;

		MoverFilter mFilter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbRoot;
		private System.Windows.Forms.LinkLabel lblBrowse;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.FolderBrowserDialog mFolderBrowserDialog;
		private System.Windows.Forms.LinkLabel llTips;
		private SeldaVio.MFR.Format.FormatEditor tbSubFolder;
		
		/// <summary>
		/// True while SyncUI fills the controls, so the change events those assignments raise do
		/// not write back into the filter.
		/// </summary>
		bool mBlockSyncFilter = false;

		public MoverFilterEditor() { InitializeComponent(); }

		public MoverFilterEditor(MoverFilter f) : this()
		{
			this.mFilter = f;
		}

		protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); SyncUI(); }

		protected override void Dispose( bool disposing )
		{
			if( disposing ) { if(components != null) components.Dispose(); }

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.tbRoot = new System.Windows.Forms.TextBox();
			this.lblBrowse = new System.Windows.Forms.LinkLabel();
			this.label2 = new System.Windows.Forms.Label();
			this.mFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.llTips = new System.Windows.Forms.LinkLabel();
			this.tbSubFolder = new SeldaVio.MFR.Format.FormatEditor();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Root folder:";
			// 
			// tbRoot
			// 
			this.tbRoot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.tbRoot.Location = new System.Drawing.Point(8, 32);
			this.tbRoot.MaxLength = 200;
			this.tbRoot.Name = "tbRoot";
			this.tbRoot.Size = new System.Drawing.Size(352, 20);
			this.tbRoot.TabIndex = 2;
			this.tbRoot.Text = "";
			this.tbRoot.TextChanged += new System.EventHandler(this.ValueChanged);
			// 
			// lblBrowse
			// 
			this.lblBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.lblBrowse.Location = new System.Drawing.Point(312, 8);
			this.lblBrowse.Name = "lblBrowse";
			this.lblBrowse.Size = new System.Drawing.Size(56, 23);
			this.lblBrowse.TabIndex = 1;
			this.lblBrowse.TabStop = true;
			this.lblBrowse.Text = "Browse";
			this.lblBrowse.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblBrowse_LinkClicked);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 23);
			this.label2.TabIndex = 3;
			this.label2.Text = "Sub-Folder: ";
			// 
			// llTips
			// 
			this.llTips.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.llTips.Location = new System.Drawing.Point(328, 64);
			this.llTips.Name = "llTips";
			this.llTips.Size = new System.Drawing.Size(48, 23);
			this.llTips.TabIndex = 4;
			this.llTips.TabStop = true;
			this.llTips.Text = "Hints";
			this.llTips.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llTips_LinkClicked);
			// 
			// tbSubFolder
			// 
			this.tbSubFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.tbSubFolder.FormatString = "";
			this.tbSubFolder.Location = new System.Drawing.Point(8, 88);
			this.tbSubFolder.MultiLine = false;
			this.tbSubFolder.Name = "tbSubFolder";
			this.tbSubFolder.Size = new System.Drawing.Size(352, 24);
			this.tbSubFolder.TabIndex = 5;
			this.tbSubFolder.FormatStringChanged += new System.EventHandler(this.ValueChanged);
			// 
			// MoverFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tbSubFolder);
			this.Controls.Add(this.llTips);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblBrowse);
			this.Controls.Add(this.tbRoot);
			this.Controls.Add(this.label1);
			this.Name = "MoverFilterEditor";
			this.Size = new System.Drawing.Size(376, 128);
			this.ResumeLayout(false);
		}
		#endregion

		private void SyncUI()
		{
			// Without the block, setting tbRoot first would fire TextChanged and store the new
			// root together with the stale sub-folder text.
			mBlockSyncFilter = true;
			tbRoot.Text = mFilter.RootFolder;
			tbSubFolder.FormatString = mFilter.ParentFolder;
			mBlockSyncFilter = false;
		}

		private void SyncFilter()
		{
			if(mBlockSyncFilter) return;
			mFilter.RootFolder = tbRoot.Text;
			mFilter.ParentFolder = tbSubFolder.Text;
			mFilter.OnChanged();
		}

		private void ValueChanged(object sender, System.EventArgs e) { SyncFilter(); }

		private void lblBrowse_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The dialog opens at whatever root is currently typed.
			mFolderBrowserDialog.SelectedPath = tbRoot.Text;			
			if(mFolderBrowserDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
			tbRoot.Text = mFolderBrowserDialog.SelectedPath;
			// A TextBox raises TextChanged only when its text differs, so this explicit call also
			// covers choosing the path already shown.
			SyncFilter();
		}

		private void llTips_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			MessageBox.Show(
				"Sub folder is combined after" +
				" the root folder for each renamed item."+
				"\n- Can contain dynamic formatting parameters like <id3-artist:0>." +
				"\n- Can contain backslashes (\\) to create a deep structure like '<id3-artist:0>\\<id3-album:0>'." +
				"\n- Files (but not folders) can be moved across disk volumes." +
				"\n- Non-exist folders are automatically created."+
				"\n- Original folders are not erased.\n",
				"Mover Filter Hints");
		}
	}
}
