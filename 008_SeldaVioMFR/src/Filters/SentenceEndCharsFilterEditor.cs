/*
 * Editor control with one text box bound to a SentenceEndCharsFilter's CharList. SyncUI fills the
 * box with mBlockSyncFilter set, so the resulting TextChanged event does not write back. After
 * that, each edit stores the text as CharList and calls OnChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	public class SentenceEndCharsFilterEditor : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private SentenceEndCharsFilter mFilter = null;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox tbChars;
		private bool mBlockSyncFilter = false;


		public SentenceEndCharsFilterEditor()
		{
			InitializeComponent();
		}
		public SentenceEndCharsFilterEditor( SentenceEndCharsFilter f )
			:this()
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
			this.tbChars = new System.Windows.Forms.TextBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// tbChars
			// 
			this.tbChars.Location = new System.Drawing.Point(192, 8);
			this.tbChars.MaxLength = 100;
			this.tbChars.Name = "tbChars";
			this.tbChars.Size = new System.Drawing.Size(128, 20);
			this.tbChars.TabIndex = 1;
			this.tbChars.Text = "";
			this.tbChars.TextChanged += new System.EventHandler(this.tbChars_TextChanged);
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(176, 48);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "The following characters indicates that a sentence had ended: ";
			// 
			// SentenceEndCharsFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tbChars);
			this.Controls.Add(this.lblTitle);
			this.Name = "SentenceEndCharsFilterEditor";
			this.Size = new System.Drawing.Size(488, 72);
			this.ResumeLayout(false);

		}
		#endregion
		private void SyncUI()
		{
			// MaxLength 100 limits typing only; text assigned here from CharList is not cut.
			mBlockSyncFilter = true;

			tbChars.Text = mFilter.CharList;

			mBlockSyncFilter = false;
		}

		private void SyncFilter()
		{
			if( mBlockSyncFilter )
				return;

			// Runs on every keystroke, so the filter also receives partial input, including an
			// empty string, while the user types.
			mFilter.CharList = tbChars.Text;
			mFilter.OnChanged();
		}

		private void tbChars_TextChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}

	}
}
