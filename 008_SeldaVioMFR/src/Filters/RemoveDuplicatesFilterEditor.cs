/*
 * Lets the user pick RemoveDuplicatesFilter.DupChar in a one-character text box. The filter-taking
 * constructor calls SyncUI, which fills the box while a flag is raised so the resulting
 * TextChanged does not write back. After that, each edit fires tbChar_TextChanged and then
 * SyncFilter, which stores the character, or NUL for an empty box, and calls OnChanged on the
 * filter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	public class RemoveDuplicatesFilterEditor : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
        private RemoveDuplicatesFilter mFilter;
        private Label lblTitle;
        private TextBox tbChar;
        /// <summary>
        /// True only while SyncUI sets the box text, so SyncFilter skips the TextChanged events
        /// that this raises.
        /// </summary>
        private bool mBlockSyncFilter;
		
        /// <summary>
        /// Leaves mFilter unset; the filter-taking constructor chains here before it assigns one.
        /// </summary>
        public RemoveDuplicatesFilterEditor()
		{
			InitializeComponent();
		}

        public RemoveDuplicatesFilterEditor(RemoveDuplicatesFilter f)
            : this()
        {
            mFilter = f;
            SyncUI();
        }

        protected override void Dispose(bool disposing)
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.tbChar = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(256, 56);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Replaces duplicate occurrences of the following character with a single occurren" +
                "ce:";
            // 
            // tbChar
            // 
            this.tbChar.Location = new System.Drawing.Point(264, 16);
            this.tbChar.MaxLength = 1;
            this.tbChar.Name = "tbChar";
            this.tbChar.Size = new System.Drawing.Size(24, 20);
            this.tbChar.TabIndex = 1;
            this.tbChar.Text = "-";
            this.tbChar.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbChar.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbChar_KeyPress);
            this.tbChar.TextChanged += new System.EventHandler(this.tbChar_TextChanged);
            // 
            // RemoveDuplicatesFilterEditor
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tbChar);
            this.Controls.Add(this.lblTitle);
            this.Name = "RemoveDuplicatesFilterEditor";
            this.Size = new System.Drawing.Size(488, 112);
            this.ResumeLayout(false);

        }


        private void SyncUI()
        {
            mBlockSyncFilter = true;
            if (mFilter.DupChar == '\0')
            {
                tbChar.Text = string.Empty;
            }
            else
            {
                tbChar.Text = mFilter.DupChar.ToString();
            }

            mBlockSyncFilter = false;
        }

        private void SyncFilter()
        {
            // Skipping here stops loading the UI from being reported as a change to the filter.
            if (mBlockSyncFilter) return;
            if (tbChar.Text.Length == 0)
            {
                mFilter.DupChar = '\0';
            }
            else
            {
                // MaxLength is 1, so the first character is the whole entry.
                mFilter.DupChar = tbChar.Text[0];
            }

            mFilter.OnChanged();
        }

        private void tbChar_TextChanged(object sender, EventArgs e)
        {
            SyncFilter();
        }

        /// <summary>
        /// Sets the box to the pressed key, or empties it for a control key such as Backspace;
        /// either change fires TextChanged and so reaches SyncFilter.
        /// </summary>
        private void tbChar_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (Char.IsControl(e.KeyChar))
            {
                tbChar.Text = string.Empty;
                return;
            }

            tbChar.Text = e.KeyChar.ToString();
        }
	}
}
