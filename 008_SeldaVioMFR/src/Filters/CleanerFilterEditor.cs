/*
 * Binds a CleanerFilter to its editing controls in both directions. SyncUI copies the filter's
 * fields into the text boxes and check box, and each control's change event calls SyncFilter,
 * which copies all three values back and calls the filter's OnChanged. The mBlockSyncFilter flag
 * keeps one direction from triggering the other.
 */
namespace SeldaVio.MFR.Filters
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Summary description for CleanerFilterEditor.
  /// </summary>
  public class CleanerFilterEditor : UserControl
  {
    private System.ComponentModel.Container components;
    private CleanerFilter mFilter;
    private bool mBlockSyncFilter = false;
    private Label label1;
    private TextBox tbChars;
    private TextBox tbReplace;
    private CheckBox cbReplaceWith;

    public CleanerFilterEditor()
    {
      InitializeComponent();
    }

    public CleanerFilterEditor(CleanerFilter f) : this()
    {
      mFilter = f;
      SyncUI();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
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
      this.label1 = new System.Windows.Forms.Label();
      this.tbChars = new System.Windows.Forms.TextBox();
      this.tbReplace = new System.Windows.Forms.TextBox();
      this.cbReplaceWith = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(8, 8);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(120, 24);
      this.label1.TabIndex = 0;
      this.label1.Text = "Characters to clean:";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tbChars
      // 
      this.tbChars.Location = new System.Drawing.Point(134, 12);
      this.tbChars.MaxLength = 100;
      this.tbChars.Name = "tbChars";
      this.tbChars.Size = new System.Drawing.Size(235, 20);
      this.tbChars.TabIndex = 2;
      this.tbChars.TextChanged += new System.EventHandler(this.tbChars_TextChanged);
      // 
      // tbReplace
      // 
      this.tbReplace.Location = new System.Drawing.Point(134, 42);
      this.tbReplace.MaxLength = 100;
      this.tbReplace.Name = "tbReplace";
      this.tbReplace.Size = new System.Drawing.Size(235, 20);
      this.tbReplace.TabIndex = 4;
      this.tbReplace.TextChanged += new System.EventHandler(this.tbReplace_TextChanged);
      // 
      // cbReplaceWith
      // 
      this.cbReplaceWith.AutoSize = true;
      this.cbReplaceWith.Location = new System.Drawing.Point(11, 45);
      this.cbReplaceWith.Name = "cbReplaceWith";
      this.cbReplaceWith.Size = new System.Drawing.Size(91, 17);
      this.cbReplaceWith.TabIndex = 5;
      this.cbReplaceWith.Text = "Replace with:";
      this.cbReplaceWith.UseVisualStyleBackColor = true;
      this.cbReplaceWith.CheckedChanged += new System.EventHandler(this.cbReplaceWith_CheckedChanged);
      // 
      // CleanerFilterEditor
      // 
      this.AutoScroll = true;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.Add(this.cbReplaceWith);
      this.Controls.Add(this.tbReplace);
      this.Controls.Add(this.tbChars);
      this.Controls.Add(this.label1);
      this.Name = "CleanerFilterEditor";
      this.Size = new System.Drawing.Size(397, 83);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    void SyncUI()
    {
      // Setting tbChars raises TextChanged first; without the flag, SyncFilter would copy the
      // check box and replace box before they are loaded, overwriting the filter's IsReplaceWith
      // and ReplaceWith.
      mBlockSyncFilter = true;
      tbChars.Text = mFilter.CharsToClean;
      cbReplaceWith.Checked = mFilter.IsReplaceWith;
      tbReplace.Text = mFilter.ReplaceWith;
      mBlockSyncFilter = false;
    }

    void SyncFilter()
    {
      if (mBlockSyncFilter) return;
      mFilter.CharsToClean = this.tbChars.Text;
      mFilter.IsReplaceWith = this.cbReplaceWith.Checked;
      mFilter.ReplaceWith = this.tbReplace.Text;
      // Any single control change rewrites all three fields before the filter is notified.
      mFilter.OnChanged();
    }

    private void tbChars_TextChanged(object sender, EventArgs e)
    {
      SyncFilter();
    }

    private void tbReplace_TextChanged(object sender, EventArgs e)
    {
      SyncFilter();
    }

    private void cbReplaceWith_CheckedChanged(object sender, EventArgs e)
    {
      SyncFilter();
    }


  }
}
