/*
 * Lets the user choose a SpaceCharFilter's word separator (space, underscore or one other
 * character) and which sequences get replaced by it (spaces, underscores, %20's, custom text).
 * SyncUI loads every setting into the controls under mBlockSyncFilter. Afterwards every control
 * event ends in SyncFilter, which writes all settings back at once and calls OnChanged. Typing in
 * either text box also selects the option that box belongs to, and that selection's own event does
 * the syncing.
 */
namespace SeldaVio.MFR.Filters {
    using System;
    using System.Windows.Forms;

    public class SpaceCharFilterEditor : System.Windows.Forms.UserControl {
        private System.ComponentModel.Container components = null;
        private SpaceCharFilter mFilter = null;

        private bool mBlockSyncFilter = false;

        private System.Windows.Forms.GroupBox gbDefine;
        private System.Windows.Forms.TextBox tbRepCustom;
        private System.Windows.Forms.CheckBox cbRepCustom;
        private System.Windows.Forms.CheckBox cbRep20s;
        private System.Windows.Forms.CheckBox cbRepUnderscore;
        private System.Windows.Forms.CheckBox cbRepSpace;
        private System.Windows.Forms.Label lblTitleReplace;
        private System.Windows.Forms.Panel pnlReplace;
        private System.Windows.Forms.TextBox tbOtherChar;
        private System.Windows.Forms.RadioButton rbDefOther;
        private System.Windows.Forms.RadioButton rbDefUnderscore;
        private System.Windows.Forms.RadioButton rbDefSpace;
        private System.Windows.Forms.Label lblTitleDefine;
        private System.Windows.Forms.Panel pnlDefine;
        private System.Windows.Forms.GroupBox gbReplace;

        #region Constructor(s)
        public SpaceCharFilterEditor()
            : base() {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
        }

