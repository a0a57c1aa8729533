/*
 * Dialog that edits the presets folder held in Context.Current.PresetPath. The text box is
 * reloaded from it each time the form becomes visible, and only OK writes it back, so Cancel
 * discards any edits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SeldaVio.MFR.Forms
{
	/// <summary>
	/// The options dialog.
	/// </summary>
	public class OptionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblPresetPath;
		private System.Windows.Forms.TextBox tbPresetPath;
		private System.Windows.Forms.Button btnBrowse;

		public OptionsForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblPresetPath = new System.Windows.Forms.Label();
			this.tbPresetPath = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPresetPath
			// 
			this.lblPresetPath.Location = new System.Drawing.Point(8, 16);
			this.lblPresetPath.Name = "lblPresetPath";
			this.lblPresetPath.Size = new System.Drawing.Size(200, 16);
			this.lblPresetPath.Text = "Presets folder:";
			// 
			// tbPresetPath
			// 
			this.tbPresetPath.Location = new System.Drawing.Point(8, 36);
			this.tbPresetPath.Name = "tbPresetPath";
			this.tbPresetPath.Size = new System.Drawing.Size(336, 20);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(350, 34);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(29, 23);
			this.btnBrowse.Text = "...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(216, 128);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(304, 128);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(392, 163);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblPresetPath);
			this.Controls.Add(this.tbPresetPath);
			this.Controls.Add(this.btnBrowse);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Reloaded on every showing because the main window shows the same instance again each
		/// time.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (this.Visible)
				tbPresetPath.Text = Context.Current.PresetPath;
			base.OnVisibleChanged(e);
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				dlg.SelectedPath = tbPresetPath.Text;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					tbPresetPath.Text = dlg.SelectedPath;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Context.Current.PresetPath = tbPresetPath.Text;
		}
	}
}
