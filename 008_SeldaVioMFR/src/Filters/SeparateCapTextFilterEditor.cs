using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Editor of SeparateCapTextFilter: whether digits start a new word too.
	/// </summary>
	public class SeparateCapTextFilterEditor : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private SeparateCapTextFilter mFilter;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.CheckBox cbSplitNumbers;

		/// <summary>
		/// Set while SyncUI writes the check box, so the CheckedChanged it raises does not write
		/// back into the filter.
		/// </summary>
		private bool mBlockSyncFilter = false;

		public SeparateCapTextFilterEditor()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		public SeparateCapTextFilterEditor(SeparateCapTextFilter f) : this()
		{
			mFilter = f;
			SyncUI();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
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
			this.lblTitle = new System.Windows.Forms.Label();
			this.cbSplitNumbers = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblTitle.Location = new System.Drawing.Point(8, 16);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(328, 32);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Splits capitalized text into words, e.g. \"PearlJam\" becomes \"Pearl Jam\".";
			// 
			// cbSplitNumbers
			// 
			this.cbSplitNumbers.Checked = true;
			this.cbSplitNumbers.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbSplitNumbers.Location = new System.Drawing.Point(8, 56);
			this.cbSplitNumbers.Name = "cbSplitNumbers";
			this.cbSplitNumbers.Size = new System.Drawing.Size(328, 24);
			this.cbSplitNumbers.TabIndex = 1;
			this.cbSplitNumbers.Text = "Separate numbers too (\"Track12\" becomes \"Track 12\")";
			this.cbSplitNumbers.CheckedChanged += new System.EventHandler(this.cbSplitNumbers_CheckedChanged);
			// 
			// SeparateCapTextFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.cbSplitNumbers);
			this.Controls.Add(this.lblTitle);
			this.Name = "SeparateCapTextFilterEditor";
			this.Size = new System.Drawing.Size(344, 88);
			this.ResumeLayout(false);

		}
		#endregion

		private void SyncUI()
		{
			mBlockSyncFilter = true;

			cbSplitNumbers.Checked = mFilter.SplitNumbers;

			mBlockSyncFilter = false;
		}

		private void SyncFilter()
		{
			if (mBlockSyncFilter)
				return;

			mFilter.SplitNumbers = cbSplitNumbers.Checked;
			mFilter.OnChanged();
		}

		private void cbSplitNumbers_CheckedChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}
	}
}
