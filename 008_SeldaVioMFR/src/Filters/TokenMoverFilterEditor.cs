/*
 * WinForms control that edits a TokenMoverFilter's separator string, token number and move
 * distance. After the handle is created, SyncUI loads the three values into the controls with
 * mBlockSyncFilter set, so the change events they raise do not write back. Later edits to any
 * control run SyncFilter, which copies all three values into the filter and calls OnChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace SeldaVio.MFR.Filters {
	/// <summary>
	/// Interface to the Token Mover Filter
	/// </summary>
	public class TokenMoverFilterEditor : UserControl {
		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.Container components;

		private TokenMoverFilter	mFilter=null;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.FolderBrowserDialog mFolderBrowserDialog;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbSepString;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown spinTokenNum;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown spinPlaces;
		private bool mBlockSyncFilter = false;

		public TokenMoverFilterEditor() : base() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Use this constructor, since SyncUI and SyncFilter dereference mFilter.
		/// </summary>
		public TokenMoverFilterEditor(TokenMoverFilter f) : this() {
			mFilter = f;
		}

		/// <summary>
		/// Called after the control's underlying handle has been created.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated (e);
			SyncUI();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if (disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.mFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.label4 = new System.Windows.Forms.Label();
			this.tbSepString = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.spinTokenNum = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.spinPlaces = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.spinTokenNum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinPlaces)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Token seperator string:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 72);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(184, 23);
			this.label4.TabIndex = 6;
			this.label4.Text = "(Negative value moves left)";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbSepString
			// 
			this.tbSepString.Location = new System.Drawing.Point(144, 8);
			this.tbSepString.MaxLength = 50;
			this.tbSepString.Name = "tbSepString";
			this.tbSepString.Size = new System.Drawing.Size(72, 20);
			this.tbSepString.TabIndex = 1;
			this.tbSepString.Text = "";
			this.tbSepString.TextChanged += new System.EventHandler(this.ValueChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 32);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(128, 23);
			this.label5.TabIndex = 2;
			this.label5.Text = "Token number to move:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// spinTokenNum
			// 
			this.spinTokenNum.Location = new System.Drawing.Point(144, 32);
			this.spinTokenNum.Maximum = new System.Decimal(new int[] {
																																 1000,
																																 0,
																																 0,
																																 0});
			this.spinTokenNum.Minimum = new System.Decimal(new int[] {
																																 1,
																																 0,
																																 0,
																																 0});
			this.spinTokenNum.Name = "spinTokenNum";
			this.spinTokenNum.Size = new System.Drawing.Size(56, 20);
			this.spinTokenNum.TabIndex = 3;
			this.spinTokenNum.Value = new System.Decimal(new int[] {
																															 1,
																															 0,
																															 0,
																															 0});
			this.spinTokenNum.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spinTokenNum_KeyUp);
			this.spinTokenNum.ValueChanged += new System.EventHandler(this.ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(128, 23);
			this.label2.TabIndex = 4;
			this.label2.Text = "Places to move:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// spinPlaces
			// 
			this.spinPlaces.Location = new System.Drawing.Point(144, 56);
			this.spinPlaces.Maximum = new System.Decimal(new int[] {
																															 999,
																															 0,
																															 0,
																															 0});
			this.spinPlaces.Minimum = new System.Decimal(new int[] {
																															 999,
																															 0,
																															 0,
																															 -2147483648});
			this.spinPlaces.Name = "spinPlaces";
			this.spinPlaces.Size = new System.Drawing.Size(56, 20);
			this.spinPlaces.TabIndex = 5;
			this.spinPlaces.Value = new System.Decimal(new int[] {
																														 1,
																														 0,
																														 0,
																														 0});
			this.spinPlaces.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spinPlaces_KeyUp);
			this.spinPlaces.ValueChanged += new System.EventHandler(this.ValueChanged);
			// 
			// TokenMoverFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.spinPlaces);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.spinTokenNum);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.tbSepString);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label1);
			this.Name = "TokenMoverFilterEditor";
			this.Size = new System.Drawing.Size(232, 112);
			((System.ComponentModel.ISupportInitialize)(this.spinTokenNum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinPlaces)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		private void SyncUI() {
			mBlockSyncFilter = true;
			tbSepString.Text = mFilter.TokenSep;
			// TokenNum must lie in the range 1 to 1000 and MovePlaces in the range -999 to 999,
			// matching the spinners' ranges, or setting Value throws.
			spinTokenNum.Value = mFilter.TokenNum;
			spinPlaces.Value = mFilter.MovePlaces;
			mBlockSyncFilter = false;		
		}

		private void SyncFilter() {
			if(mBlockSyncFilter)
				return;

			mFilter.TokenNum = (int)spinTokenNum.Value;
			// TextChanged fires on each keystroke, so the filter and OnChanged see every partial
			// separator as it is typed.
			mFilter.TokenSep = tbSepString.Text;
			mFilter.MovePlaces = (int)spinPlaces.Value;
			mFilter.OnChanged();
		}

		private void ValueChanged(object sender, System.EventArgs e) {
			SyncFilter();
		}

		private void spinTokenNum_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			string val = spinTokenNum.Value.ToString();
		}

		private void spinPlaces_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			string val = spinPlaces.Value.ToString();
		}

	}
}
