/*
 * A Windows Forms user control that edits an ID3 remover filter through two check boxes, one for
 * each tag version. When the control's handle is created, SyncUI copies the filter's RemoveV1 and
 * RemoveV2 flags into the boxes. Each box's CheckedChanged event goes through FieldChanged to
 * SyncFilter, which writes both flags back and calls OnChanged. The mBlockSyncFilter flag stops
 * SyncUI's own assignments from being written back into the filter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Editor control for the ID3 remover filter.
	/// </summary>
	public class ID3RemoverFilterEditor : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblTitle;
		private ID3RemoverFilter mFilter;
		private bool mBlockSyncFilter;
		private System.Windows.Forms.CheckBox cbV1;
		private System.Windows.Forms.CheckBox cbV2;
		private System.Windows.Forms.ImageList IML;

		public ID3RemoverFilterEditor()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// SyncUI reads mFilter as soon as the handle is created, so the filter has to be passed
		/// here for the control to show it.
		/// </summary>
		public ID3RemoverFilterEditor(ID3RemoverFilter f) :this()
		{
			mFilter = f;
		}

		protected override void OnHandleCreated(EventArgs e) 
		{
			base.OnHandleCreated (e);
			
			SyncUI();
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ID3RemoverFilterEditor));
			this.lblTitle = new System.Windows.Forms.Label();
			this.IML = new System.Windows.Forms.ImageList(this.components);
			this.cbV1 = new System.Windows.Forms.CheckBox();
			this.cbV2 = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(128, 24);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Tags to remove:";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// IML
			// 
			this.IML.ImageSize = new System.Drawing.Size(16, 16);
			this.IML.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IML.ImageStream")));
			this.IML.TransparentColor = System.Drawing.Color.Blue;
			// 
			// cbV1
			// 
			this.cbV1.Location = new System.Drawing.Point(144, 8);
			this.cbV1.Name = "cbV1";
			this.cbV1.Size = new System.Drawing.Size(64, 24);
			this.cbV1.TabIndex = 1;
			this.cbV1.Text = "ID3v1";
			this.cbV1.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// cbV2
			// 
			this.cbV2.Location = new System.Drawing.Point(208, 8);
			this.cbV2.Name = "cbV2";
			this.cbV2.Size = new System.Drawing.Size(64, 24);
			this.cbV2.TabIndex = 2;
			this.cbV2.Text = "ID3v2";
			this.cbV2.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// ID3RemoverFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.cbV2);
			this.Controls.Add(this.cbV1);
			this.Controls.Add(this.lblTitle);
			this.Name = "ID3RemoverFilterEditor";
			this.Size = new System.Drawing.Size(280, 48);
			this.ResumeLayout(false);
		}
		#endregion

		#region Sync UI & Filter
		private void SyncUI()
		{
			// Setting Checked raises CheckedChanged, so this flag makes SyncFilter return while
			// the boxes are being loaded, and no OnChanged call happens.
			mBlockSyncFilter=true;

			cbV1.Checked = mFilter.RemoveV1;
			cbV2.Checked = mFilter.RemoveV2;

			mBlockSyncFilter=false;
		}
		private void SyncFilter()
		{
			if (mBlockSyncFilter)
				return;

			mFilter.RemoveV1 = cbV1.Checked;
			mFilter.RemoveV2 = cbV2.Checked;

			mFilter.OnChanged();
		}
		#endregion

		private void FieldChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}
	}
}
