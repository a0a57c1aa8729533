/*
 * Edits a SizeFormattingParameter through a unit combo and a digits spin that goes from 0 to 99.
 * The constructor stores the parameter and loads it into the controls with SyncUI. After that, a
 * change in either control reaches SyncFilter through ValueChanged, which writes both values back
 * and raises OnChanged. mBlockSyncFilter is set during SyncUI so the change events raised by its
 * own writes don't push a half-loaded state back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Editor of SizeFormattingParameter: the unit of the size and the digits after the point.
	/// </summary>
	public class SizeFPEditor : UserControl, IFormattingParameterEditor
	{
		private Label label1;
		private Label label2;
		private System.ComponentModel.Container components = null;
		private SizeFormattingParameter mFormattingParameter;

		private ComboBox comboUnit;
		private NumericUpDown spinDigits;
		private bool mBlockSyncFilter = false;

		public SizeFPEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The parameter must not be null, since SyncUI reads it at once.
		/// </summary>
		public SizeFPEditor( SizeFormattingParameter pFormattingParameter ) :
			this()
		{
			mFormattingParameter = pFormattingParameter;
			SyncUI();
		}

		#region IFormattingParameterEditor Members

		public void SyncUI()
		{
			mBlockSyncFilter = true;

			// This relies on the enum order matching the items Automatic, Bytes, KB, MB, GB; these
			// are the units SetFormatString accepts (0 to 4).
			comboUnit.SelectedIndex	= (int) mFormattingParameter.SizeMeasuringUnit;
			// Digits must lie within 0..99 or the setter throws.
			spinDigits.Value		= mFormattingParameter.Digits;

			mBlockSyncFilter = false;
		}

		public void SyncFilter()
		{
			if( mBlockSyncFilter )
				return;

			// Both fields are written on any single change, so changing the unit also commits the
			// spin's current digits.
			mFormattingParameter.SizeMeasuringUnit	= (SizeMeasuringUnit) comboUnit.SelectedIndex;
			mFormattingParameter.Digits				= (int) spinDigits.Value;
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
			this.comboUnit = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.spinDigits = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.spinDigits)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Measuring unit:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboUnit
			// 
			this.comboUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboUnit.Items.AddRange(new object[] {
														   "Automatic",
														   "Bytes",
														   "KB",
														   "MB",
														   "GB"});
			this.comboUnit.Location = new System.Drawing.Point(136, 8);
			this.comboUnit.Name = "comboUnit";
			this.comboUnit.Size = new System.Drawing.Size(88, 21);
			this.comboUnit.TabIndex = 1;
			this.comboUnit.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "Digits after point:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// spinDigits
			// 
			this.spinDigits.Location = new System.Drawing.Point(136, 32);
			this.spinDigits.Maximum = new System.Decimal(new int[] {
			99,
			0,
			0,
			0});
			this.spinDigits.Name = "spinDigits";
			this.spinDigits.Size = new System.Drawing.Size(56, 20);
			this.spinDigits.TabIndex = 3;
			this.spinDigits.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SpinKeyUp);
			this.spinDigits.ValueChanged += new System.EventHandler(this.ValueChanged);
			// 
			// SizeFPEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.spinDigits);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboUnit);
			this.Controls.Add(this.label1);
			this.Name = "SizeFPEditor";
			this.Size = new System.Drawing.Size(312, 64);
			((System.ComponentModel.ISupportInitialize)(this.spinDigits)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void ValueChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}

		/// <summary>
		/// Reading Value makes the spin commit the typed text, so ValueChanged fires while typing.
		/// </summary>
		private void SpinKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			((NumericUpDown) sender).Value.ToString();
		}
	}
}