        public SpaceCharFilterEditor(SpaceCharFilter f)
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
            this.gbDefine = new System.Windows.Forms.GroupBox();
            this.pnlDefine = new System.Windows.Forms.Panel();
            this.tbOtherChar = new System.Windows.Forms.TextBox();
            this.rbDefOther = new System.Windows.Forms.RadioButton();
            this.rbDefUnderscore = new System.Windows.Forms.RadioButton();
            this.rbDefSpace = new System.Windows.Forms.RadioButton();
            this.lblTitleDefine = new System.Windows.Forms.Label();
            this.gbReplace = new System.Windows.Forms.GroupBox();
            this.pnlReplace = new System.Windows.Forms.Panel();
            this.tbRepCustom = new System.Windows.Forms.TextBox();
            this.cbRepCustom = new System.Windows.Forms.CheckBox();
            this.cbRep20s = new System.Windows.Forms.CheckBox();
            this.cbRepUnderscore = new System.Windows.Forms.CheckBox();
            this.cbRepSpace = new System.Windows.Forms.CheckBox();
            this.lblTitleReplace = new System.Windows.Forms.Label();
            this.gbDefine.SuspendLayout();
            this.pnlDefine.SuspendLayout();
            this.gbReplace.SuspendLayout();
            this.pnlReplace.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDefine
            // 
            this.gbDefine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDefine.Controls.Add(this.pnlDefine);
            this.gbDefine.Location = new System.Drawing.Point(8, 8);
            this.gbDefine.Name = "gbDefine";
            this.gbDefine.Size = new System.Drawing.Size(504, 56);
            this.gbDefine.TabIndex = 0;
            this.gbDefine.TabStop = false;
            this.gbDefine.Text = "Define";
            // 
            // pnlDefine
            // 
            this.pnlDefine.Controls.Add(this.tbOtherChar);
            this.pnlDefine.Controls.Add(this.rbDefOther);
            this.pnlDefine.Controls.Add(this.rbDefUnderscore);
            this.pnlDefine.Controls.Add(this.rbDefSpace);
            this.pnlDefine.Controls.Add(this.lblTitleDefine);
            this.pnlDefine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDefine.Location = new System.Drawing.Point(3, 18);
            this.pnlDefine.Name = "pnlDefine";
            this.pnlDefine.Size = new System.Drawing.Size(498, 35);
            this.pnlDefine.TabIndex = 0;
            // 
            // tbOtherChar
            // 
            this.tbOtherChar.Location = new System.Drawing.Point(424, 5);
            this.tbOtherChar.MaxLength = 1;
            this.tbOtherChar.Name = "tbOtherChar";
            this.tbOtherChar.Size = new System.Drawing.Size(24, 20);
            this.tbOtherChar.TabIndex = 4;
            this.tbOtherChar.Text = "";
            this.tbOtherChar.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbOtherChar.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbOtherChar_KeyPress);
            this.tbOtherChar.TextChanged += new System.EventHandler(this.tbOtherChar_TextChanged);
            // 
            // rbDefOther
            // 
            this.rbDefOther.Location = new System.Drawing.Point(368, 0);
            this.rbDefOther.Name = "rbDefOther";
            this.rbDefOther.Size = new System.Drawing.Size(72, 32);
            this.rbDefOther.TabIndex = 3;
            this.rbDefOther.Text = "Other:";
            this.rbDefOther.CheckedChanged += new System.EventHandler(this.rbDef_CheckedChanged);
            // 
            // rbDefUnderscore
            // 
            this.rbDefUnderscore.Location = new System.Drawing.Point(240, 0);
            this.rbDefUnderscore.Name = "rbDefUnderscore";
            this.rbDefUnderscore.Size = new System.Drawing.Size(120, 32);
            this.rbDefUnderscore.TabIndex = 2;
            this.rbDefUnderscore.Text = "Underscore ( _ )";
            this.rbDefUnderscore.CheckedChanged += new System.EventHandler(this.rbDef_CheckedChanged);
            // 
            // rbDefSpace
            // 
            this.rbDefSpace.Location = new System.Drawing.Point(168, 0);
            this.rbDefSpace.Name = "rbDefSpace";
            this.rbDefSpace.Size = new System.Drawing.Size(64, 32);
            this.rbDefSpace.TabIndex = 1;
            this.rbDefSpace.Text = "Space";
            this.rbDefSpace.CheckedChanged += new System.EventHandler(this.rbDef_CheckedChanged);
            // 
            // lblTitleDefine
            // 
            this.lblTitleDefine.Location = new System.Drawing.Point(8, 0);
            this.lblTitleDefine.Name = "lblTitleDefine";
            this.lblTitleDefine.Size = new System.Drawing.Size(160, 32);
            this.lblTitleDefine.TabIndex = 0;
            this.lblTitleDefine.Text = "Use the following character to separate between words:";
            // 
            // gbReplace
            // 
            this.gbReplace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbReplace.Controls.Add(this.pnlReplace);
            this.gbReplace.Location = new System.Drawing.Point(8, 72);
            this.gbReplace.Name = "gbReplace";
            this.gbReplace.Size = new System.Drawing.Size(504, 72);
            this.gbReplace.TabIndex = 1;
            this.gbReplace.TabStop = false;
            this.gbReplace.Text = "Replace";
            // 
            // pnlReplace
            // 
            this.pnlReplace.Controls.Add(this.tbRepCustom);
            this.pnlReplace.Controls.Add(this.cbRepCustom);
            this.pnlReplace.Controls.Add(this.cbRep20s);
            this.pnlReplace.Controls.Add(this.cbRepUnderscore);
            this.pnlReplace.Controls.Add(this.cbRepSpace);
            this.pnlReplace.Controls.Add(this.lblTitleReplace);
            this.pnlReplace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlReplace.Location = new System.Drawing.Point(3, 18);
            this.pnlReplace.Name = "pnlReplace";
            this.pnlReplace.Size = new System.Drawing.Size(498, 51);
            this.pnlReplace.TabIndex = 0;
            // 
            // tbRepCustom
            // 
            this.tbRepCustom.Location = new System.Drawing.Point(272, 24);
            this.tbRepCustom.Name = "tbRepCustom";
            this.tbRepCustom.Size = new System.Drawing.Size(96, 20);
            this.tbRepCustom.TabIndex = 5;
            this.tbRepCustom.Text = "";
            this.tbRepCustom.TextChanged += new System.EventHandler(this.tbRepCustom_TextChanged);
            // 
            // cbRepCustom
            // 
            this.cbRepCustom.Location = new System.Drawing.Point(176, 24);
            this.cbRepCustom.Name = "cbRepCustom";
            this.cbRepCustom.TabIndex = 4;
            this.cbRepCustom.Text = "Custom text: ";
            this.cbRepCustom.CheckedChanged += new System.EventHandler(this.cbRep_CheckedChanged);
            // 
            // cbRep20s
            // 
            this.cbRep20s.Location = new System.Drawing.Point(392, 0);
            this.cbRep20s.Name = "cbRep20s";
            this.cbRep20s.Size = new System.Drawing.Size(72, 24);
            this.cbRep20s.TabIndex = 3;
            this.cbRep20s.Text = "%20's";
            this.cbRep20s.CheckedChanged += new System.EventHandler(this.cbRep_CheckedChanged);
            // 
            // cbRepUnderscore
            // 
            this.cbRepUnderscore.Location = new System.Drawing.Point(272, 0);
            this.cbRepUnderscore.Name = "cbRepUnderscore";
            this.cbRepUnderscore.TabIndex = 2;
            this.cbRepUnderscore.Text = "Underscores";
            this.cbRepUnderscore.CheckedChanged += new System.EventHandler(this.cbRep_CheckedChanged);
            // 
            // cbRepSpace
            // 
            this.cbRepSpace.Location = new System.Drawing.Point(176, 0);
            this.cbRepSpace.Name = "cbRepSpace";
            this.cbRepSpace.Size = new System.Drawing.Size(80, 24);
            this.cbRepSpace.TabIndex = 1;
            this.cbRepSpace.Text = "Spaces";
            this.cbRepSpace.CheckedChanged += new System.EventHandler(this.cbRep_CheckedChanged);
            // 
            // lblTitleReplace
            // 
            this.lblTitleReplace.Location = new System.Drawing.Point(8, 0);
            this.lblTitleReplace.Name = "lblTitleReplace";
            this.lblTitleReplace.Size = new System.Drawing.Size(160, 48);
            this.lblTitleReplace.TabIndex = 0;
            this.lblTitleReplace.Text = "Replace the following with the defined space character:";
            this.lblTitleReplace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpaceCharFilterEditor
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.gbReplace);
            this.Controls.Add(this.gbDefine);
            this.Name = "SpaceCharFilterEditor";
            this.Size = new System.Drawing.Size(520, 168);
            this.gbDefine.ResumeLayout(false);
            this.pnlDefine.ResumeLayout(false);
            this.gbReplace.ResumeLayout(false);
            this.pnlReplace.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private void SyncUI() {
            mBlockSyncFilter = true;

            // '\0' stands for no other character and shows as an empty box; SyncFilter turns an
            // empty box back into '\0'.
            if (mFilter.DefCustomChar != '\0') {
                tbOtherChar.Text = mFilter.DefCustomChar.ToString();
            }
            else {
                tbOtherChar.Text = string.Empty;
            }
            // The radio buttons are set after the box because filling the box selects Other
            // through tbOtherChar_TextChanged; these three lines put back the filter's own choice.
            rbDefSpace.Checked = mFilter.DefSpace;
            rbDefUnderscore.Checked = mFilter.DefUnderscore;
            rbDefOther.Checked = mFilter.DefCustom;

            cbRepSpace.Checked = mFilter.ReplaceSpaces;
            cbRepUnderscore.Checked = mFilter.ReplaceUnderscores;
            cbRep20s.Checked = mFilter.Replace20s;

            // A null custom string shows as empty; the next SyncFilter stores the box text, so the
            // filter then holds an empty string rather than null.
            if (mFilter.ReplaceCustomStr != null) {
                tbRepCustom.Text = mFilter.ReplaceCustomStr;
            }
            else {
                tbRepCustom.Text = string.Empty;
            }
            // Set after the text box, because a text change ticks Custom text.
            cbRepCustom.Checked = mFilter.ReplaceCustom;

            mBlockSyncFilter = false;
        }

        private void SyncFilter() {
            if (mBlockSyncFilter == true) {
                return;
            }

            mFilter.DefSpace = rbDefSpace.Checked;
            mFilter.DefUnderscore = rbDefUnderscore.Checked;
            mFilter.DefCustom = rbDefOther.Checked;

            // Only the first character counts; MaxLength 1 keeps the box to a single character
            // anyway.
            if (tbOtherChar.Text.Length != 0) {
                mFilter.DefCustomChar = tbOtherChar.Text[0];
            }
            else {
                mFilter.DefCustomChar = '\0';
            }

            mFilter.ReplaceSpaces = cbRepSpace.Checked;
            mFilter.ReplaceUnderscores = cbRepUnderscore.Checked;
            mFilter.Replace20s = cbRep20s.Checked;
            mFilter.ReplaceCustom = cbRepCustom.Checked;
            mFilter.ReplaceCustomStr = tbRepCustom.Text;

            mFilter.OnChanged();
        }

        /// <summary>
        /// When Other is not yet selected, selecting it raises rbDef_CheckedChanged, which calls
        /// SyncFilter with the new text already in place, so returning here avoids a second sync.
        /// </summary>
        private void tbOtherChar_TextChanged(object sender, System.EventArgs e) {
            if (rbDefOther.Checked == false) {
                rbDefOther.Checked = true;

                return;
            }

            SyncFilter();
        }

        /// <summary>
        /// Ticking Custom text raises cbRep_CheckedChanged, which syncs the filter including the
        /// new text, so this handler returns instead of syncing twice.
        /// </summary>
        private void tbRepCustom_TextChanged(object sender, System.EventArgs e) {
            if (cbRepCustom.Checked == false) {
                cbRepCustom.Checked = true;

                return;
            }

            SyncFilter();
        }

        /// <summary>
        /// Each key press overwrites the single character instead of appending to it, and a control
        /// key such as Backspace clears the box; both assignments raise tbOtherChar_TextChanged.
        /// </summary>
        private void tbOtherChar_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            if (char.IsControl(e.KeyChar) == true) {
                tbOtherChar.Text = string.Empty;

                return;
            }

            tbOtherChar.Text = e.KeyChar.ToString();
        }

        /// <summary>
        /// Switching buttons also fires this handler for the button losing its check; skipping that
        /// one leaves a single SyncFilter call per switch.
        /// </summary>
        private void rbDef_CheckedChanged(object sender, System.EventArgs e) {
            if (((RadioButton)sender).Checked == false) {
                return;
            }

            SyncFilter();
        }

        /// <summary>
        /// Check boxes sync on both checking and unchecking, since each one is an independent
        /// replace option.
        /// </summary>
        private void cbRep_CheckedChanged(object sender, System.EventArgs e) {
            SyncFilter();
        }
    }
}
