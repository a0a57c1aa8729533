/*
 * Edits a folder formatting parameter's level, which is how many folders up from the item the name
 * is taken. The constructor that takes the parameter stores it and calls SyncUI, which sets the
 * spin while mBlockSyncFilter is on. A later change of the spin's value goes through ValueChanged
 * to SyncFilter, which writes the level back and calls OnChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Editor of FolderFormattingParameter: how many folders up the name is taken from.
	/// </summary>
	public class FolderFPEditor : UserControl, IFormattingParameterEditor
	{
		private Label label1;
		private Label label2;
		private System.ComponentModel.Container components = null;
		private FolderFormattingParameter mFormattingParameter;

		private NumericUpDown spinLevel;
		/// <summary>
		/// Keeps the ValueChanged event raised by SyncUI's own assignment from writing the level
		/// back and calling OnChanged as if the user had changed it.
		/// </summary>
		private bool mBlockSyncFilter = false;

		public FolderFPEditor()
		{
			InitializeComponent();
		}

		public FolderFPEditor( FolderFormattingParameter pFormattingParameter ) :
			this()
		{
			mFormattingParameter = pFormattingParameter;
			SyncUI();
		}

		#region IFormattingParameterEditor Members

		public void SyncUI()
		{
			mBlockSyncFilter = true;

			// The spin takes 1 to 20, the range SetFormatString accepts.
			spinLevel.Value = mFormattingParameter.Level;

			mBlockSyncFilter = false;
		}

		public void SyncFilter()
		{
			if( mBlockSyncFilter )
				return;

			// The spin holds a Decimal, so its value is cast to the parameter's int level before
			// OnChanged tells listeners of the change.
			mFormattingParameter.Level = (int) spinLevel.Value;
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
			this.spinLevel = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.spinLevel)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Parent folder level:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// spinLevel
			// 
			this.spinLevel.Location = new System.Drawing.Point(136, 8);
			this.spinLevel.Maximum = new System.Decimal(new int[] {
			20,
			0,
			0,
			0});
			this.spinLevel.Minimum = new System.Decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spinLevel.Name = "spinLevel";
			this.spinLevel.Size = new System.Drawing.Size(56, 20);
			this.spinLevel.TabIndex = 1;
			this.spinLevel.Value = new System.Decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spinLevel.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SpinKeyUp);
			this.spinLevel.ValueChanged += new System.EventHandler(this.ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(296, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "1 is the folder holding the item, 2 the one above it, ...";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FolderFPEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.spinLevel);
			this.Controls.Add(this.label1);
			this.Name = "FolderFPEditor";
			this.Size = new System.Drawing.Size(312, 64);
			((System.ComponentModel.ISupportInitialize)(this.spinLevel)).EndInit();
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
	}
}
