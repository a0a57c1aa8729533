using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Editor of the filters that take a count of characters from one side of the name (LeftTrim,
	/// RightTrim, RightExtract): their TrimLen, with the visual trim helper.
	/// </summary>
	public abstract class TrimLenFilterEditor : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		protected Filter mFilter;
		private bool mFromRight;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.NumericUpDown spinTrim;
		private System.Windows.Forms.Label lblTitle2;
		private System.Windows.Forms.TextBox tbTrimHelper;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;

		//Used to shield of the filter event handling while the UI gets synchronized because
		//of a update called from the filter.
		private bool mBlockSyncFilter = false;

		/// <summary>
		/// Title is the text before the count, Side "left" or "right", Action what the marked text
		/// does ("trim", "extract").
		/// </summary>
		protected TrimLenFilterEditor(Filter f, string Title, string Side, string Action)
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			lblTitle.Text = Title;
			lblTitle2.Text = "most " + Side + " characters";
			label2.Text = "You can drag an item to the text box and mark the text you wish to " + Action + " from the " + Side + " part.";
			mFromRight = Side == "right";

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
			this.lblTitle = new System.Windows.Forms.Label();
			this.spinTrim = new System.Windows.Forms.NumericUpDown();
			this.lblTitle2 = new System.Windows.Forms.Label();
			this.tbTrimHelper = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.spinTrim)).BeginInit();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 16);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(96, 24);
			this.lblTitle.TabIndex = 0;
			// 
			// spinTrim
			// 
			this.spinTrim.Location = new System.Drawing.Point(112, 14);
			this.spinTrim.Maximum = new System.Decimal(new int[] {
																	 1000,
																	 0,
																	 0,
																	 0});
			this.spinTrim.Name = "spinTrim";
			this.spinTrim.Size = new System.Drawing.Size(40, 20);
			this.spinTrim.TabIndex = 1;
			this.spinTrim.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.spinTrim.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spinTrim_KeyUp);
			this.spinTrim.ValueChanged += new System.EventHandler(this.spinTrim_ValueChanged);
			// 
			// lblTitle2
			// 
			this.lblTitle2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblTitle2.Location = new System.Drawing.Point(160, 16);
			this.lblTitle2.Name = "lblTitle2";
			this.lblTitle2.Size = new System.Drawing.Size(192, 24);
			this.lblTitle2.TabIndex = 2;
			// 
			// tbTrimHelper
			// 
			this.tbTrimHelper.AllowDrop = true;
			this.tbTrimHelper.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbTrimHelper.HideSelection = false;
			this.tbTrimHelper.Location = new System.Drawing.Point(8, 80);
			this.tbTrimHelper.Name = "tbTrimHelper";
			this.tbTrimHelper.ReadOnly = true;
			this.tbTrimHelper.Size = new System.Drawing.Size(328, 20);
			this.tbTrimHelper.TabIndex = 4;
			this.tbTrimHelper.Text = "[ Drag Item Here ]";
			this.tbTrimHelper.DragDrop += new System.Windows.Forms.DragEventHandler(this.tbTrimHelper_DragDrop);
			this.tbTrimHelper.DragEnter += new System.Windows.Forms.DragEventHandler(this.tbTrimHelper_DragEnter);
			this.tbTrimHelper.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbTrimHelper_MouseUp);
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label2.Location = new System.Drawing.Point(8, 104);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(328, 32);
			this.label2.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 20);
			this.label1.TabIndex = 3;
			this.label1.Text = "Visual Trim Helper:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TrimLenFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tbTrimHelper);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblTitle2);
			this.Controls.Add(this.spinTrim);
			this.Controls.Add(this.lblTitle);
			this.Name = "TrimLenFilterEditor";
			this.Size = new System.Drawing.Size(344, 136);
			((System.ComponentModel.ISupportInitialize)(this.spinTrim)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The filter's count of characters.
		/// </summary>
		protected abstract int TrimLen { get; set; }

		private void SyncUI()
		{
			// Setting Value raises ValueChanged; the flag keeps SyncFilter from writing the value
			// back and raising OnChanged. TrimLen must lie within 0..1000 or the setter throws.
			mBlockSyncFilter = true;

			spinTrim.Value = TrimLen;

			mBlockSyncFilter = false;
		}

		private void SyncFilter()
		{
			if (mBlockSyncFilter)
				return;

			TrimLen = (int)spinTrim.Value;
			UpdateTrimHelper();
			mFilter.OnChanged();
		}

		private void spinTrim_ValueChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}

		private void spinTrim_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Reading Value commits typed text, so ValueChanged fires while typing rather than on
			// leaving the box.
			spinTrim.Value.ToString();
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
			//Visual Trim Helper selection successfull?
			if (mFromRight)
			{
				int selStart = tbTrimHelper.SelectionStart;

				// The selection is stretched to the end of the text, so only its start counts: in a
				// 10 char text, selecting 2 chars from index 4 sets TrimLen to 6, and a plain click
				// sets it to the count of characters right of the caret.
				tbTrimHelper.SelectionStart = selStart;
				tbTrimHelper.SelectionLength = tbTrimHelper.TextLength - selStart;
			}
			else
			{
				int selEnd = tbTrimHelper.SelectionStart+tbTrimHelper.SelectionLength;

				// The selection is stretched to start at 0, so only its end counts: selecting 3 chars
				// from index 4 sets TrimLen to 7, and a plain click sets it to the caret position.
				tbTrimHelper.SelectionStart = 0;
				tbTrimHelper.SelectionLength = selEnd;
			}
			
			//sync filter
			TrimLen = tbTrimHelper.SelectionLength;

			//sync UI
			SyncUI();
			// Raised here because SyncUI blocks SyncFilter, which would otherwise raise it.
			mFilter.OnChanged();
		}	

		private void UpdateTrimHelper()
		{
			if (mFromRight)
			{
				tbTrimHelper.SelectionStart = Math.Max(0, tbTrimHelper.TextLength - TrimLen);
				tbTrimHelper.SelectionLength = tbTrimHelper.TextLength - tbTrimHelper.SelectionStart;
			}
			else
			{
				tbTrimHelper.SelectionStart = 0;
				tbTrimHelper.SelectionLength = TrimLen;
			}
		}
		
	}
}
