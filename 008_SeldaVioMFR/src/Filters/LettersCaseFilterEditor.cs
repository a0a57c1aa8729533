/*
 * Editor control that mirrors a LettersCaseFilter's settings: one radio button per casing style,
 * plus a percent spinner and a Fixed Places box shown only for weird case. SyncUI copies the
 * filter into the controls, and each control event runs SyncFilter, which copies all controls back
 * and calls OnChanged. The mBlockSyncFilter flag stops events raised by SyncUI's own assignments
 * from writing half-updated state back to the filter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	public class LettersCaseFilterEditor : System.Windows.Forms.UserControl
	{

		private System.Windows.Forms.GroupBox gbStyles;
		private System.Windows.Forms.CheckBox cbFixedPlaces;
		private System.Windows.Forms.Label lblWeird2;
		private System.Windows.Forms.Label lblWeird1;
		private System.Windows.Forms.NumericUpDown spinWeirdPercent;
		private System.Windows.Forms.RadioButton rbCapitalize;
		private System.Windows.Forms.RadioButton rbUpper;
		private System.Windows.Forms.RadioButton rbLower;
		private System.Windows.Forms.RadioButton rbSentence;
		private System.Windows.Forms.RadioButton rbToggle;
		private System.Windows.Forms.RadioButton rbWeird;
		private System.Windows.Forms.GroupBox gbWeird;
		private System.ComponentModel.Container components = null;

		private LettersCaseFilter mFilter;
		private System.Windows.Forms.RadioButton rbFirstUp;
		/// <summary>
		/// True only while SyncUI runs, so control events it triggers skip SyncFilter.
		/// </summary>
		private bool mBlockSyncFilter = false;

		public LettersCaseFilterEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The chained constructor builds the controls first; mFilter must be set before SyncUI
		/// reads it.
		/// </summary>
		public LettersCaseFilterEditor( LettersCaseFilter f )
			: this()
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
					components.Dispose();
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
			this.gbStyles = new System.Windows.Forms.GroupBox();
			this.rbFirstUp = new System.Windows.Forms.RadioButton();
			this.rbWeird = new System.Windows.Forms.RadioButton();
			this.rbToggle = new System.Windows.Forms.RadioButton();
			this.rbSentence = new System.Windows.Forms.RadioButton();
			this.rbLower = new System.Windows.Forms.RadioButton();
			this.rbUpper = new System.Windows.Forms.RadioButton();
			this.rbCapitalize = new System.Windows.Forms.RadioButton();
			this.gbWeird = new System.Windows.Forms.GroupBox();
			this.cbFixedPlaces = new System.Windows.Forms.CheckBox();
			this.lblWeird2 = new System.Windows.Forms.Label();
			this.spinWeirdPercent = new System.Windows.Forms.NumericUpDown();
			this.lblWeird1 = new System.Windows.Forms.Label();
			this.gbStyles.SuspendLayout();
			this.gbWeird.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinWeirdPercent)).BeginInit();
			this.SuspendLayout();
			// 
			// gbStyles
			// 
			this.gbStyles.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.gbStyles.Controls.Add(this.rbFirstUp);
			this.gbStyles.Controls.Add(this.rbWeird);
			this.gbStyles.Controls.Add(this.rbToggle);
			this.gbStyles.Controls.Add(this.rbSentence);
			this.gbStyles.Controls.Add(this.rbLower);
			this.gbStyles.Controls.Add(this.rbUpper);
			this.gbStyles.Controls.Add(this.rbCapitalize);
			this.gbStyles.Location = new System.Drawing.Point(8, 8);
			this.gbStyles.Name = "gbStyles";
			this.gbStyles.Size = new System.Drawing.Size(456, 104);
			this.gbStyles.TabIndex = 0;
			this.gbStyles.TabStop = false;
			this.gbStyles.Text = "Casing Style";
			// 
			// rbFirstUp
			// 
			this.rbFirstUp.Location = new System.Drawing.Point(128, 40);
			this.rbFirstUp.Name = "rbFirstUp";
			this.rbFirstUp.TabIndex = 4;
			this.rbFirstUp.Text = "First letter up";
			this.rbFirstUp.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbWeird
			// 
			this.rbWeird.Location = new System.Drawing.Point(256, 40);
			this.rbWeird.Name = "rbWeird";
			this.rbWeird.TabIndex = 5;
			this.rbWeird.Text = "wEiRd CaSe";
			this.rbWeird.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbToggle
			// 
			this.rbToggle.Location = new System.Drawing.Point(256, 16);
			this.rbToggle.Name = "rbToggle";
			this.rbToggle.Size = new System.Drawing.Size(112, 24);
			this.rbToggle.TabIndex = 2;
			this.rbToggle.Text = "tOGGLE cASE";
			this.rbToggle.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbSentence
			// 
			this.rbSentence.Location = new System.Drawing.Point(128, 16);
			this.rbSentence.Name = "rbSentence";
			this.rbSentence.Size = new System.Drawing.Size(112, 24);
			this.rbSentence.TabIndex = 1;
			this.rbSentence.Text = "Sentence case";
			this.rbSentence.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbLower
			// 
			this.rbLower.Location = new System.Drawing.Point(8, 64);
			this.rbLower.Name = "rbLower";
			this.rbLower.TabIndex = 6;
			this.rbLower.Text = "lower case";
			this.rbLower.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbUpper
			// 
			this.rbUpper.Location = new System.Drawing.Point(8, 40);
			this.rbUpper.Name = "rbUpper";
			this.rbUpper.Size = new System.Drawing.Size(112, 24);
			this.rbUpper.TabIndex = 3;
			this.rbUpper.Text = "UPPER CASE";
			this.rbUpper.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbCapitalize
			// 
			this.rbCapitalize.Checked = true;
			this.rbCapitalize.Location = new System.Drawing.Point(8, 16);
			this.rbCapitalize.Name = "rbCapitalize";
			this.rbCapitalize.TabIndex = 0;
			this.rbCapitalize.TabStop = true;
			this.rbCapitalize.Text = "Capitalize";
			this.rbCapitalize.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// gbWeird
			// 
			this.gbWeird.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.gbWeird.Controls.Add(this.cbFixedPlaces);
			this.gbWeird.Controls.Add(this.lblWeird2);
			this.gbWeird.Controls.Add(this.spinWeirdPercent);
			this.gbWeird.Controls.Add(this.lblWeird1);
			this.gbWeird.Location = new System.Drawing.Point(8, 120);
			this.gbWeird.Name = "gbWeird";
			this.gbWeird.Size = new System.Drawing.Size(456, 48);
			this.gbWeird.TabIndex = 1;
			this.gbWeird.TabStop = false;
			this.gbWeird.Text = "Weird Case Settings";
			this.gbWeird.Visible = false;
			// 
			// cbFixedPlaces
			// 
			this.cbFixedPlaces.Location = new System.Drawing.Point(248, 14);
			this.cbFixedPlaces.Name = "cbFixedPlaces";
			this.cbFixedPlaces.TabIndex = 3;
			this.cbFixedPlaces.Text = "Fixed Places";
			this.cbFixedPlaces.CheckedChanged += new System.EventHandler(this.cbFixedPlaces_CheckedChanged);
			// 
			// lblWeird2
			// 
			this.lblWeird2.Location = new System.Drawing.Point(216, 14);
			this.lblWeird2.Name = "lblWeird2";
			this.lblWeird2.Size = new System.Drawing.Size(16, 23);
			this.lblWeird2.TabIndex = 2;
			this.lblWeird2.Text = "%";
			this.lblWeird2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// spinWeirdPercent
			// 
			this.spinWeirdPercent.Location = new System.Drawing.Point(168, 16);
			this.spinWeirdPercent.Name = "spinWeirdPercent";
			this.spinWeirdPercent.Size = new System.Drawing.Size(48, 20);
			this.spinWeirdPercent.TabIndex = 1;
			this.spinWeirdPercent.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spinWeirdPercent_KeyUp);
			this.spinWeirdPercent.ValueChanged += new System.EventHandler(this.spinWeirdPercent_ValueChanged);
			// 
			// lblWeird1
			// 
			this.lblWeird1.Location = new System.Drawing.Point(8, 14);
			this.lblWeird1.Name = "lblWeird1";
			this.lblWeird1.Size = new System.Drawing.Size(152, 23);
			this.lblWeird1.TabIndex = 0;
			this.lblWeird1.Text = "Percent of capital letters: ";
			this.lblWeird1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LettersCaseFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.gbWeird);
			this.Controls.Add(this.gbStyles);
			this.Name = "LettersCaseFilterEditor";
			this.Size = new System.Drawing.Size(472, 208);
			this.gbStyles.ResumeLayout(false);
			this.gbWeird.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.spinWeirdPercent)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void SyncUI()
		{
			mBlockSyncFilter = true;

			// There is no default case: a style outside these seven leaves the previously checked
			// button, Capitalize at first, in place.
			switch( mFilter.Style )
			{
				case LettersCaseStyle.Capitalize:
					rbCapitalize.Checked = true;
					break;

				case LettersCaseStyle.LowerCase:
					rbLower.Checked = true;
					break;

				case LettersCaseStyle.UpperCase:
					rbUpper.Checked = true;
					break;

				case LettersCaseStyle.WeirdCase:
					rbWeird.Checked = true;
					break;

				case LettersCaseStyle.SentenceCase:
					rbSentence.Checked = true;
					break;

				case LettersCaseStyle.FirstLetterUp:
					rbFirstUp.Checked = true;
					break;

				case LettersCaseStyle.ToggleCase:
					rbToggle.Checked = true;
					break;
			}

			// The spinner keeps the default NumericUpDown range of 0 to 100, so a CapitalPercent
			// outside it makes this assignment throw.
			spinWeirdPercent.Value = mFilter.CapitalPercent;
			cbFixedPlaces.Checked = mFilter.FixedPlaces;

			mBlockSyncFilter = false;
		}

		private void SyncFilter()
		{
			if( mBlockSyncFilter )
				return;

			// If no button is checked, Style keeps its old value; the percent and fixed-places
			// values are copied for every style.
			if( rbCapitalize.Checked )
				mFilter.Style = LettersCaseStyle.Capitalize;
			else if( rbLower.Checked )
				mFilter.Style = LettersCaseStyle.LowerCase;
			else if( rbUpper.Checked )
				mFilter.Style = LettersCaseStyle.UpperCase;
			else if( rbWeird.Checked )
				mFilter.Style = LettersCaseStyle.WeirdCase;
			else if( rbSentence.Checked )
				mFilter.Style = LettersCaseStyle.SentenceCase;
			else if( rbFirstUp.Checked )
				mFilter.Style = LettersCaseStyle.FirstLetterUp;
			else if( rbToggle.Checked )
				mFilter.Style = LettersCaseStyle.ToggleCase;
			mFilter.CapitalPercent = (int)spinWeirdPercent.Value;
			mFilter.FixedPlaces = cbFixedPlaces.Checked;

			// Notify changes
			mFilter.OnChanged();
		}

		private void rb_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rb = (RadioButton)sender;
			// Checking one button unchecks another and raises two events; only the newly checked
			// one goes on, so SyncFilter runs once.
			if( !rb.Checked )
				return;

			// This line runs even during SyncUI, because only SyncFilter checks the block flag.
			gbWeird.Visible = rbWeird.Checked;
			SyncFilter();
		}

		private void cbFixedPlaces_CheckedChanged(object sender, System.EventArgs e)
		{
			SyncFilter();		
		}

		private void spinWeirdPercent_ValueChanged(object sender, System.EventArgs e)
		{
			SyncFilter();		
		}

        private void spinWeirdPercent_KeyUp(object sender, KeyEventArgs e)
        {
            spinWeirdPercent.Value.ToString();
        }

	}
}
