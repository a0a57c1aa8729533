/*
 * Edits an ExifFP parameter through two drop-down lists. The parameter constructor scans every
 * loaded assembly for concrete metadata directory types that have named tags, and lists them
 * sorted by name. Picking a directory rebuilds the tag list from that type's tag map, selects its
 * first tag and writes both choices back to the parameter. SyncUI restores the stored choices, and
 * mBlockSyncFilter keeps those selection changes from being written back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Summary description for ExifFPEditor.
	/// </summary>
	public class ExifFPEditor : UserControl, IFormattingParameterEditor
	{
		private Container components;
		ExifFP mFP;
		private Label label1;
		private Label lblDirectory;
		private ComboBox comboDir;
		private ComboBox comboTag;
		/// <summary>
		/// init possible fields that exifreader supports
		/// </summary>
		private void InitFields() {
			ArrayList arr = new ArrayList();
			// scan all assemblies for appropiate classes that contain metadatas
            Assembly[] assemblies = System.AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in assemblies) {
				Module[] modules = assembly.GetModules(false);
				foreach(Module mod in modules) {
					Type[] types = mod.GetTypes();
					foreach (Type type in types) {
						// Abstract types are skipped because InvokeMember with CreateInstance must
						// construct an instance, here through a constructor taking no arguments.
						if (!type.IsAbstract && type.IsSubclassOf((typeof(com.drew.metadata.AbstractDirectory)))) {
							// found a match, create an instance
							com.drew.metadata.AbstractDirectory inst = (com.drew.metadata.AbstractDirectory)
								type.InvokeMember(null,
                                    System.Reflection.BindingFlags.CreateInstance, null, null, new object [0]);
							// Types whose tag map has no entries are left out, so each listed
							// directory offers at least one tag.
							if (com.drew.metadata.AbstractDirectory.tagNameMap[type].Count > 0)
								arr.Add(new ExifDir(inst));
						}
					}
				}
			}
			// Sorted through ExifDir.CompareTo, that is, by display name.
			arr.Sort();
			comboDir.Items.AddRange((ExifDir[])arr.ToArray(typeof(ExifDir)));
		}

		public ExifFPEditor()
		{
			InitializeComponent();
		}

		public ExifFPEditor(ExifFP fp) :
			this()
		{
			this.mFP = fp;
			// The items must exist before SyncUI runs, because it only selects among them.
			InitFields();
			SyncUI();
		}

		// move overall data to UI
		public void SyncUI() {
			mBlockSyncFilter = true;
			foreach (ExifDir d in comboDir.Items) {
				if (d.ID == mFP.DirectoryName) {
					comboDir.SelectedItem = d;
					break;
				}
			}

			// Selecting the directory above fires comboDir_SelectedIndexChanged, which refills
			// comboTag, so the tag lookup has to come second.
			foreach (ExifTag t in comboTag.Items) {
				if (t.ID == mFP.TagID)  {
					comboTag.SelectedItem = t;
					break;
				}
			}
			mBlockSyncFilter = false;
		}

		private bool mBlockSyncFilter = false;

		// move ui data to our attributes
		public void SyncFilter() {
			if (mBlockSyncFilter)
				return;

			mFP.DirectoryName = ((ExifDir) comboDir.SelectedItem).ID;
			mFP.TagID = ((ExifTag) comboTag.SelectedItem).ID;
			mFP.OnChanged();
		}
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.comboTag = new System.Windows.Forms.ComboBox();
            this.lblDirectory = new System.Windows.Forms.Label();
            this.comboDir = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 23);
            this.label1.TabIndex = 2;
            this.label1.Text = "Field  to use:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboTag
            // 
            this.comboTag.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboTag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTag.Location = new System.Drawing.Point(8, 88);
            this.comboTag.Name = "comboTag";
            this.comboTag.Size = new System.Drawing.Size(264, 21);
            this.comboTag.TabIndex = 3;
            this.comboTag.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
            // 
            // lblDirectory
            // 
            this.lblDirectory.Location = new System.Drawing.Point(8, 8);
            this.lblDirectory.Name = "lblDirectory";
            this.lblDirectory.Size = new System.Drawing.Size(128, 23);
            this.lblDirectory.TabIndex = 0;
            this.lblDirectory.Text = "Field Group:";
            this.lblDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboDir
            // 
            this.comboDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDir.Location = new System.Drawing.Point(8, 32);
            this.comboDir.Name = "comboDir";
            this.comboDir.Size = new System.Drawing.Size(264, 21);
            this.comboDir.TabIndex = 1;
            this.comboDir.SelectedIndexChanged += new System.EventHandler(this.comboDir_SelectedIndexChanged);
            // 
            // ExifFPEditor
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.comboDir);
            this.Controls.Add(this.lblDirectory);
            this.Controls.Add(this.comboTag);
            this.Controls.Add(this.label1);
            this.Name = "ExifFPEditor";
            this.Size = new System.Drawing.Size(280, 120);
            this.ResumeLayout(false);

		}
		#endregion

		private void ValueChanged(object sender, System.EventArgs e) {
			SyncFilter();
		}

		private void comboDir_SelectedIndexChanged(object sender, System.EventArgs e) {
			ExifDir dir = (ExifDir)comboDir.SelectedItem;
			// Each key/value pair of the type's tag map becomes one ExifTag; setting index 0 also
			// raises ValueChanged, so SyncFilter can run twice here.
			List<ExifTag> arr = com.drew.metadata.AbstractDirectory.tagNameMap[dir.Directory.GetType()]
								.Select((pair) => new ExifTag(pair.Key, pair.Value)).ToList();
			arr.Sort();
			comboTag.Items.Clear();
			comboTag.Items.AddRange(arr.ToArray());
			if (comboTag.Items.Count > 0) {
				comboTag.SelectedIndex = 0;
			}
			
			SyncFilter();
		}
	}
}
