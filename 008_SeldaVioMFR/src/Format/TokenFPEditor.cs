/*
 * Edit panel for a token formatting parameter: token number, separator string, include-previous
 * and include-next flags, and a nested source format editor. SyncUI loads these from the
 * parameter. Any control change runs SyncFilter through ValueChanged, which copies every value
 * back and then calls OnChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	public class TokenFPEditor : System.Windows.Forms.UserControl, IFormattingParameterEditor
	{
    #region Data members
    /// <summary>
    /// Blocks SyncFilter while SyncUI sets the controls, because each assignment fires a change
    /// event wired to ValueChanged.
    /// </summary>
    private bool mBlockSyncFilter = false;
    private TokenFormattingParameter mFormattingParameter = null;

    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.NumericUpDown spinTokenNum;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label7;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.TextBox tbSepString;
    private System.Windows.Forms.CheckBox cbPrev;
    private System.Windows.Forms.CheckBox cbNext;
    private FormatEditor srcFormatEditor;
    #endregion
    public TokenFPEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}
    public TokenFPEditor( TokenFormattingParameter pFormattingParameter )
      : this()
    {
      // Must be set before SyncUI, which reads it. The parameterless constructor leaves it null.
      mFormattingParameter = pFormattingParameter;

      SyncUI();
    }
    #region IFormattingParameterEditor Members
    public void SyncUI()
    {
      mBlockSyncFilter = true;

      // The spin box accepts only 1 to 1000, and NumericUpDown throws when it is given a value
      // outside that range.
      spinTokenNum.Value = mFormattingParameter.TokenNum;
      tbSepString.Text = mFormattingParameter.SepString;
      cbPrev.Checked = mFormattingParameter.IncludePrev;
      cbNext.Checked = mFormattingParameter.IncludeNext;
      srcFormatEditor.Text = mFormattingParameter.WorkOn;

      mBlockSyncFilter = false;
    }

    public void SyncFilter()
    {
      if( mBlockSyncFilter )
        return;

      // Every field is copied back each time, whichever control changed.
      mFormattingParameter.TokenNum = (int)spinTokenNum.Value;
      mFormattingParameter.SepString = tbSepString.Text;
      mFormattingParameter.IncludePrev = cbPrev.Checked;
      mFormattingParameter.IncludeNext = cbNext.Checked;
      mFormattingParameter.WorkOn = srcFormatEditor.Text;
      // Called last, so listeners see all five fields updated together.
      mFormattingParameter.OnChanged();
    }
    #endregion

    /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
        #region Dispose Visual Components
        if( components != null ) 
          components.Dispose();
        #endregion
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
      this.label6 = new System.Windows.Forms.Label();
      this.spinTokenNum = new System.Windows.Forms.NumericUpDown();
      this.label2 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.tbSepString = new System.Windows.Forms.TextBox();
      this.cbPrev = new System.Windows.Forms.CheckBox();
      this.cbNext = new System.Windows.Forms.CheckBox();
      this.srcFormatEditor = new FormatEditor();
      ((System.ComponentModel.ISupportInitialize)(this.spinTokenNum)).BeginInit();
      this.SuspendLayout();
      // 
      // label6
      // 
      this.label6.Location = new System.Drawing.Point(8, 32);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(152, 23);
      this.label6.TabIndex = 2;
      this.label6.Text = "Token separator string:";
      this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // spinTokenNum
      // 
      this.spinTokenNum.Location = new System.Drawing.Point(160, 8);
      this.spinTokenNum.Maximum = new System.Decimal(new int[] {
                                                                 1000,
                                                                 0,
                                                                 0,
                                                                 0});
      this.spinTokenNum.Minimum = new System.Decimal(new int[] {
                                                                 1,
                                                                 0,
                                                                 0,
                                                                 0});
      this.spinTokenNum.Name = "spinTokenNum";
      this.spinTokenNum.Size = new System.Drawing.Size(56, 20);
      this.spinTokenNum.TabIndex = 1;
      this.spinTokenNum.Value = new System.Decimal(new int[] {
                                                               1,
                                                               0,
                                                               0,
                                                               0});
      this.spinTokenNum.ValueChanged += new System.EventHandler(ValueChanged);
      this.spinTokenNum.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spinTokenNum_KeyUp);
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(8, 8);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(152, 23);
      this.label2.TabIndex = 0;
      this.label2.Text = "Token number:";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label7
      // 
      this.label7.Location = new System.Drawing.Point(8, 112);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(144, 23);
      this.label7.TabIndex = 6;
      this.label7.Text = "Source format string: ";
      this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tbSepString
      // 
      this.tbSepString.Location = new System.Drawing.Point(160, 32);
      this.tbSepString.MaxLength = 50;
      this.tbSepString.Name = "tbSepString";
      this.tbSepString.Size = new System.Drawing.Size(72, 20);
      this.tbSepString.TabIndex = 3;
      this.tbSepString.TextChanged += new System.EventHandler(this.ValueChanged);
      // 
      // cbPrev
      // 
      this.cbPrev.Location = new System.Drawing.Point(8, 56);
      this.cbPrev.Name = "cbPrev";
      this.cbPrev.Size = new System.Drawing.Size(184, 24);
      this.cbPrev.TabIndex = 4;
      this.cbPrev.Text = "Include previous tokens";
      this.cbPrev.CheckedChanged += new System.EventHandler(this.ValueChanged);
      // 
      // cbNext
      // 
      this.cbNext.Location = new System.Drawing.Point(8, 80);
      this.cbNext.Name = "cbNext";
      this.cbNext.Size = new System.Drawing.Size(176, 24);
      this.cbNext.TabIndex = 5;
      this.cbNext.Text = "Include next tokens";
      this.cbNext.CheckedChanged += new System.EventHandler(this.ValueChanged);
      // 
      // srcFormatEditor
      // 
      this.srcFormatEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.srcFormatEditor.FormatString = "";
      this.srcFormatEditor.Location = new System.Drawing.Point(124, 112);
      this.srcFormatEditor.MultiLine = true;
      this.srcFormatEditor.Name = "srcFormatEditor";
      this.srcFormatEditor.Size = new System.Drawing.Size(217, 43);
      this.srcFormatEditor.TabIndex = 7;
      this.srcFormatEditor.FormatStringChanged += new System.EventHandler(this.ValueChanged);
      // 
      // TokenFPEditor
      // 
      this.AutoScroll = true;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.srcFormatEditor);
      this.Controls.Add(this.cbNext);
      this.Controls.Add(this.cbPrev);
      this.Controls.Add(this.tbSepString);
      this.Controls.Add(this.label7);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.spinTokenNum);
      this.Controls.Add(this.label2);
      this.Name = "TokenFPEditor";
      this.Size = new System.Drawing.Size(344, 171);
      ((System.ComponentModel.ISupportInitialize)(this.spinTokenNum)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    private void ValueChanged(object sender, System.EventArgs e)
    {
      SyncFilter();
    }

    private void spinTokenNum_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // Reading Value makes the NumericUpDown commit the typed text and raise ValueChanged, so the
      // token number syncs as keys are released. The string is discarded.
      spinTokenNum.Value.ToString();
    }
  }
}
