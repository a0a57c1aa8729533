/*
 * Inserts the text produced by a Formatter built from InsertStr into a name. The position is
 * 1-based and counted from the start or the end, and the insert can overwrite the characters
 * already there. BeforeGroupApply must run before Apply because it creates mFormatter, and
 * AfterGroupApply passes the end of the group on to it. The editor class loads its controls from
 * the filter's fields and writes each edit back, blocking that write-back while it fills the
 * controls.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using SeldaVio.MFR.Format;

namespace SeldaVio.MFR.Filters {
	/// <summary>
	/// Summary description for InserterFilter.
	/// </summary>
	[FilterInfo("Inserter", "Format", "Insert a format string in a specific position.",
							"inserterfilter.html", Image = Constants.ICON_DIR + "rename.png")]
	public class InserterFilter : Filter {
		[XmlAttribute] public string InsertStr = string.Empty;
		/// <summary>
		/// 1-based position; the editor limits it to the range 1 through 200.
		/// </summary>
		public int Pos           = 1;
		public bool FromBeginning= true;
		public bool Overwrite	 = false;
		
		private Formatter mFormatter;

		public override void BeforeGroupApply() {
			base.BeforeGroupApply();
			mFormatter = new Formatter(InsertStr);
			mFormatter.BeforeGroupApply();
		}


		public override void AfterGroupApply() {
			base.AfterGroupApply();
			if(mFormatter == null)	return;
			mFormatter.AfterGroupApply();
		}

		public override void Apply(ref string CurrentName) {
			string FromMetadata;
			mFormatter.Apply(out FromMetadata);
			if(FromMetadata.Length == 0)	return;			// Nothing to insert, just return.
			
			// Get the position... 
			int PosInt;
			if(FromBeginning) {
				// From the beginning, Pos 1 is index 0. A position past the end is clamped to the
				// length, so "abc" with Pos 10 appends.
				PosInt = Pos-1;		// convert to 0-based
				if(PosInt > CurrentName.Length) {
					PosInt = CurrentName.Length;	// honor insertion past the end.
				}
			} else {	// From End
				// From the end, Pos 1 gives index Length, which appends. For "abcde", Pos 2 gives
				// index 4, which inserts before "e". Positions that would fall before the start
				// clamp to 0.
				PosInt = CurrentName.Length - Pos + 1;
				if(PosInt< 0) PosInt = 0;	// Don't honor insertion before the beginning.
			}
			if(Overwrite) {
				// Removes as many characters as will be inserted, but never past the end. For
				// example, "abcde" at index 3 with "XYZ" removes "de" and yields "abcXYZ".
				CurrentName = CurrentName.Remove(PosInt, 
																Math.Min(FromMetadata.Length, 
																					CurrentName.Length -PosInt));
			}
			
			CurrentName = CurrentName.Insert(PosInt, FromMetadata);
		}

		protected override Control CreateEditor() {
			return new InserterFilterEditor(this);
		}

		/// <summary>
		///   This method is used by to optimize the XML output by stripping out
		///   default settings.
		/// </summary>
		/// <param name="pNode">Root Node of the FormatString containing this Filter.</param>
		protected override XmlAttributeOverrides getXmlAttributeOverrides(System.Xml.XmlNode pNode) {
			XmlAttributeOverrides Returnval = base.getXmlAttributeOverrides(pNode);
			// When the node's XML contains no "FilterVersion" text, InsertStr gets empty
			// XmlAttributes. That drops its [XmlAttribute] mapping, so the serializer writes it in
			// its default form.
			if(pNode.InnerXml.IndexOf("FilterVersion")<0) {
				// attributes are the default, so ignore them.
				Returnval.Add(this.GetType(), "InsertStr", new XmlAttributes());
			}
			return Returnval;
		}
	}


	/// <summary>
	/// Interface to the Inserter Filter
	/// </summary>
	public class InserterFilterEditor : UserControl {
		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.Container components;

		private InserterFilter	mFilter = null;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox cbOverwrite;
		private System.Windows.Forms.ComboBox comboDir;
		private System.Windows.Forms.NumericUpDown spinPos;
		private SeldaVio.MFR.Format.FormatEditor tbInsert;
		private bool mBlockSyncFilter = false;

		public InserterFilterEditor() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		public InserterFilterEditor(InserterFilter f) : this() {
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
			this.label2 = new System.Windows.Forms.Label();
			this.spinPos = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.comboDir = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cbOverwrite = new System.Windows.Forms.CheckBox();
			this.tbInsert = new SeldaVio.MFR.Format.FormatEditor();
			((System.ComponentModel.ISupportInitialize)(this.spinPos)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Insert the string:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "At position:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// spinPos
			// 
			this.spinPos.Location = new System.Drawing.Point(104, 72);
			this.spinPos.Maximum = new System.Decimal(new int[] {
																															200,
																															0,
																															0,
																															0});
			this.spinPos.Minimum = new System.Decimal(new int[] {
																															1,
																															0,
																															0,
																															0});
			this.spinPos.Name = "spinPos";
			this.spinPos.Size = new System.Drawing.Size(56, 20);
			this.spinPos.TabIndex = 3;
			this.spinPos.Value = new System.Decimal(new int[] {
																													1,
																													0,
																													0,
																													0});
			this.spinPos.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spinPos_KeyUp);
			this.spinPos.ValueChanged += new System.EventHandler(this.ValueChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 96);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 23);
			this.label3.TabIndex = 4;
			this.label3.Text = "Starting from:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboDir
			// 
			this.comboDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDir.Items.AddRange(new object[] {
																									"Beginning",
																									"End"});
			this.comboDir.Location = new System.Drawing.Point(104, 96);
			this.comboDir.Name = "comboDir";
			this.comboDir.Size = new System.Drawing.Size(121, 21);
			this.comboDir.TabIndex = 5;
			this.comboDir.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(232, 96);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 23);
			this.label4.TabIndex = 6;
			this.label4.Text = "of name.";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbOverwrite
			// 
			this.cbOverwrite.Location = new System.Drawing.Point(8, 128);
			this.cbOverwrite.Name = "cbOverwrite";
			this.cbOverwrite.Size = new System.Drawing.Size(152, 24);
			this.cbOverwrite.TabIndex = 7;
			this.cbOverwrite.Text = "Overwrite characters.";
			this.cbOverwrite.CheckedChanged += new System.EventHandler(this.ValueChanged);
			// 
			// tbInsert
			// 
			this.tbInsert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbInsert.FormatString = "";
			this.tbInsert.Location = new System.Drawing.Point(8, 32);
			this.tbInsert.MultiLine = false;
			this.tbInsert.Name = "tbInsert";
			this.tbInsert.Size = new System.Drawing.Size(328, 24);
			this.tbInsert.TabIndex = 1;
			this.tbInsert.FormatStringChanged += new System.EventHandler(ValueChanged);
			// 
			// InserterFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tbInsert);
			this.Controls.Add(this.cbOverwrite);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.comboDir);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.spinPos);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "InserterFilterEditor";
			this.Size = new System.Drawing.Size(344, 168);
			((System.ComponentModel.ISupportInitialize)(this.spinPos)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		private void SyncUI() {
			mBlockSyncFilter = true;
			tbInsert.FormatString = mFilter.InsertStr;
			// Pos must lie within spinPos's range of 1 to 200, or setting Value throws.
			spinPos.Value = mFilter.Pos;
			// Index 0 of comboDir is "Beginning" and index 1 is "End", which matches FromBeginning
			// true and false.
			comboDir.SelectedIndex = mFilter.FromBeginning ? 0 : 1;
			cbOverwrite.Checked = mFilter.Overwrite;
			mBlockSyncFilter = false;
		}

		private void SyncFilter() {
			if(mBlockSyncFilter) return;
			mFilter.InsertStr = tbInsert.Text;
			mFilter.Pos = (int)spinPos.Value;
			mFilter.FromBeginning = comboDir.SelectedIndex == 0;
			mFilter.Overwrite = cbOverwrite.Checked;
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
