/*
 * Editor control that shows one ID3V2SetterFilter's FrameID, FormatString and EmptyOnly in a combo
 * box, a FormatEditor and a check box. The constructor fills the combo from
 * ID3V2FieldFPEditor.GetFields. SyncUI copies the filter into the controls once the handle exists.
 * Every control change calls SyncFilter, which copies all three values back and raises the
 * filter's OnChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Xml.Serialization;
using SeldaVio.MFR.Format;
using SeldaVio.MFR.Filters.Properties;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.Filters.Audio.ID3V2SetterFilter
{
	public class ID3V2SetterFilterEditor : UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.ImageList IML;

		private ID3V2SetterFilter mFilter;
		private bool mBlockSyncFilter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox cbEmptyOnly;
		private System.Windows.Forms.ComboBox comboField;
		private FormatEditor tbFormatString;

		public ID3V2SetterFilterEditor()
		{
			InitializeComponent();
		}

		public ID3V2SetterFilterEditor(ID3V2SetterFilter f) : this()
		{
			mFilter = f;

			// fill editor fields combobox with available fields
			comboField.Items.AddRange(ID3V2FieldFPEditor.GetFields());
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			SyncUI();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ID3V2SetterFilterEditor));
			this.components = new System.ComponentModel.Container();
			this.lblTitle = new System.Windows.Forms.Label();
			this.IML = new System.Windows.Forms.ImageList(components);
			this.cbEmptyOnly = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.comboField = new System.Windows.Forms.ComboBox();
			this.tbFormatString = new FormatEditor();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(96, 24);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Set ID3v2 field:";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// IML
			// 
			this.IML.ImageSize = new System.Drawing.Size(16, 16);
			this.IML.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IML.ImageStream")));
			this.IML.TransparentColor = System.Drawing.Color.Blue;
			// 
			// cbEmptyOnly
			// 
			this.cbEmptyOnly.Location = new System.Drawing.Point(8, 72);
			this.cbEmptyOnly.Name = "cbEmptyOnly";
			this.cbEmptyOnly.Size = new System.Drawing.Size(224, 24);
			this.cbEmptyOnly.TabIndex = 4;
			this.cbEmptyOnly.Text = "Set only if current value is empty";
			this.cbEmptyOnly.CheckedChanged += new System.EventHandler(this.FieldChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "to:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboField
			// 
			this.comboField.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.comboField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboField.Location = new System.Drawing.Point(112, 8);
			this.comboField.Name = "comboField";
			this.comboField.Size = new System.Drawing.Size(320, 21);
			this.comboField.TabIndex = 1;
			this.comboField.SelectedIndexChanged += new System.EventHandler(this.FieldChanged);
			// 
			// tbFormatString
			// 
			this.tbFormatString.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.tbFormatString.FormatString = "";
			this.tbFormatString.Location = new System.Drawing.Point(112, 40);
			this.tbFormatString.MultiLine = false;
			this.tbFormatString.Name = "tbFormatString";
			this.tbFormatString.Size = new System.Drawing.Size(320, 24);
			this.tbFormatString.TabIndex = 3;
			this.tbFormatString.FormatStringChanged += new System.EventHandler(this.FieldChanged);
			// 
			// ID3V2SetterFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tbFormatString);
			this.Controls.Add(this.comboField);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbEmptyOnly);
			this.Controls.Add(this.lblTitle);
			this.Name = "ID3V2SetterFilterEditor";
			this.Size = new System.Drawing.Size(440, 104);
			this.ResumeLayout(false);
		}

		private void SyncUI()
		{
			// Setting the controls below raises their change events. This flag makes SyncFilter
			// ignore those events, so partly loaded values are not written back to the filter.
			mBlockSyncFilter = true;
			
			// select field
			foreach (ID3V2FieldFPEditor.ID3V2Field field in comboField.Items)
			{
				// Fields are matched by ID, and the loop selects nothing if no ID matches.
				if (field.ID == mFilter.FrameID)
				{
					comboField.SelectedItem = field;
					break;
				}
			}
			
			tbFormatString.FormatString = mFilter.FormatString;
			cbEmptyOnly.Checked = mFilter.EmptyOnly;
			mBlockSyncFilter = false;
		}

		private void SyncFilter()
		{
			if (mBlockSyncFilter)
			{
				return;
			}
			
			mFilter.FrameID = ((ID3V2FieldFPEditor.ID3V2Field)comboField.SelectedItem).ID;
			mFilter.FormatString = tbFormatString.Text;
			mFilter.EmptyOnly = cbEmptyOnly.Checked;
			mFilter.OnChanged();
		}

		void FieldChanged(object sender, EventArgs e)
		{
			SyncFilter();
		}
	}
}
