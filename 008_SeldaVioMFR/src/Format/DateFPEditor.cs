/*
 * Shows and edits a date formatting parameter: the drop-down picks which date of the file is used,
 * and the text box holds its format string. The constructor that takes the parameter stores it and
 * calls SyncUI, which fills both controls while mBlockSyncFilter is set. After that, a change in
 * either control goes through ValueChanged to SyncFilter, which writes both values back and calls
 * OnChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Editor of DateFormattingParameter: which date of the file, and how it is written.
	/// </summary>
	public class DateFPEditor : UserControl, IFormattingParameterEditor
	{
		private Label label1;
		private Label label2;
		private Label label3;
		private System.ComponentModel.Container components = null;
		private DateFormattingParameter mFormattingParameter;

		private ComboBox comboDateType;
		private TextBox tbDateFormat;
		/// <summary>
		/// Set only while SyncUI fills the controls. Without it, setting SelectedIndex would reach
		/// SyncFilter, which would copy the box's old text (for example the default dd-MM-yyyy)
		/// over the parameter's format string before that string is read.
		/// </summary>
		private bool mBlockSyncFilter = false;

		public DateFPEditor()
		{
			InitializeComponent();
		}

		public DateFPEditor( DateFormattingParameter pFormattingParameter ) :
			this()
		{
			mFormattingParameter = pFormattingParameter;
			SyncUI();
		}

		#region IFormattingParameterEditor Members

		public void SyncUI()
		{
			mBlockSyncFilter = true;

			// This relies on the enum order matching the items Creation, Last Write, Last Access,
			// Picture Taken.
			comboDateType.SelectedIndex	= (int) mFormattingParameter.DateType;
			tbDateFormat.Text			= mFormattingParameter.DateFormatString;

			mBlockSyncFilter = false;
		}

		public void SyncFilter()
		{
			if( mBlockSyncFilter )
				return;

			mFormattingParameter.DateType			= (DateType) comboDateType.SelectedIndex;
			mFormattingParameter.DateFormatString	= tbDateFormat.Text;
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
			this.label1 = new System.Windows.Forms.Label();
			this.comboDateType = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbDateFormat = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Date:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboDateType
			// 
			this.comboDateType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDateType.Items.AddRange(new object[] {
															   "Creation",
															   "Last Write",
															   "Last Access",
															   "Picture Taken"});
			this.comboDateType.Location = new System.Drawing.Point(104, 8);
			this.comboDateType.Name = "comboDateType";
			this.comboDateType.Size = new System.Drawing.Size(120, 21);
			this.comboDateType.TabIndex = 1;
			this.comboDateType.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "Format:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbDateFormat
			// 
			this.tbDateFormat.Location = new System.Drawing.Point(104, 32);
			this.tbDateFormat.Name = "tbDateFormat";
			this.tbDateFormat.Size = new System.Drawing.Size(120, 20);
			this.tbDateFormat.TabIndex = 3;
			this.tbDateFormat.Text = "dd-MM-yyyy";
			this.tbDateFormat.TextChanged += new System.EventHandler(this.ValueChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(296, 32);
			this.label3.TabIndex = 4;
			this.label3.Text = "yyyy year, MM month, dd day, HH hour, mm minute, ss second; e.g. yyyy-MM-dd HH.mm";
			// 
			// DateFPEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbDateFormat);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboDateType);
			this.Controls.Add(this.label1);
			this.Name = "DateFPEditor";
			this.Size = new System.Drawing.Size(312, 96);
			this.ResumeLayout(false);

		}
		#endregion

		private void ValueChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}
	}
}
