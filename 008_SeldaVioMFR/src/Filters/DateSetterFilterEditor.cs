/*
 * Editor control for one DateSetterFilter's date and its choice of file date. SyncUI copies the
 * filter into the controls under the mBlockSyncFilter guard. Control events call SyncFilter, which
 * writes the values back and raises the filter's OnChanged.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;



namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Visual User Control for editing the DateSetterFilter class
	/// </summary>
	public class DateSetterFilterEditor : System.Windows.Forms.UserControl
	{
		#region Member variables
		private System.ComponentModel.Container components;
			private DateSetterFilter mFilter;
		private System.Windows.Forms.DateTimePicker DTP;
		private System.Windows.Forms.Button btnCurrent;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboDateType;
		private System.Windows.Forms.Label label2;
		private bool mBlockSyncFilter;
		#endregion

		#region Constructors
		public DateSetterFilterEditor()
		{
			InitializeComponent();
		}
		public DateSetterFilterEditor( DateSetterFilter f ) : this() 
		{
			mFilter = f;

			SyncUI();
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
			this.DTP = new System.Windows.Forms.DateTimePicker();
			this.btnCurrent = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.comboDateType = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// DTP
			// 
			this.DTP.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.DTP.Location = new System.Drawing.Point(72, 48);
			this.DTP.Name = "DTP";
			this.DTP.Size = new System.Drawing.Size(112, 20);
			this.DTP.TabIndex = 3;
			this.DTP.ValueChanged += new System.EventHandler(this.DTP_ValueChanged);
			// 
			// btnCurrent
			// 
			this.btnCurrent.BackColor = System.Drawing.SystemColors.Control;
			this.btnCurrent.Location = new System.Drawing.Point(192, 48);
			this.btnCurrent.Name = "btnCurrent";
			this.btnCurrent.Size = new System.Drawing.Size(64, 20);
			this.btnCurrent.TabIndex = 4;
			this.btnCurrent.Text = "&Today";
			this.btnCurrent.Click += new System.EventHandler(this.btnCurrent_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(184, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "date to:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboDateType
			// 
			this.comboDateType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDateType.Items.AddRange(new object[] {
															   "Creation",
															   "Last Write",
															   "Last Access"});
			this.comboDateType.Location = new System.Drawing.Point(72, 16);
			this.comboDateType.Name = "comboDateType";
			this.comboDateType.Size = new System.Drawing.Size(104, 21);
			this.comboDateType.TabIndex = 1;
			this.comboDateType.SelectedIndexChanged += new System.EventHandler(this.DTP_ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 24);
			this.label2.TabIndex = 0;
			this.label2.Text = "Set file\'s";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DateSetterFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboDateType);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnCurrent);
			this.Controls.Add(this.DTP);
			this.Name = "DateSetterFilterEditor";
			this.Size = new System.Drawing.Size(272, 80);
			this.ResumeLayout(false);

		}
		#endregion

		private void SyncUI()
		{
			// Setting the picker and the combo raises their change events. The flag stops
			// SyncFilter from writing back and raising OnChanged while the values load.
			mBlockSyncFilter = true;

			DTP.Value = mFilter.Date;
			// Expects each FileDateType value to equal the index of its combo entry: Creation,
			// Last Write, Last Access.
			comboDateType.SelectedIndex = (int) mFilter.DateType;

			mBlockSyncFilter = false;
		}

		private void SyncFilter()
		{
			if( mBlockSyncFilter )
				return;

			mFilter.DateType = (FileDateType) comboDateType.SelectedIndex;
			// Only the date part is kept; the time of day is dropped.
			mFilter.Date = DTP.Value.Date;
			
			mFilter.OnChanged();
		}

		private void btnCurrent_Click(object sender, System.EventArgs e)
		{
			DTP.Value = DateTime.Today;

			// When the picker already shows today, no ValueChanged fires, so the filter is synced
			// here as well. Otherwise it is synced twice.
			SyncFilter();
		
		}

		private void DTP_ValueChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}
	}
}
