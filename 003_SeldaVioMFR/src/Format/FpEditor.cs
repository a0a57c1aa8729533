/*
 * A modal dialog that hosts a formatting parameter's editor control and shows the resulting format
 * string live, along with a preview of its output for one rename item. The item comes from the
 * shared ApplyContext.Current, whose RenameItem this dialog sets as the user steps through the
 * list with the up and down buttons. Every Changed event from the parameter refreshes both boxes.
 * Cancel restores the format string captured at construction.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SeldaVio.MFR.Apply;
using SeldaVio.MFR.Format;
using System.Globalization;

namespace SeldaVio.MFR.Format
{
    public class FpEditor : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox tbFormatString;
        private System.Windows.Forms.GroupBox gbConfig;
        private System.Windows.Forms.GroupBox gbFormatString;

        private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// The format string captured at construction, restored on Cancel.
		/// </summary>
		private String mOrgFormatString;


		private System.Windows.Forms.GroupBox gbPreview;
		private System.Windows.Forms.TextBox tbPreviewResult;
		private System.Windows.Forms.TextBox tbSample;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDown;

		/// <summary>
		/// Zero-based position in the rename list; the up and down buttons are enabled only while a
		/// step stays in range.
		/// </summary>
		private int mRenameItemIndex;
		private System.Windows.Forms.Label lblItemIndex;
		private FormattingParameter mFormattingParameter;

		public FpEditor()
		{
			InitializeComponent();
		}

		public FpEditor(FormattingParameter pFormattingParameter)
			: this()
		{
			this.mFormattingParameter = pFormattingParameter;
			this.mOrgFormatString = mFormattingParameter.GetFormatString();

			Control cEditor = pFormattingParameter.GetEditor();
			if(cEditor == null)
				throw new Exception("Formatting parameter does not have an editor");

			// Sizes the window around the editor. For a 400×200 editor with the designer's 64- and
			// 81-pixel groups, the client area is 430 wide and 200+90+64+81 = 435 high.
			this.ClientSize = new Size(cEditor.Width + 30, cEditor.Height + 90 + this.gbFormatString.Height + this.gbPreview.Height);
			this.gbConfig.Controls.Add(cEditor);
			cEditor.Dock = DockStyle.Fill;

			this.mFormattingParameter.Changed += new EventHandler(FP_Changed);

			updateCurrentItem();

			OnFPChanged();
		}

		private void updateCurrentItem()
		{
            // With no rename info, or an index past the end, RenameItem is cleared so
            // updatePreview shows nothing.
            if (ApplyContext.Current.RenameInfo == null
                || ApplyContext.Current.RenameInfo.RenameItemList.Count <= this.mRenameItemIndex)
			{

				this.btnUp.Enabled = false;
				this.btnDown.Enabled = false;
				this.tbSample.Text = "<Rename list is empty>";
				this.tbPreviewResult.Text = "<Preview N/A>";
                ApplyContext.Current.RenameItem = null;
				this.lblItemIndex.Text = String.Empty;
				return;
			}

            ApplyContext.Current.RenameItem = ApplyContext.Current.RenameInfo.RenameItemList.GetItem(this.mRenameItemIndex);

            this.tbSample.Text = ApplyContext.Current.RenameInfo.RenameItemList.GetItem(this.mRenameItemIndex).FullName;
			// Shown 1-based.
			this.lblItemIndex.Text = (this.mRenameItemIndex + 1).ToString(CultureInfo.InvariantCulture);

			this.btnUp.Enabled = mRenameItemIndex > 0;
            this.btnDown.Enabled = mRenameItemIndex < ApplyContext.Current.RenameInfo.RenameItemList.Count - 1;

			updatePreview();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.gbConfig = new System.Windows.Forms.GroupBox();
			this.gbFormatString = new System.Windows.Forms.GroupBox();
			this.tbFormatString = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbPreview = new System.Windows.Forms.GroupBox();
			this.btnDown = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.tbPreviewResult = new System.Windows.Forms.TextBox();
			this.tbSample = new System.Windows.Forms.TextBox();
			this.lblItemIndex = new System.Windows.Forms.Label();
			this.gbFormatString.SuspendLayout();
			this.gbPreview.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(143, 432);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "&OK";
			// 
			// gbConfig
			// 
			this.gbConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbConfig.Location = new System.Drawing.Point(8, 8);
			this.gbConfig.Name = "gbConfig";
			this.gbConfig.Size = new System.Drawing.Size(428, 244);
			this.gbConfig.TabIndex = 0;
			this.gbConfig.TabStop = false;
			this.gbConfig.Text = "Formatting Parameter Configuration";
			// 
			// gbFormatString
			// 
			this.gbFormatString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbFormatString.Controls.Add(this.tbFormatString);
			this.gbFormatString.Location = new System.Drawing.Point(9, 356);
			this.gbFormatString.Name = "gbFormatString";
			this.gbFormatString.Size = new System.Drawing.Size(428, 64);
			this.gbFormatString.TabIndex = 1;
			this.gbFormatString.TabStop = false;
			this.gbFormatString.Text = "Resulting Format String";
			// 
			// tbFormatString
			// 
			this.tbFormatString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbFormatString.Location = new System.Drawing.Point(8, 24);
			this.tbFormatString.Name = "tbFormatString";
			this.tbFormatString.ReadOnly = true;
			this.tbFormatString.Size = new System.Drawing.Size(412, 20);
			this.tbFormatString.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(223, 432);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// gbPreview
			// 
			this.gbPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbPreview.Controls.Add(this.lblItemIndex);
			this.gbPreview.Controls.Add(this.btnDown);
			this.gbPreview.Controls.Add(this.btnUp);
			this.gbPreview.Controls.Add(this.tbPreviewResult);
			this.gbPreview.Controls.Add(this.tbSample);
			this.gbPreview.Location = new System.Drawing.Point(9, 258);
			this.gbPreview.Name = "gbPreview";
			this.gbPreview.Size = new System.Drawing.Size(428, 81);
			this.gbPreview.TabIndex = 2;
			this.gbPreview.TabStop = false;
			this.gbPreview.Text = "Preview";
			// 
			// btnDown
			// 
			this.btnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDown.Image = SeldaVio.MFR.Properties.Resources.Down;
			this.btnDown.Location = new System.Drawing.Point(392, 17);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(26, 23);
			this.btnDown.TabIndex = 3;
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnUp
			// 
			this.btnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUp.Image = global::SeldaVio.MFR.Properties.Resources.up;
			this.btnUp.Location = new System.Drawing.Point(311, 16);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(26, 23);
			this.btnUp.TabIndex = 2;
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// tbPreviewResult
			// 
			this.tbPreviewResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbPreviewResult.Location = new System.Drawing.Point(6, 45);
			this.tbPreviewResult.Name = "tbPreviewResult";
			this.tbPreviewResult.ReadOnly = true;
			this.tbPreviewResult.Size = new System.Drawing.Size(412, 20);
			this.tbPreviewResult.TabIndex = 1;
			// 
			// tbSample
			// 
			this.tbSample.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbSample.Location = new System.Drawing.Point(6, 19);
			this.tbSample.Name = "tbSample";
			this.tbSample.ReadOnly = true;
			this.tbSample.Size = new System.Drawing.Size(299, 20);
			this.tbSample.TabIndex = 0;
			// 
			// lblItemIndex
			// 
			this.lblItemIndex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblItemIndex.Location = new System.Drawing.Point(339, 19);
			this.lblItemIndex.Name = "lblItemIndex";
			this.lblItemIndex.Size = new System.Drawing.Size(53, 20);
			this.lblItemIndex.TabIndex = 4;
			this.lblItemIndex.Text = "#1";
			this.lblItemIndex.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// FpEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(446, 462);
			this.Controls.Add(this.gbPreview);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.gbFormatString);
			this.Controls.Add(this.gbConfig);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.KeyPreview = true;
			this.Name = "FpEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Formatting Parameter Editor";
			this.gbFormatString.ResumeLayout(false);
			this.gbFormatString.PerformLayout();
			this.gbPreview.ResumeLayout(false);
			this.gbPreview.PerformLayout();
			this.ResumeLayout(false);

		}
        #region Updater methods

        private void OnFPChanged()
        {
            this.tbFormatString.Text = this.mFormattingParameter.ToString();
            updatePreview();
        }

        private void updatePreview()
        {
			if(ApplyContext.Current.RenameItem ==  null)
			{
				this.tbPreviewResult.Text = String.Empty;
				return;
			}

			try
			{
                
				// The parameter is set from its own format string, then run through
				// BeforeGroupApply and Apply in the same order a Formatter uses. Any exception
				// shows as "ERROR: " plus its message.
				String s = this.mFormattingParameter.GetFormatString();
				this.mFormattingParameter.SetFormatString(s);
                this.mFormattingParameter.BeforeGroupApply();
				this.tbPreviewResult.Text = this.mFormattingParameter.Apply();
			}
			catch(Exception ex)
			{
				this.tbPreviewResult.Text = "ERROR: " + ex.Message;
			}

            // AfterGroupApply runs even when the preview failed, closing the cycle that
            // BeforeGroupApply opened; its errors are ignored.
            try
            {
                this.mFormattingParameter.AfterGroupApply();
            }
            catch (Exception) { }
        }
        #endregion
		#region Event handlers


		private void FP_Changed(Object sender, EventArgs e)
        {
            this.OnFPChanged();
        }

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Errors while restoring the original format are ignored, so Cancel still closes the
			// dialog.
			try
			{
				this.mFormattingParameter.SetFormatString(this.mOrgFormatString);
				this.mFormattingParameter.SyncEditorUI();
			}
			catch{}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			mRenameItemIndex++;
			updateCurrentItem();
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			mRenameItemIndex--;
			updateCurrentItem();
		}

		#endregion
	}
}
