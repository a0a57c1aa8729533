using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SeldaVio.MFR.Format;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Editor of the formatter filters: the format string that replaces the name.
	/// </summary>
	public class FormatterFilterEditor : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private BaseFormatterFilter mFilter;
		private System.Windows.Forms.Label lblTitle;
		private SeldaVio.MFR.Format.FormatEditor tbFormatString;

		/// <summary>
		/// Set while SyncUI writes the format string, so the FormatStringChanged it raises does not
		/// write back into the filter.
		/// </summary>
		private bool mBlockSyncFilter = false;

		public FormatterFilterEditor()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		public FormatterFilterEditor(BaseFormatterFilter f) : this()
		{
			mFilter = f;
		}

		/// <summary>
		/// Called after the control's underlying handle has been created.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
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
			this.tbFormatString = new SeldaVio.MFR.Format.FormatEditor();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(200, 23);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Replace the name with:";
			// 
			// tbFormatString
			// 
			this.tbFormatString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbFormatString.FormatString = "";
			this.tbFormatString.Location = new System.Drawing.Point(8, 32);
			this.tbFormatString.Name = "tbFormatString";
			this.tbFormatString.Size = new System.Drawing.Size(328, 60);
			this.tbFormatString.MultiLine = true;
			this.tbFormatString.TabIndex = 1;
			this.tbFormatString.FormatStringChanged += new System.EventHandler(this.tbFormatString_FormatStringChanged);
			// 
			// FormatterFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tbFormatString);
			this.Controls.Add(this.lblTitle);
			this.Name = "FormatterFilterEditor";
			this.Size = new System.Drawing.Size(344, 104);
			this.ResumeLayout(false);

		}
		#endregion

		private void SyncUI()
		{
			mBlockSyncFilter = true;

			tbFormatString.FormatString = mFilter.FormatString;

			mBlockSyncFilter = false;
		}

		private void SyncFilter()
		{
			if (mBlockSyncFilter)
				return;

			mFilter.FormatString = tbFormatString.Text;
			mFilter.OnChanged();
		}

		private void tbFormatString_FormatStringChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}
	}
}
