/*
 * WinForms control that edits a FixLZFilter's TargetLen and FirstOnly. Once the handle exists,
 * SyncUI copies the filter's values into the controls. After that, any change to the spinner or
 * the check box runs SyncFilter, which writes both values back and calls OnChanged.
 * mBlockSyncFilter stops the control changes made by SyncUI from echoing back into the filter.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace SeldaVio.MFR.Filters {
	/// <summary>
	/// Interface to the Fix Leading 0's Filter
	/// </summary>
	public class FixLZFilterEditor : UserControl {
		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.Container components;

		private FixLZFilter	mFilter= null;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.FolderBrowserDialog mFolderBrowserDialog;
		private System.Windows.Forms.NumericUpDown spinPos;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox cbFirst;
		private bool mBlockSyncFilter = false;

		public FixLZFilterEditor() : base() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// The parameterless constructor leaves mFilter null, and SyncUI and SyncFilter both
		/// dereference it, so the editor needs this constructor.
		/// </summary>
		public FixLZFilterEditor(FixLZFilter f) : this() {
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
			this.spinPos = new System.Windows.Forms.NumericUpDown();
			this.cbFirst = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.spinPos)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(216, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Ensure that numbers have  at least ";
			// 
			// spinPos
			// 
			this.spinPos.Location = new System.Drawing.Point(232, 8);
			this.spinPos.Maximum = new System.Decimal(new int[] {
																														30,
																														0,
																														0,
																														0});
			this.spinPos.Minimum = new System.Decimal(new int[] {
																														2,
																														0,
																														0,
																														0});
			this.spinPos.Name = "spinPos";
			this.spinPos.Size = new System.Drawing.Size(56, 20);
			this.spinPos.TabIndex = 1;
			this.spinPos.Value = new System.Decimal(new int[] {
																													2,
																													0,
																													0,
																													0});
			this.spinPos.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spinPos_KeyUp);
			this.spinPos.ValueChanged += new System.EventHandler(this.ValueChanged);
			// 
			// cbFirst
			// 
			this.cbFirst.Location = new System.Drawing.Point(8, 32);
			this.cbFirst.Name = "cbFirst";
			this.cbFirst.Size = new System.Drawing.Size(248, 24);
			this.cbFirst.TabIndex = 3;
			this.cbFirst.Text = "Apply to first number in name only.";
			this.cbFirst.CheckedChanged += new System.EventHandler(this.ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(296, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "digits.";
			// 
			// FixLZFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbFirst);
			this.Controls.Add(this.spinPos);
			this.Controls.Add(this.label1);
			this.Name = "FixLZFilterEditor";
			this.Size = new System.Drawing.Size(352, 64);
			((System.ComponentModel.ISupportInitialize)(this.spinPos)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		private void SyncUI() {
			mBlockSyncFilter = true;
			// Setting Value outside spinPos's range of 2 to 30 throws ArgumentOutOfRangeException,
			// so TargetLen must already lie within that range when the handle is created.
			spinPos.Value = mFilter.TargetLen;
			cbFirst.Checked = mFilter.FirstOnly;
			mBlockSyncFilter = false;		
		}

		private void SyncFilter() {
			if(mBlockSyncFilter)
				return;

			mFilter.TargetLen= (int)spinPos.Value;
			mFilter.FirstOnly= cbFirst.Checked;
			// OnChanged runs only after both fields have been written, so listeners see a
			// consistent pair of values.
			mFilter.OnChanged();
		}

		private void ValueChanged(object sender, System.EventArgs e) {
			SyncFilter();
		}

		private void spinPos_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			string val = spinPos.Value.ToString();
		}

	}
}
