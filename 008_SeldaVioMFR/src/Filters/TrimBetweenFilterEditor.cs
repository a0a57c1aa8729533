/*
 * Lets the user set the range a TrimBetweenFilter removes, as two signed positions, through two
 * spin-and-side pairs or by marking text in a read-only helper box. SyncUI copies the filter into
 * the controls with mBlockSyncFilter set, so the change events it raises stop in SyncFilter. Any
 * control change runs SyncFilter, which rebuilds both positions from all four controls, re-marks
 * the helper and then calls OnChanged. A mouse selection in the helper writes both positions
 * directly, then refreshes the controls and calls OnChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Editor of TrimBetweenFilter: the first and last position of the range to remove.
	/// </summary>
	public class TrimBetweenFilterEditor : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private TrimBetweenFilter mFilter;
		private System.Windows.Forms.Label lblFrom;
		private System.Windows.Forms.NumericUpDown spinFrom;
		private System.Windows.Forms.Label lblFromSide;
		private System.Windows.Forms.ComboBox comboFromSide;
		private System.Windows.Forms.Label lblTo;
		private System.Windows.Forms.NumericUpDown spinTo;
		private System.Windows.Forms.Label lblToSide;
		private System.Windows.Forms.ComboBox comboToSide;
		private System.Windows.Forms.Label lblIncl;
		private System.Windows.Forms.TextBox tbTrimHelper;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;

		//Used to shield of the filter event handling while the UI gets synchronized because
		//of a update called from the filter.
		private bool mBlockSyncFilter = false;

		public TrimBetweenFilterEditor()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		public TrimBetweenFilterEditor(TrimBetweenFilter f) : this()
		{
			// mFilter must be set before SyncUI, which reads it; the helper is set up after that,
			// so UpdateTrimHelper marks the range in the helper's text as OnTrimHelperInit left
			// it.
			mFilter = f;
			SyncUI();
			TrimHelper.OnTrimHelperInit(f, tbTrimHelper);
			UpdateTrimHelper();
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
			this.lblFrom = new System.Windows.Forms.Label();
			this.spinFrom = new System.Windows.Forms.NumericUpDown();
			this.lblFromSide = new System.Windows.Forms.Label();
			this.comboFromSide = new System.Windows.Forms.ComboBox();
			this.lblTo = new System.Windows.Forms.Label();
			this.spinTo = new System.Windows.Forms.NumericUpDown();
			this.lblToSide = new System.Windows.Forms.Label();
			this.comboToSide = new System.Windows.Forms.ComboBox();
			this.lblIncl = new System.Windows.Forms.Label();
			this.tbTrimHelper = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.spinFrom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinTo)).BeginInit();
			this.SuspendLayout();
			// 
			// lblFrom
			// 
			this.lblFrom.Location = new System.Drawing.Point(8, 16);
			this.lblFrom.Name = "lblFrom";
			this.lblFrom.Size = new System.Drawing.Size(96, 24);
			this.lblFrom.TabIndex = 0;
			this.lblFrom.Text = "Remove from";
			// 
			// spinFrom
			// 
			this.spinFrom.Location = new System.Drawing.Point(112, 14);
			this.spinFrom.Maximum = new System.Decimal(new int[] {
																	 1000,
																	 0,
																	 0,
																	 0});
			this.spinFrom.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.spinFrom.Name = "spinFrom";
			this.spinFrom.Size = new System.Drawing.Size(48, 20);
			this.spinFrom.TabIndex = 1;
			this.spinFrom.Value = new System.Decimal(new int[] {
																   2,
																   0,
																   0,
																   0});
			this.spinFrom.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SpinKeyUp);
			this.spinFrom.ValueChanged += new System.EventHandler(this.ValueChanged);
			// 
			// lblFromSide
			// 
			this.lblFromSide.Location = new System.Drawing.Point(168, 16);
			this.lblFromSide.Name = "lblFromSide";
			this.lblFromSide.Size = new System.Drawing.Size(56, 24);
			this.lblFromSide.TabIndex = 2;
			this.lblFromSide.Text = "from the";
			// 
			// comboFromSide
			// 
			this.comboFromSide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboFromSide.Items.AddRange(new object[] {
															   "left",
															   "right"});
			this.comboFromSide.Location = new System.Drawing.Point(224, 14);
			this.comboFromSide.Name = "comboFromSide";
			this.comboFromSide.Size = new System.Drawing.Size(64, 21);
			this.comboFromSide.TabIndex = 3;
			this.comboFromSide.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
			// 
			// lblTo
			// 
			this.lblTo.Location = new System.Drawing.Point(8, 40);
			this.lblTo.Name = "lblTo";
			this.lblTo.Size = new System.Drawing.Size(96, 24);
			this.lblTo.TabIndex = 4;
			this.lblTo.Text = "to";
			// 
			// spinTo
			// 
			this.spinTo.Location = new System.Drawing.Point(112, 38);
			this.spinTo.Maximum = new System.Decimal(new int[] {
																   1000,
																   0,
																   0,
																   0});
			this.spinTo.Minimum = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.spinTo.Name = "spinTo";
			this.spinTo.Size = new System.Drawing.Size(48, 20);
			this.spinTo.TabIndex = 5;
			this.spinTo.Value = new System.Decimal(new int[] {
																 4,
																 0,
																 0,
																 0});
			this.spinTo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SpinKeyUp);
			this.spinTo.ValueChanged += new System.EventHandler(this.ValueChanged);
			// 
			// lblToSide
			// 
			this.lblToSide.Location = new System.Drawing.Point(168, 40);
			this.lblToSide.Name = "lblToSide";
			this.lblToSide.Size = new System.Drawing.Size(56, 24);
			this.lblToSide.TabIndex = 6;
			this.lblToSide.Text = "from the";
			// 
			// comboToSide
			// 
			this.comboToSide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboToSide.Items.AddRange(new object[] {
															 "left",
															 "right"});
			this.comboToSide.Location = new System.Drawing.Point(224, 38);
			this.comboToSide.Name = "comboToSide";
			this.comboToSide.Size = new System.Drawing.Size(64, 21);
			this.comboToSide.TabIndex = 7;
			this.comboToSide.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
			// 
			// lblIncl
			// 
			this.lblIncl.Location = new System.Drawing.Point(296, 40);
			this.lblIncl.Name = "lblIncl";
			this.lblIncl.Size = new System.Drawing.Size(40, 24);
			this.lblIncl.TabIndex = 8;
			this.lblIncl.Text = "(incl.)";
			// 
			// tbTrimHelper
			// 
			this.tbTrimHelper.AllowDrop = true;
			this.tbTrimHelper.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbTrimHelper.HideSelection = false;
			this.tbTrimHelper.Location = new System.Drawing.Point(8, 104);
			this.tbTrimHelper.Name = "tbTrimHelper";
			this.tbTrimHelper.ReadOnly = true;
			this.tbTrimHelper.Size = new System.Drawing.Size(328, 20);
			this.tbTrimHelper.TabIndex = 10;
			this.tbTrimHelper.Text = "[ Drag Item Here ]";
			this.tbTrimHelper.DragDrop += new System.Windows.Forms.DragEventHandler(this.tbTrimHelper_DragDrop);
			this.tbTrimHelper.DragEnter += new System.Windows.Forms.DragEventHandler(this.tbTrimHelper_DragEnter);
			this.tbTrimHelper.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbTrimHelper_MouseUp);
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label2.Location = new System.Drawing.Point(8, 128);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(328, 32);
			this.label2.TabIndex = 11;
			this.label2.Text = "You can drag an item to the text box and mark the text you wish to remove.";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 80);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 20);
			this.label1.TabIndex = 9;
			this.label1.Text = "Visual Trim Helper:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TrimBetweenFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tbTrimHelper);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblIncl);
			this.Controls.Add(this.comboToSide);
			this.Controls.Add(this.lblToSide);
			this.Controls.Add(this.spinTo);
			this.Controls.Add(this.lblTo);
			this.Controls.Add(this.comboFromSide);
			this.Controls.Add(this.lblFromSide);
			this.Controls.Add(this.spinFrom);
			this.Controls.Add(this.lblFrom);
			this.Name = "TrimBetweenFilterEditor";
			this.Size = new System.Drawing.Size(344, 160);
			((System.ComponentModel.ISupportInitialize)(this.spinFrom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinTo)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void SyncUI()
		{
			mBlockSyncFilter = true;

			// A position is stored signed: the spin shows its size and the combo its side, "right"
			// meaning negative, so TrimTo -2 shows as 2 from the right.
			spinFrom.Value = Math.Abs(mFilter.TrimFrom);
			comboFromSide.SelectedIndex = mFilter.TrimFrom < 0 ? 1 : 0;
			spinTo.Value = Math.Abs(mFilter.TrimTo);
			comboToSide.SelectedIndex = mFilter.TrimTo < 0 ? 1 : 0;

			mBlockSyncFilter = false;
		}

		private void SyncFilter()
		{
			if (mBlockSyncFilter)
				return;

			// Each call rebuilds both positions from all four controls, so a spin value of 3 with
			// "right" chosen gives TrimFrom -3.
			mFilter.TrimFrom = (int)spinFrom.Value;
			if (comboFromSide.SelectedIndex == 1)
				mFilter.TrimFrom = -mFilter.TrimFrom;

			mFilter.TrimTo = (int)spinTo.Value;
			if (comboToSide.SelectedIndex == 1)
				mFilter.TrimTo = -mFilter.TrimTo;

			// The helper selection is refreshed before OnChanged notifies listeners.
			UpdateTrimHelper();
			mFilter.OnChanged();
		}

		private void ValueChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}

		private void SpinKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			((NumericUpDown) sender).Value.ToString();
		}

		private void tbTrimHelper_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TrimHelper.OnTrimHelperDragEnter(e);
		}

		private void tbTrimHelper_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TrimHelper.OnTrimHelperDragDrop(e, mFilter, tbTrimHelper);
		}

		private void tbTrimHelper_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//Visual Trim Helper selection successfull? A plain click marks nothing to remove.
			if (tbTrimHelper.SelectionLength == 0)
				return;

			//sync filter: the selection gives both positions, counted from the left
			mFilter.TrimFrom = tbTrimHelper.SelectionStart + 1;
			// Selecting 3 characters from index 4 gives TrimFrom 5 and TrimTo 7, which are
			// 1-based, inclusive and counted from the left. The SyncUI below then shows both as
			// "left" without re-marking the helper, because the events it raises stop at the block
			// flag.
			mFilter.TrimTo = tbTrimHelper.SelectionStart + tbTrimHelper.SelectionLength;

			//sync UI
			SyncUI();
			mFilter.OnChanged();
		}	

		private void UpdateTrimHelper()
		{
			int start, len;
			// GetTrimPos turns the signed positions into a start index and a length within the
			// helper text.
			TrimBetweenFilter.GetTrimPos(tbTrimHelper.Text, mFilter.TrimFrom, mFilter.TrimTo, out start, out len);
			// Start stays -1 only for an empty text.
			if (start < 0) return;
			tbTrimHelper.SelectionStart = start;
			tbTrimHelper.SelectionLength = len;
		}
		
	}
}
