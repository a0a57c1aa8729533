/*
 * A panel for editing a counter formatting parameter: initial value, increment, leading-zeros
 * mode, custom total length and reset-on-folder-change. SyncUI copies the parameter into the
 * controls. Every control change goes through ValueChanged to SyncFilter, which writes all five
 * values back and raises the parameter's change notification. A flag set during SyncUI stops the
 * events fired by its own assignments from writing half-updated values back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Summary description for CounterFPEditor.
	/// </summary>
	public class CounterFPEditor : UserControl, IFormattingParameterEditor
	{
        private Label label6;
		private Label label2;
		private Label label7;
		private System.ComponentModel.Container components = null;
		private CounterFormattingParameter mFormattingParameter;

		private NumericUpDown spinInitial;
		private NumericUpDown SpinTotalLen;
		private ComboBox comboLZM;
		private CheckBox cbResetOnFolderChange;
		private NumericUpDown spinIncBy;
		private Label lblTotalLen;
		/// <summary>
		/// True only while SyncUI is assigning control values, so SyncFilter ignores the change
		/// events those assignments raise.
		/// </summary>
		private bool mBlockSyncFilter = false;

		public CounterFPEditor()
		{
			InitializeComponent();
		}
        
		public CounterFPEditor( CounterFormattingParameter pFormattingParameter ) :
            this()
		{
			mFormattingParameter = pFormattingParameter;
			SyncUI();
		}

		#region IFormattingParameterEditor Members

		public void SyncUI()
		{
			mBlockSyncFilter = true;

			spinInitial.Value		= mFormattingParameter.StartFrom;
			spinIncBy.Value			= mFormattingParameter.IncBy;
			// Combo item order matches the enum's values, so the cast maps None, Automatic and
			// Custom to indexes 0, 1 and 2.
			comboLZM.SelectedIndex	= (int) mFormattingParameter.LeadingZerosMode;
			SpinTotalLen.Value		= mFormattingParameter.CustomLzmLength;
			cbResetOnFolderChange.Checked = mFormattingParameter.ResetOnFolderChange;

			// Called directly because assigning an unchanged SelectedIndex raises no event, which
			// would leave visibility stale.
			OnLZMChange();

			mBlockSyncFilter = false;
		}

		private void OnLZMChange()
		{
			// Index 2 is the "Custom" item, the only mode that uses an explicit total length.
			if( comboLZM.SelectedIndex == 2 )
			{
				SpinTotalLen.Visible	= true; 
				lblTotalLen.Visible		= true;
			}
			else
			{
				SpinTotalLen.Visible	= false;
				lblTotalLen.Visible		= false;
			}
		}

		public void SyncFilter()
		{
			if( mBlockSyncFilter )
				return;

			// Every field is written on any single change; the spin ranges keep these
			// decimal-to-int casts in range.
			mFormattingParameter.StartFrom		    = (int)  spinInitial.Value;
			mFormattingParameter.IncBy			    = (int)  spinIncBy.Value;
			mFormattingParameter.LeadingZerosMode	= (LeadingZerosMode) comboLZM.SelectedIndex;
			mFormattingParameter.CustomLzmLength	= (int)  SpinTotalLen.Value;
			mFormattingParameter.ResetOnFolderChange = cbResetOnFolderChange.Checked;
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
			this.spinIncBy = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.spinInitial = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.comboLZM = new System.Windows.Forms.ComboBox();
			this.cbResetOnFolderChange = new System.Windows.Forms.CheckBox();
			this.lblTotalLen = new System.Windows.Forms.Label();
			this.SpinTotalLen = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.spinIncBy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinInitial)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SpinTotalLen)).BeginInit();
			this.SuspendLayout();
			// 
			// spinIncBy
			// 
			this.spinIncBy.Location = new System.Drawing.Point(136, 32);
			this.spinIncBy.Maximum = new System.Decimal(new int[] {
			99999,
			0,
			0,
			0});
			this.spinIncBy.Minimum = new System.Decimal(new int[] {
			99999,
			0,
			0,
			-2147483648});
			this.spinIncBy.Name = "spinIncBy";
			this.spinIncBy.Size = new System.Drawing.Size(56, 20);
			this.spinIncBy.TabIndex = 3;
			this.spinIncBy.Value = new System.Decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spinIncBy.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SpinKeyUp);
			this.spinIncBy.ValueChanged += new System.EventHandler(this.ValueChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 32);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 23);
			this.label6.TabIndex = 2;
			this.label6.Text = "Increment by:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// spinInitial
			// 
			this.spinInitial.Location = new System.Drawing.Point(136, 8);
			this.spinInitial.Maximum = new System.Decimal(new int[] {
			999999,
			0,
			0,
			0});
			this.spinInitial.Minimum = new System.Decimal(new int[] {
			999999,
			0,
			0,
			-2147483648});
			this.spinInitial.Name = "spinInitial";
			this.spinInitial.Size = new System.Drawing.Size(56, 20);
			this.spinInitial.TabIndex = 1;
			this.spinInitial.Value = new System.Decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spinInitial.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SpinKeyUp);
			this.spinInitial.ValueChanged += new System.EventHandler(this.ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "Initial value:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 56);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(120, 23);
			this.label7.TabIndex = 4;
			this.label7.Text = "Leading 0\' s mode:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboLZM
			// 
			this.comboLZM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboLZM.Items.AddRange(new object[] {
														  "None",
														  "Automatic",
														  "Custom"});
			this.comboLZM.Location = new System.Drawing.Point(136, 56);
			this.comboLZM.Name = "comboLZM";
			this.comboLZM.Size = new System.Drawing.Size(88, 21);
			this.comboLZM.TabIndex = 5;
			this.comboLZM.SelectedIndexChanged += new System.EventHandler(this.comboLZM_SelectedIndexChanged);
			// 
			// cbResetOnFolderChange
			// 
			this.cbResetOnFolderChange.Location = new System.Drawing.Point(8, 80);
			this.cbResetOnFolderChange.Name = "cbResetOnFolderChange";
			this.cbResetOnFolderChange.Size = new System.Drawing.Size(272, 24);
			this.cbResetOnFolderChange.TabIndex = 8;
			this.cbResetOnFolderChange.Text = "Reset counter when folder changes";
			this.cbResetOnFolderChange.CheckedChanged += new System.EventHandler(this.ValueChanged);
			// 
			// lblTotalLen
			// 
			this.lblTotalLen.Location = new System.Drawing.Point(232, 56);
			this.lblTotalLen.Name = "lblTotalLen";
			this.lblTotalLen.Size = new System.Drawing.Size(80, 23);
			this.lblTotalLen.TabIndex = 6;
			this.lblTotalLen.Text = "Total length:";
			this.lblTotalLen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblTotalLen.Visible = false;
			// 
			// SpinTotalLen
			// 
			this.SpinTotalLen.Location = new System.Drawing.Point(312, 56);
			this.SpinTotalLen.Minimum = new System.Decimal(new int[] {
			1,
			0,
			0,
			0});
			this.SpinTotalLen.Name = "SpinTotalLen";
			this.SpinTotalLen.Size = new System.Drawing.Size(56, 20);
			this.SpinTotalLen.TabIndex = 7;
			this.SpinTotalLen.Value = new System.Decimal(new int[] {
			2,
			0,
			0,
			0});
			this.SpinTotalLen.Visible = false;
			this.SpinTotalLen.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SpinKeyUp);
			this.SpinTotalLen.ValueChanged += new System.EventHandler(this.ValueChanged);
			// 
			// CounterFPEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.SpinTotalLen);
			this.Controls.Add(this.lblTotalLen);
			this.Controls.Add(this.cbResetOnFolderChange);
			this.Controls.Add(this.comboLZM);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.spinIncBy);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.spinInitial);
			this.Controls.Add(this.label2);
			this.Name = "CounterFPEditor";
			this.Size = new System.Drawing.Size(384, 104);
			((System.ComponentModel.ISupportInitialize)(this.spinIncBy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinInitial)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SpinTotalLen)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void ValueChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}

		private void SpinKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			((NumericUpDown) sender).Value.ToString();
		}

		private void comboLZM_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			OnLZMChange();
			// Runs after the visibility update so the new mode is stored through the same
			// SyncFilter path as the other controls.
			ValueChanged( this, e );
		}
	}
}
