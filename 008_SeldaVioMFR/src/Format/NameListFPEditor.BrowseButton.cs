using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	public partial class NameListFPEditor : System.Windows.Forms.UserControl, IFormattingParameterEditor
	{
#if false // also in NameListFPEditor.cs, which holds the fuller form
		private System.Windows.Forms.Label label2;
#endif
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.TextBox tbFilePath;

#if false // also in NameListFPEditor.cs, which holds the fuller form
		private System.ComponentModel.Container components = null;
		private NameListFormattingParameter mFormattingParameter;
#endif

#if false // also in NameListFPEditor.cs, which holds the fuller form
		public NameListFPEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public NameListFPEditor(NameListFormattingParameter pFormattingParameter)
			: this()
		{
			mFormattingParameter = pFormattingParameter;
			this.SyncUI();
		}

		/// <summary>
		/// Unguarded, so setting the box here raises TextChanged and calls SyncFilter with the same
		/// value.
		/// </summary>
		public void SyncUI()
		{
			this.tbFilePath.Text = mFormattingParameter.NameListPath;
		}

		public void SyncFilter()
		{
			// Each keystroke pushes the path and raises OnChanged. The file is only checked in
			// BeforeGroupApply.
			mFormattingParameter.NameListPath = this.tbFilePath.Text;
			mFormattingParameter.OnChanged();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.tbFilePath = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "File path:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbFilePath
			// 
			this.tbFilePath.Location = new System.Drawing.Point(112, 8);
			this.tbFilePath.Name = "tbFilePath";
			this.tbFilePath.Size = new System.Drawing.Size(136, 20);
			this.tbFilePath.TabIndex = 1;
			this.tbFilePath.Text = "";
			this.tbFilePath.TextChanged += new System.EventHandler(this.ValueChanged);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(256, 8);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(72, 23);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// NameListFPEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.tbFilePath);
			this.Controls.Add(this.label2);
			this.Name = "NameListFPEditor";
			this.Size = new System.Drawing.Size(336, 48);
			this.ResumeLayout(false);

		}
		#endregion

		private void ValueChanged(object sender, EventArgs e)
		{
			this.SyncFilter();
		}
#endif

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			// The dialog only accepts an existing file. Writing the chosen path to the box reaches
			// the parameter through TextChanged.
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.CheckFileExists = true;
			dlg.CheckPathExists = true;
			dlg.Filter = "Text documents (*.txt)|*.txt|All Files (*.*)|*.*";
			dlg.FilterIndex = 1;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				tbFilePath.Text = dlg.FileName;
			}
		}
	}
}
