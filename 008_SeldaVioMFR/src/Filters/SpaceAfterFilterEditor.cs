/*
 * Lets the user edit a SpaceAfterFilter's character list and its letter-or-digit option. The
 * constructor that takes a filter loads it into the text box and check box through SyncUI. After
 * that, a change in either control calls SyncFilter, which writes both values back and raises
 * OnChanged on the filter.
 */
namespace SeldaVio.MFR.Filters {
    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms;

    public class SpaceAfterFilterEditor : System.Windows.Forms.UserControl {
        private System.ComponentModel.Container components = null;
        private SpaceAfterFilter mFilter = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TextBox tbChars;
        private System.Windows.Forms.CheckBox cbAlphaNum;
        private bool mBlockSyncFilter = false;

        #region Constructor(s)
        public SpaceAfterFilterEditor()
            : base() {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
        }

        public SpaceAfterFilterEditor(SpaceAfterFilter f)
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
            this.tbChars.Size = new System.Drawing.Size(160, 20);
            this.tbChars.TabIndex = 1;
            this.tbChars.Text = "";
            this.tbChars.TextChanged += new System.EventHandler(this.tbChars_TextChanged);
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(176, 40);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Ensure a space after each of the following characters:";
            // 
            // cbAlphaNum
            // 
            this.cbAlphaNum.Location = new System.Drawing.Point(8, 48);
            this.cbAlphaNum.Name = "cbAlphaNum";
            this.cbAlphaNum.Size = new System.Drawing.Size(344, 24);
            this.cbAlphaNum.TabIndex = 2;
            this.cbAlphaNum.Text = "Only when next character is a letter or a digit.";
            this.cbAlphaNum.CheckedChanged += new System.EventHandler(this.cbAlphaNum_CheckedChanged);
            // 
            // SpaceAfterFilterEditor
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.cbAlphaNum);
            this.Controls.Add(this.tbChars);
            this.Controls.Add(this.lblTitle);
            this.Name = "SpaceAfterFilterEditor";
            this.Size = new System.Drawing.Size(488, 88);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The block flag must be set first: assigning Text fires tbChars_TextChanged, which would
        /// otherwise write the check box's not-yet-loaded state into AlphaNumOnly before the next
        /// line runs.
        /// </summary>
        private void SyncUI() {
            mBlockSyncFilter = true;
            tbChars.Text = mFilter.CharList;
            cbAlphaNum.Checked = mFilter.AlphaNumOnly;
            mBlockSyncFilter = false;
        }

        /// <summary>
        /// Both controls are copied on every change, whichever one raised it, and OnChanged comes
        /// last so it sees the complete new settings.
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
