/*
 * A Windows Forms editor for the Name List parameter, holding a single path text box and Browse,
 * Edit and Refresh links. SyncUI copies the parameter's path into the box, and SyncFilter copies
 * it back and raises OnChanged. Any change to the text, whether typed or chosen with Browse, goes
 * through ValueChanged to SyncFilter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Summary description for NameListFPEditor.
	/// </summary>
	public partial class NameListFPEditor : UserControl, IFormattingParameterEditor
	{
		private System.Windows.Forms.Label label2;
		private System.ComponentModel.Container components = null;
		private NameListFormattingParameter mFormattingParameter;
		private System.Windows.Forms.LinkLabel llBrowse;
		private System.Windows.Forms.TextBox tbPath;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.OpenFileDialog mOpenNameListDlg;
		private System.Windows.Forms.LinkLabel llEdit;
		private System.Windows.Forms.LinkLabel llRefresh;
		/// <summary>
		/// While true, SyncFilter does nothing, so filling the box from the parameter in SyncUI
		/// does not write the value back or raise OnChanged.
		/// </summary>
		private bool mBlockSyncFilter = false;

		public NameListFPEditor()
		{
			InitializeComponent();
		}

		public NameListFPEditor( NameListFormattingParameter pFormattingParameter ) :
			this()
		{
			mFormattingParameter = pFormattingParameter;
			SyncUI();
		}

		#region IFormattingParameterEditor Members

		/// <summary>
		/// Setting tbPath.Text raises TextChanged, and the flag keeps that event from calling
		/// SyncFilter.
		/// </summary>
		public void SyncUI()
		{
			mBlockSyncFilter = true;

			tbPath.Text			= mFormattingParameter.NameListPath;

			mBlockSyncFilter = false;
		}

		/// <summary>
		/// Writes the box text into the parameter and notifies listeners through OnChanged.
		/// </summary>
		public void SyncFilter()
		{
			if( mBlockSyncFilter )
				return;

			mFormattingParameter.NameListPath		= tbPath.Text;

			mFormattingParameter.OnChanged();
		}

		#endregion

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
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.tbPath = new System.Windows.Forms.TextBox();
			this.llBrowse = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.mOpenNameListDlg = new System.Windows.Forms.OpenFileDialog();
			this.llEdit = new System.Windows.Forms.LinkLabel();
			this.llRefresh = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(128, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "Name List file path:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbPath
			// 
			this.tbPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbPath.Location = new System.Drawing.Point(8, 32);
			this.tbPath.MaxLength = 200;
			this.tbPath.Name = "tbPath";
			this.tbPath.Size = new System.Drawing.Size(360, 20);
			this.tbPath.TabIndex = 4;
			this.tbPath.Text = "";
			this.tbPath.TextChanged += new System.EventHandler(this.ValueChanged);
			// 
			// llBrowse
			// 
			this.llBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.llBrowse.Location = new System.Drawing.Point(312, 8);
			this.llBrowse.Name = "llBrowse";
			this.llBrowse.Size = new System.Drawing.Size(56, 23);
			this.llBrowse.TabIndex = 3;
			this.llBrowse.TabStop = true;
			this.llBrowse.Text = "Browse";
			this.llBrowse.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.llBrowse.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llBrowse_LinkClicked);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(360, 23);
			this.label1.TabIndex = 5;
			this.label1.Text = "Name List file should contain one name in each row.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mOpenNameListDlg
			// 
			this.mOpenNameListDlg.DefaultExt = "txt";
			this.mOpenNameListDlg.Filter = "Text files|*.txt|All Files|*.*";
			this.mOpenNameListDlg.Title = "Browse for Name List File";
			// 
			// llEdit
			// 
			this.llEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.llEdit.Location = new System.Drawing.Point(216, 8);
			this.llEdit.Name = "llEdit";
			this.llEdit.Size = new System.Drawing.Size(40, 23);
			this.llEdit.TabIndex = 1;
			this.llEdit.TabStop = true;
			this.llEdit.Text = "Edit";
			this.llEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.llEdit.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llEdit_LinkClicked);
			// 
			// llRefresh
			// 
			this.llRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.llRefresh.Location = new System.Drawing.Point(256, 8);
			this.llRefresh.Name = "llRefresh";
			this.llRefresh.Size = new System.Drawing.Size(56, 23);
			this.llRefresh.TabIndex = 2;
			this.llRefresh.TabStop = true;
			this.llRefresh.Text = "Refresh";
			this.llRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.llRefresh.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llRefresh_LinkClicked);
			// 
			// NameListFPEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.llRefresh);
			this.Controls.Add(this.llEdit);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.llBrowse);
			this.Controls.Add(this.tbPath);
			this.Controls.Add(this.label2);
			this.Name = "NameListFPEditor";
			this.Size = new System.Drawing.Size(376, 80);
			this.ResumeLayout(false);

		}
		#endregion

		private void ValueChanged(object sender, System.EventArgs e)
		{
			// Edit is available only when a path has been entered.
			llEdit.Enabled = tbPath.Text != string.Empty;
			SyncFilter();
		}

		private void llBrowse_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if( mOpenNameListDlg.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
				return;

			// Assigning the text raises TextChanged, so ValueChanged pushes the new path to the
			// parameter.
			tbPath.Text = mOpenNameListDlg.FileName;
		}

		private void llEdit_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if( tbPath.Text.Length == 0 )
				return;

			Filters.FilterUtils.EditFile( tbPath.Text, false );
		}

		private void llRefresh_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Raises OnChanged even when the path text has not changed.
			SyncFilter();
		}
	}
}
