/*
 * WinForms control that edits a CapitalizeAfterFilter's CharList through one text box. The
 * filter-taking constructor stores the filter and copies its list into the box through SyncUI.
 * Each later edit raises TextChanged, and SyncFilter writes the text back and calls OnChanged.
 * While SyncUI fills the box, mBlockSyncFilter is set so the programmatic change is not echoed
 * back to the filter.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;


namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Visually edits instances of the CapitalizeAfterFilter class
	/// </summary>
	public class CapitalizeAfterFilterEditor : System.Windows.Forms.UserControl
	{
		#region Member variables
		private System.ComponentModel.Container components;
		private CapitalizeAfterFilter mFilter;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox tbChars;
		private bool mBlockSyncFilter;
		#endregion

		#region Constructors
		/// <summary>
		/// Leaves mFilter null; only the constructor below attaches a filter.
		/// </summary>
		public CapitalizeAfterFilterEditor()
		{
			InitializeComponent();
		}

		
		public CapitalizeAfterFilterEditor( CapitalizeAfterFilter f ) : this()
		{
			mFilter = f;

			SyncUI();
		}
		#endregion


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbChars = new System.Windows.Forms.TextBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// tbChars
			// 
			this.tbChars.Location = new System.Drawing.Point(192, 8);
			this.tbChars.MaxLength = 100;
			this.tbChars.Name = "tbChars";
			this.tbChars.Size = new System.Drawing.Size(128, 20);
			this.tbChars.TabIndex = 1;
			this.tbChars.Text = "";
			this.tbChars.TextChanged += new System.EventHandler(this.tbChars_TextChanged);
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(176, 48);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Capitalize letters which succeed the following characters:";
			// 
			// CapitalizeAfterFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tbChars);
			this.Controls.Add(this.lblTitle);
			this.Name = "CapitalizeAfterFilterEditor";
			this.Size = new System.Drawing.Size(488, 72);
			this.ResumeLayout(false);
		}
		#endregion

		private void SyncUI()
		{
			// Set before assigning Text, because that assignment raises TextChanged synchronously
			// and would otherwise call OnChanged on load.
			mBlockSyncFilter = true;

			tbChars.Text = mFilter.CharList;

			mBlockSyncFilter = false;
		}

		private void SyncFilter()
		{
			if( mBlockSyncFilter )
				return;

			mFilter.CharList = tbChars.Text;
			// Called after the assignment so listeners see the new list.
			mFilter.OnChanged();
		}

		private void tbChars_TextChanged(object sender, System.EventArgs e)
		{
			SyncFilter();

		}
	}
}
