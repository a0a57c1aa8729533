/*
 * Edit panel for a substring formatting parameter. Two spin boxes, each with a left/right combo,
 * set the start and end positions, and a nested format editor holds the source text. SyncUI copies
 * the parameter into the controls. Every control change goes through ValueChanged to SyncFilter,
 * which writes all values back and then raises the parameter's change notification.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	public class SubstringFPEditor : System.Windows.Forms.UserControl, IFormattingParameterEditor
	{
    #region Data members
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ComboBox comboSubstringSideTo;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.NumericUpDown spinSubstringTo;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox comboSubstringSideFrom;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.NumericUpDown spinSubstringFrom;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label7;
    /// <summary>
    /// Set while SyncUI fills the controls. Their change events would otherwise call SyncFilter
    /// mid-update and write back a mix of old and new values.
    /// </summary>
    private bool mBlockSyncFilter = false;
    private SubstringFormattingParameter mFormattingParameter = null;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private FormatEditor srcFormatEditor;
    #endregion
    public SubstringFPEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}
    public SubstringFPEditor( SubstringFormattingParameter pFormattingParameter )
      : this()
    {
      // SyncUI and SyncFilter both read this field, so it must be set before SyncUI runs. The
      // parameterless constructor leaves it null.
      mFormattingParameter = pFormattingParameter;

      SyncUI();
    }
    #region IFormattingParameterEditor Members
    public void SyncUI()
    {
      mBlockSyncFilter = true;

      // A signed position is split into a magnitude and a side. FromPos -3 shows 3 with side index
      // 1 ("right"), and FromPos 5 shows 5 with "left".
      spinSubstringFrom.Value = Math.Abs( mFormattingParameter.FromPos );
      spinSubstringTo.Value = Math.Abs( mFormattingParameter.ToPos );
      comboSubstringSideFrom.SelectedIndex = mFormattingParameter.FromPos < 0 ? 1 : 0;
      comboSubstringSideTo.SelectedIndex = mFormattingParameter.ToPos < 0 ? 1 : 0;
      srcFormatEditor.Text = mFormattingParameter.WorkOn;

      mBlockSyncFilter = false;
    }

    public void SyncFilter()
    {
      if( mBlockSyncFilter )
        return;

      // Rebuilds the signed position from the spin box and the combo, undoing what SyncUI did: 3
      // with "right" becomes -3.
      mFormattingParameter.FromPos = (int)spinSubstringFrom.Value;
      if( comboSubstringSideFrom.SelectedIndex == 1 )
        mFormattingParameter.FromPos = -mFormattingParameter.FromPos;

      mFormattingParameter.ToPos = (int)spinSubstringTo.Value;
      if( comboSubstringSideTo.SelectedIndex == 1 )
        mFormattingParameter.ToPos = -mFormattingParameter.ToPos;

      mFormattingParameter.WorkOn = srcFormatEditor.Text;
      // Notifies only after all values are stored, so listeners see the parameter fully updated.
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
      this.label4 = new System.Windows.Forms.Label();
      this.comboSubstringSideTo = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.spinSubstringTo = new System.Windows.Forms.NumericUpDown();
      this.label6 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.comboSubstringSideFrom = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.spinSubstringFrom = new System.Windows.Forms.NumericUpDown();
      this.label2 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.srcFormatEditor = new FormatEditor();
      ((System.ComponentModel.ISupportInitialize)(this.spinSubstringTo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spinSubstringFrom)).BeginInit();
      this.SuspendLayout();
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(312, 32);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(72, 23);
      this.label4.TabIndex = 9;
      this.label4.Text = "side (incl.)";
      this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // comboSubstringSideTo
      // 
      this.comboSubstringSideTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboSubstringSideTo.Items.AddRange(new object[] {
                                                              "left",
                                                              "right"});
      this.comboSubstringSideTo.Location = new System.Drawing.Point(224, 32);
      this.comboSubstringSideTo.Name = "comboSubstringSideTo";
      this.comboSubstringSideTo.Size = new System.Drawing.Size(88, 21);
      this.comboSubstringSideTo.TabIndex = 8;
      this.comboSubstringSideTo.SelectedIndexChanged += new System.EventHandler(ValueChanged);
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(168, 32);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(56, 23);
      this.label5.TabIndex = 7;
      this.label5.Text = "from the ";
      this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // spinSubstringTo
      // 
      this.spinSubstringTo.Location = new System.Drawing.Point(104, 32);
      this.spinSubstringTo.Maximum = new System.Decimal(new int[] {
                                                                    1000,
                                                                    0,
                                                                    0,
                                                                    0});
      this.spinSubstringTo.Minimum = new System.Decimal(new int[] {
                                                                    1,
                                                                    0,
                                                                    0,
                                                                    0});
      this.spinSubstringTo.Name = "spinSubstringTo";
      this.spinSubstringTo.Size = new System.Drawing.Size(56, 20);
      this.spinSubstringTo.TabIndex = 6;
      this.spinSubstringTo.Value = new System.Decimal(new int[] {
                                                                  1,
                                                                  0,
                                                                  0,
                                                                  0});
      this.spinSubstringTo.ValueChanged += new System.EventHandler(ValueChanged);
      this.spinSubstringTo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spinSubstringTo_KeyUp);
      // 
      // label6
      // 
      this.label6.Location = new System.Drawing.Point(8, 32);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(96, 23);
      this.label6.TabIndex = 5;
      this.label6.Text = "To position:";
      this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(312, 8);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(72, 23);
      this.label1.TabIndex = 4;
      this.label1.Text = "side (incl.)";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // comboSubstringSideFrom
      // 
      this.comboSubstringSideFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboSubstringSideFrom.Items.AddRange(new object[] {
                                                                "left",
                                                                "right"});
      this.comboSubstringSideFrom.Location = new System.Drawing.Point(224, 8);
      this.comboSubstringSideFrom.Name = "comboSubstringSideFrom";
      this.comboSubstringSideFrom.Size = new System.Drawing.Size(88, 21);
      this.comboSubstringSideFrom.TabIndex = 3;
      this.comboSubstringSideFrom.SelectedIndexChanged += new System.EventHandler(ValueChanged);
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(168, 8);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(56, 23);
      this.label3.TabIndex = 2;
      this.label3.Text = "from the ";
      this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // spinSubstringFrom
      // 
      this.spinSubstringFrom.Location = new System.Drawing.Point(104, 8);
      this.spinSubstringFrom.Maximum = new System.Decimal(new int[] {
                                                                      1000,
                                                                      0,
                                                                      0,
                                                                      0});
      this.spinSubstringFrom.Minimum = new System.Decimal(new int[] {
                                                                      1,
                                                                      0,
                                                                      0,
                                                                      0});
      this.spinSubstringFrom.Name = "spinSubstringFrom";
      this.spinSubstringFrom.Size = new System.Drawing.Size(56, 20);
      this.spinSubstringFrom.TabIndex = 1;
      this.spinSubstringFrom.Value = new System.Decimal(new int[] {
                                                                    1,
                                                                    0,
                                                                    0,
                                                                    0});
      this.spinSubstringFrom.ValueChanged += new System.EventHandler(ValueChanged);
      this.spinSubstringFrom.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spinSubstringFrom_KeyUp);
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(8, 8);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(96, 23);
      this.label2.TabIndex = 0;
      this.label2.Text = "From position:";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label7
      // 
      this.label7.Location = new System.Drawing.Point(8, 72);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(144, 23);
      this.label7.TabIndex = 10;
      this.label7.Text = "Source format string: ";
      this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // srcFormatEditor
      // 
      this.srcFormatEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.srcFormatEditor.FormatString = "";
      this.srcFormatEditor.Location = new System.Drawing.Point(118, 72);
      this.srcFormatEditor.MultiLine = true;
      this.srcFormatEditor.Name = "srcFormatEditor";
      this.srcFormatEditor.Size = new System.Drawing.Size(266, 49);
      this.srcFormatEditor.TabIndex = 11;
      this.srcFormatEditor.FormatStringChanged += new System.EventHandler(this.ValueChanged);
      // 
      // SubstringFPEditor
      // 
      this.AutoScroll = true;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.srcFormatEditor);
      this.Controls.Add(this.label7);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.comboSubstringSideTo);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.spinSubstringTo);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.comboSubstringSideFrom);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.spinSubstringFrom);
      this.Controls.Add(this.label2);
      this.Name = "SubstringFPEditor";
      this.Size = new System.Drawing.Size(392, 142);
      ((System.ComponentModel.ISupportInitialize)(this.spinSubstringTo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spinSubstringFrom)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    private void ValueChanged(object sender, System.EventArgs e)
    {
      SyncFilter();
    }

    /// <summary>
    /// Reading Value makes the NumericUpDown commit the text typed so far. That raises
    /// ValueChanged, so the parameter updates on each key release instead of only when focus
    /// leaves. The string itself is discarded.
    /// </summary>
    private void spinSubstringFrom_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      spinSubstringFrom.Value.ToString();
    }

    private void spinSubstringTo_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      spinSubstringTo.Value.ToString();
    }

  }
}
