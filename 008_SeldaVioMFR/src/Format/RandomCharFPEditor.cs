/*
 * A Windows Forms editor for the Random Char parameter, with one-character boxes for the start and
 * end of the range and buttons that fill in digits, upper-case letters or lower-case letters.
 * SyncUI loads the boxes from the parameter, and SyncFilter stores their first characters back and
 * raises OnChanged. Every change to the text passes through ValueChanged to SyncFilter, including
 * changes made by the buttons and by the key handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
	public class RandomCharFPEditor : System.Windows.Forms.UserControl, IFormattingParameterEditor
	{
		private System.Windows.Forms.Label label2;

		private System.ComponentModel.Container components = null;
		private RandomCharFormattingParameter mFormattingParameter;
		private TextBox tbStart;
		private Label label1;
		private TextBox tbEnd;
		private Button btnDigits;
		private Button btnUpper;
		private Button btnLower;
		/// <summary>
		/// Set during SyncUI so that its own changes to the text do not feed back through
		/// SyncFilter.
		/// </summary>
		private bool mBlockSyncFilter = false;


		public RandomCharFPEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public RandomCharFPEditor(RandomCharFormattingParameter pFormattingParameter)
			: this()
		{
			mFormattingParameter = pFormattingParameter;
			this.SyncUI();
		}

		public void SyncUI()
		{
			this.mBlockSyncFilter = true;
			this.tbStart.Text = mFormattingParameter.Start.ToString();
			this.tbEnd.Text = mFormattingParameter.End.ToString();
			this.mBlockSyncFilter = false;
		}
		public void SyncFilter()
		{
			if (this.mBlockSyncFilter)
			{
				return;
			}
			// An empty box is stored as a space character.
			if (this.tbStart.Text.Length == 0)
			{
				this.mFormattingParameter.Start = ' ';
			}
			else
			{
				this.mFormattingParameter.Start = this.tbStart.Text[0];
			}
			if (this.tbEnd.Text.Length == 0)
			{
				this.mFormattingParameter.End = ' ';
			}
			else
			{
				this.mFormattingParameter.End = this.tbEnd.Text[0];
			}
			this.mFormattingParameter.OnChanged();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.tbStart = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbEnd = new System.Windows.Forms.TextBox();
			this.btnDigits = new System.Windows.Forms.Button();
			this.btnUpper = new System.Windows.Forms.Button();
			this.btnLower = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(144, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "Range start character:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbStart
			// 
			this.tbStart.Location = new System.Drawing.Point(152, 8);
			this.tbStart.MaxLength = 1;
			this.tbStart.Name = "tbStart";
			this.tbStart.Size = new System.Drawing.Size(40, 20);
			this.tbStart.TabIndex = 1;
			this.tbStart.Text = "";
			this.tbStart.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
			this.tbStart.TextChanged += new System.EventHandler(this.ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(144, 23);
			this.label1.TabIndex = 2;
			this.label1.Text = "Range end character:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbEnd
			// 
			this.tbEnd.Location = new System.Drawing.Point(152, 32);
			this.tbEnd.MaxLength = 1;
			this.tbEnd.Name = "tbEnd";
			this.tbEnd.Size = new System.Drawing.Size(40, 20);
			this.tbEnd.TabIndex = 3;
			this.tbEnd.Text = "";
			this.tbEnd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
			this.tbEnd.TextChanged += new System.EventHandler(this.ValueChanged);
			// 
			// btnDigits
			// 
			this.btnDigits.Location = new System.Drawing.Point(8, 64);
			this.btnDigits.Name = "btnDigits";
			this.btnDigits.Size = new System.Drawing.Size(48, 20);
			this.btnDigits.TabIndex = 4;
			this.btnDigits.Text = "Digits";
			this.btnDigits.Click += new System.EventHandler(this.btnDigits_Click);
			// 
			// btnUpper
			// 
			this.btnUpper.Location = new System.Drawing.Point(64, 64);
			this.btnUpper.Name = "btnUpper";
			this.btnUpper.Size = new System.Drawing.Size(88, 20);
			this.btnUpper.TabIndex = 5;
			this.btnUpper.Text = "Upper Letters";
			this.btnUpper.Click += new System.EventHandler(this.btnUpper_Click);
			// 
			// btnLower
			// 
			this.btnLower.Location = new System.Drawing.Point(160, 64);
			this.btnLower.Name = "btnLower";
			this.btnLower.Size = new System.Drawing.Size(88, 20);
			this.btnLower.TabIndex = 6;
			this.btnLower.Text = "Lower Letters";
			this.btnLower.Click += new System.EventHandler(this.btnLower_Click);
			// 
			// RandomCharFPEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.btnLower);
			this.Controls.Add(this.btnUpper);
			this.Controls.Add(this.btnDigits);
			this.Controls.Add(this.tbEnd);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbStart);
			this.Controls.Add(this.label2);
			this.Name = "RandomCharFPEditor";
			this.Size = new System.Drawing.Size(256, 96);
			this.ResumeLayout(false);

		}
		#endregion

		private void ValueChanged(object sender, EventArgs e)
		{
			this.SyncFilter();
		}

		/// <summary>
		/// Each assignment raises TextChanged, so SyncFilter runs twice, once after each box
		/// changes.
		/// </summary>
		private void btnDigits_Click(object sender, EventArgs e)
		{
			this.tbStart.Text = "0";
			this.tbEnd.Text = "9";
		}

		private void btnUpper_Click(object sender, EventArgs e)
		{
			this.tbStart.Text = "A";
			this.tbEnd.Text = "Z";
		}

		private void btnLower_Click(object sender, EventArgs e)
		{
			this.tbStart.Text = "a";
			this.tbEnd.Text = "z";
		}

		/// <summary>
		/// Replaces the whole box with the key just pressed, so the box always holds the most
		/// recent character. A control key such as Backspace clears the box instead, and an empty
		/// box is then stored as a space.
		/// </summary>
		private void tb_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (char.IsControl(e.KeyChar) )
			{
				((TextBox)sender).Text = string.Empty;
				return;
			}
			((TextBox)sender).Text = e.KeyChar.ToString();
		}
	}
}
