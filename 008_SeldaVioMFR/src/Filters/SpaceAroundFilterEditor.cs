/*
 * Lets the user edit a SpaceAroundFilter's CharList and AlphaNumOnly through a text box and a
 * check box. SyncUI copies the filter into the controls once, from the constructor that takes a
 * filter. Each later edit flows the other way through SyncFilter, and mBlockSyncFilter shuts off
 * that return path while SyncUI is filling the controls.
 */
namespace SeldaVio.MFR.Filters {
    using System;
    using System.Windows.Forms;

    public class SpaceAroundFilterEditor : System.Windows.Forms.UserControl {
        private System.ComponentModel.Container components = null;
        private SpaceAroundFilter mFilter = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TextBox tbChars;
        private System.Windows.Forms.CheckBox cbAlphaNum;
        private bool mBlockSyncFilter = false;

        #region Constructor(s)
        public SpaceAroundFilterEditor()
            : base() {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
        }

        public SpaceAroundFilterEditor(SpaceAroundFilter f)
            : this() {
            mFilter = f;
            SyncUI();
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent() {
            this.tbChars = new System.Windows.Forms.TextBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.cbAlphaNum = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // tbChars
            // 
            this.tbChars.Location = new System.Drawing.Point(192, 8);
            this.tbChars.MaxLength = 100;
            this.tbChars.Name = "tbChars";
            this.tbChars.Size = new System.Drawing.Size(168, 22);
            this.tbChars.TabIndex = 13;
            this.tbChars.Text = "";
            this.tbChars.TextChanged += new System.EventHandler(this.tbChars_TextChanged);
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(176, 48);
            this.lblTitle.TabIndex = 12;
            this.lblTitle.Text = "Ensure a space before and after each of the following characters:";
            // 
            // cbAlphaNum
            // 
            this.cbAlphaNum.Location = new System.Drawing.Point(8, 64);
            this.cbAlphaNum.Name = "cbAlphaNum";
            this.cbAlphaNum.Size = new System.Drawing.Size(352, 24);
            this.cbAlphaNum.TabIndex = 14;
            this.cbAlphaNum.Text = "Only when neighboring characters are letters or digits.";
            this.cbAlphaNum.CheckedChanged += new System.EventHandler(this.cbAlphaNum_CheckedChanged);
            // 
            // SpaceAroundFilterEditor
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.cbAlphaNum);
            this.Controls.Add(this.tbChars);
            this.Controls.Add(this.lblTitle);
            this.Name = "SpaceAroundFilterEditor";
            this.Size = new System.Drawing.Size(384, 112);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Without the flag, setting tbChars.Text here would reach SyncFilter and overwrite
        /// AlphaNumOnly with the check box's default before the check box is loaded from the
        /// filter.
        /// </summary>
        private void SyncUI() {
            mBlockSyncFilter = true;
            tbChars.Text = mFilter.CharList;
            cbAlphaNum.Checked = mFilter.AlphaNumOnly;
            mBlockSyncFilter = false;
        }

        /// <summary>
        /// Writes both settings and then calls OnChanged, so the filter is notified once per
        /// control event with its full state.
        /// </summary>
        private void SyncFilter() {
            if (mBlockSyncFilter == true) {
                return;
            }

            mFilter.CharList = tbChars.Text;
            mFilter.AlphaNumOnly = cbAlphaNum.Checked;
            mFilter.OnChanged();
        }

        private void tbChars_TextChanged(object sender, System.EventArgs e) {
            SyncFilter();
        }

        private void cbAlphaNum_CheckedChanged(object sender, System.EventArgs e) {
            SyncFilter();
        }
    }
}
