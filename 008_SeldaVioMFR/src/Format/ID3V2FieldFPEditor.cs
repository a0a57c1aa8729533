/*
 * Edits an Id3V2FieldFormattingParameter by choosing one ID3v2 frame from a drop-down list. A
 * single static table of frame IDs paired with readable descriptions is built on first use, sorted
 * by ID, and shared by every editor instance and by GetFields callers inside the assembly. The
 * list shows descriptions, while matching and storage use the frame ID. SyncUI selects the stored
 * frame with mBlockSyncFilter set, so that selection change is not written back. User selections
 * go through ValueChanged to SyncFilter, which updates the parameter and raises OnChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format {
    public class ID3V2FieldFPEditor : UserControl, IFormattingParameterEditor {
        private Container components;
        private Id3V2FieldFormattingParameter mFormattingParameter;
        private Label label1;
        private ComboBox comboField;
        /// <summary>
        /// Null until GetFields first runs; afterwards the same array backs every instance's combo
        /// items.
        /// </summary>
        private static ID3V2Field [] Fields;


        public ID3V2FieldFPEditor() {
            InitializeComponent();
            // This runs before the parameter constructor's SyncUI, which iterates Fields directly
            // and would throw if Fields were still null.
            comboField.Items.AddRange(GetFields());
        }

        static void InitFields() {
            // The capacity of 20 is only a starting size; the table below holds more entries, and
            // the list grows to fit.
            ArrayList arr = new ArrayList(20);

            arr.Add(new ID3V2Field("TALB", "Album/Movie/Show title"));
            arr.Add(new ID3V2Field("TBPM", "BPM (beats per minute)"));
            arr.Add(new ID3V2Field("COMM", "Comments"));
            arr.Add(new ID3V2Field("TCOM", "Composer"));
            arr.Add(new ID3V2Field("TCON", "Genre (content type)"));
            arr.Add(new ID3V2Field("TCOP", "Copyright message"));
            arr.Add(new ID3V2Field("TDAT", "Date"));
            arr.Add(new ID3V2Field("TDLY", "Playlist Delay"));
            arr.Add(new ID3V2Field("TENC", "Encoded by"));
            arr.Add(new ID3V2Field("TEXT", "Lyricist/Text writer"));
            arr.Add(new ID3V2Field("TFLT", "File type"));
            arr.Add(new ID3V2Field("TIT1", "Content group description"));
            arr.Add(new ID3V2Field("TIT2", "Title/songname/content description"));
            arr.Add(new ID3V2Field("TIT3", "Subtitle/Description refinement"));
            arr.Add(new ID3V2Field("TKEY", "Initial key"));
            arr.Add(new ID3V2Field("TLAN", "Language(s)"));
            arr.Add(new ID3V2Field("TLEN", "Length"));
            arr.Add(new ID3V2Field("TMED", "Media type"));
            arr.Add(new ID3V2Field("TOAL", "Original album/movie/show title"));
            arr.Add(new ID3V2Field("TOFN", "Original filename"));
            arr.Add(new ID3V2Field("TOLY", "Original lyricist(s)/text writer(s)"));
            arr.Add(new ID3V2Field("TOPE", "Original artist(s)/performer(s)"));
            arr.Add(new ID3V2Field("TORY", "Original release year"));
            arr.Add(new ID3V2Field("TOWN", "File Owner"));
            arr.Add(new ID3V2Field("TPE1", "Lead performer(s)/Soloist(s)"));
            arr.Add(new ID3V2Field("TPE2", "Band/orchestra/accompaniment"));
            arr.Add(new ID3V2Field("TPE3", "Conductor/performer refinement"));
            arr.Add(new ID3V2Field("TPE4", "Interpreted, remixed, or otherwise modified by"));
            arr.Add(new ID3V2Field("TPOS", "Part of a set"));
            arr.Add(new ID3V2Field("TPUB", "Publisher"));
            arr.Add(new ID3V2Field("TRCK", "Track number/Position in set"));
            arr.Add(new ID3V2Field("TRDA", "Recording dates"));
            arr.Add(new ID3V2Field("TRSN", "Internet radio station name"));
            arr.Add(new ID3V2Field("TRSO", "Internet radio station owner"));
            arr.Add(new ID3V2Field("TSIZ", "Size"));
            arr.Add(new ID3V2Field("TSSE", "Software/Hardware and settings used for encoding"));
            arr.Add(new ID3V2Field("TYER", "Year"));
            arr.Add(new ID3V2Field("TXXX", "User defined text information frame"));

            // ID3V2.4
            arr.Add(new ID3V2Field("TSST", "Set Subtitle"));
            arr.Add(new ID3V2Field("TMCL", "Musician Credits List"));
            arr.Add(new ID3V2Field("TIPL", "Involved People List"));
            arr.Add(new ID3V2Field("TMOO", "Mood"));
            arr.Add(new ID3V2Field("TDEN", "Encoding Time"));
            arr.Add(new ID3V2Field("TDOR", "Original Release Time"));
            arr.Add(new ID3V2Field("TDRC", "Recording Time"));
            arr.Add(new ID3V2Field("TDRL", "Release Time"));
            arr.Add(new ID3V2Field("TDTG", "Tagging Time"));            
            arr.Add(new ID3V2Field("TSOA", "Album Sort Order"));
            arr.Add(new ID3V2Field("TSOP", "Performer Sort Order"));

            // Sorting uses ID3V2Field.CompareTo on frame IDs, so the combo is ordered by ID rather
            // than by text: "Comments" (COMM) appears before "Album/Movie/Show title" (TALB).
            arr.Sort();
            Fields = (ID3V2Field[])arr.ToArray(typeof(ID3V2Field));
        }
        internal static ID3V2Field[] GetFields() {
            // Builds the table on the first call only; later calls return that same array.
            if (Fields == null)
                InitFields();
            return Fields;
        }
        public ID3V2FieldFPEditor(Id3V2FieldFormattingParameter pFormattingParameter) :
            this() {
            // The parameter has to be stored before SyncUI reads its FrameID.
            this.mFormattingParameter = pFormattingParameter;
            SyncUI();
        }

        // move overall data to UI
        public void SyncUI() {
            // Set so that the SelectedIndexChanged raised by the assignment below reaches
            // SyncFilter and returns without changing the parameter.
            mBlockSyncFilter = true;
            foreach (ID3V2Field fld in Fields) {
                // The combo holds these same objects, so assigning one selects it; an unknown or
                // null FrameID matches nothing and leaves the current selection unchanged.
                if (fld.ID == mFormattingParameter.FrameID)
                {
                    comboField.SelectedItem = fld;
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

            // With nothing selected, FrameID keeps its previous value, yet OnChanged is still
            // raised.
            if (comboField.SelectedItem != null)
                mFormattingParameter.FrameID = ((ID3V2Field)comboField.SelectedItem).ID;
            mFormattingParameter.OnChanged();
        }
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.comboField = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Field (frame) to use:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboField
            // 
            this.comboField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboField.Location = new System.Drawing.Point(8, 32);
            this.comboField.Name = "comboField";
            this.comboField.Size = new System.Drawing.Size(288, 21);
            this.comboField.TabIndex = 1;
            this.comboField.SelectedIndexChanged += new System.EventHandler(this.ValueChanged);
            // 
            // ID3V2FieldFPEditor
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.comboField);
            this.Controls.Add(this.label1);
            this.Name = "ID3V2FieldFPEditor";
            this.Size = new System.Drawing.Size(304, 72);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Wired to comboField.SelectedIndexChanged in InitializeComponent.
        /// </summary>
        private void ValueChanged(object sender, System.EventArgs e) {
            SyncFilter();
        }

        #region Nested type: ID3V2Field

        /// <summary>
        /// Pairs a four-character frame ID with its description; the combo displays the description
        /// through ToString, while sorting and lookup rely on the ID.
        /// </summary>
        public class ID3V2Field : IComparable {
            private String mID;
            private String mDescription;

            public ID3V2Field(String ID, String Description) {
                this.mID = ID;
                this.mDescription = Description;
            }

            public String ID {
                get { return mID; }
            }

            public String Description {
                get { return mDescription; }
            }

            #region IComparable Members

            public int CompareTo(object obj) {
                // The cast throws InvalidCastException for any other type; the IDs are compared
                // with culture-sensitive string ordering.
                ID3V2Field fld = (ID3V2Field)obj;
                return mID.CompareTo(fld.mID);
            }

            #endregion

            public override string ToString() {
                return Description;
            }
        }

        #endregion
    }
}
