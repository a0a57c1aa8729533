/*
 * Shows a StripParFilter's Type as three radio buttons and writes the user's choice back. SyncUI
 * runs once the control's handle is created and checks the button that matches Type. A newly
 * checked button calls SyncFilter, which stores 0, 1 or 2 and calls the filter's OnChanged.
 */
namespace SeldaVio.MFR.Filters
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Summary description for StripParFilterEditor.
  /// </summary>
  public class StripParFilterEditor : UserControl
  {
    private System.ComponentModel.Container components;
    private StripParFilter mFilter;
    private Label label1;
    private FolderBrowserDialog mFolderBrowserDialog;
    private RadioButton rbRound;
    private RadioButton rbDecor;
    private RadioButton rbSquare;
    private bool mBlockSyncFilter = false;

    public StripParFilterEditor()
    {
      InitializeComponent();
    }

    public StripParFilterEditor(StripParFilter f) : this()
    {
      mFilter = f;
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
      this.label1 = new Label();
      this.mFolderBrowserDialog = new FolderBrowserDialog();
      this.rbRound = new RadioButton();
      this.rbSquare = new RadioButton();
      this.rbDecor = new RadioButton();

      this.SuspendLayout();

      this.label1.Location = new Point(8,8);
      this.label1.Name = "label1";
      this.label1.Size = new Size(192, 23);
      this.label1.TabIndex = 0;
      this.label1.Text = "Strip text inside:";

      this.rbRound.Location = new Point(8,32);
      this.rbRound.Name = "rbRound";
      this.rbRound.Size = new Size(64, 24);
      this.rbRound.TabIndex = 1;
      this.rbRound.Text = "( )";
      this.rbRound.CheckedChanged += new EventHandler(ValueChanged);

      this.rbSquare.Location = new Point(80, 32);
      this.rbSquare.Name = "rbSquare";
      this.rbSquare.Size = new Size(64, 24);
      this.rbSquare.TabIndex = 2;
      this.rbSquare.Text = "[ ]";
      this.rbSquare.CheckedChanged+=new EventHandler(ValueChanged);

      this.rbDecor.Location = new Point(136, 32);
      this.rbDecor.Name = "rbDecor";
      this.rbDecor.Size = new Size(64, 24);
      this.rbDecor.TabIndex = 3;
      this.rbDecor.Text = "{ }";
      this.rbDecor.CheckedChanged+=new EventHandler(ValueChanged);

      this.AutoScroll = true;
      this.BackColor = SystemColors.Window;
      this.Controls.Add(this.rbDecor);
      this.Controls.Add(this.rbSquare);
      this.Controls.Add(this.rbRound);
      this.Controls.Add(this.label1);
      this.Name = "StripParFilterEditor";
      this.Size = new Size(224, 72);

      this.ResumeLayout(false);
    }
    #endregion

    void SyncUI()
    {
      // Checking a button here raises CheckedChanged; the flag stops that event from rewriting
      // Type and calling OnChanged while the control is loading.
      mBlockSyncFilter = true;
      if (mFilter.Type == 0)
        rbRound.Checked = true;
      else if (mFilter.Type == 1)
        rbSquare.Checked = true;
      else
        rbDecor.Checked = true;
      mBlockSyncFilter = false;
    }

    void SyncFilter()
    {
      if (mBlockSyncFilter) return;

      if (rbRound.Checked)
      {
        mFilter.Type = 0;
      }
      else if (rbSquare.Checked)
      {
        mFilter.Type = 1;
      }
      else mFilter.Type = 2;

      mFilter.OnChanged();
    }

    private void ValueChanged(object sender, EventArgs e)
    {
      // Switching buttons raises CheckedChanged on both the button being cleared and the one being
      // set; only the newly set one updates the filter, so it is notified once.
      if(((RadioButton)sender).Checked)
        this.SyncFilter();
    }
  }
}
