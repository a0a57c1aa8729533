/*
 * Shows an error message with the exception's full text below it, in a modal dialog that the
 * static Show creates, shows over its owner and disposes when it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SeldaVio.MFR.Forms
{
	/// <summary>
	/// Shows an error's text with the exception's details below it.
	/// </summary>
	public class ErrorMessageDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.TextBox tbDetails;
		private System.Windows.Forms.Button btnOK;

		private ErrorMessageDlg(string Text, Exception Error)
		{
			// Creates the controls, so it must run before their texts are set.
			InitializeComponent();
			this.lblText.Text = Text;
			// A null Error leaves the details box empty.
			this.tbDetails.Text = Error == null ? string.Empty : Error.ToString();
		}

		public static void Show(IWin32Window Owner, string Text, Exception Error)
		{
			using (ErrorMessageDlg dlg = new ErrorMessageDlg(Text, Error))
			{
				dlg.ShowDialog(Owner);
			}
		}

		private void InitializeComponent()
		{
			this.lblText = new System.Windows.Forms.Label();
			this.tbDetails = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblText
			// 
			this.lblText.Location = new System.Drawing.Point(8, 8);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(416, 40);
			// 
			// tbDetails
			// 
			this.tbDetails.Location = new System.Drawing.Point(8, 56);
			this.tbDetails.Multiline = true;
			this.tbDetails.Name = "tbDetails";
			this.tbDetails.ReadOnly = true;
			this.tbDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbDetails.Size = new System.Drawing.Size(416, 160);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(349, 224);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "OK";
			// 
			// ErrorMessageDlg
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(432, 256);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.tbDetails);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ErrorMessageDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Error";
			this.ResumeLayout(false);
		}
	}
}
