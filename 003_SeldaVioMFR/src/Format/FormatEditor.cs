/*
 * A user control that edits a format string: a FormatTextBox with a select button and an edit
 * button beside it. The select button pops up a context menu of every entry in
 * FpList.Instance.List. The menu is built on first use, nested by each parameter's
 * backslash-separated group and sorted at each level. mMenuHt maps each leaf item back to its
 * parameter, so the click handler can insert that parameter's text and the select handler can show
 * its short description in a status bar. Text changes in the box are re-raised as
 * FormatStringChanged, and parse results come from the box's own parser.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using System.Xml;
using System.IO;

namespace SeldaVio.MFR.Format
{
	public class FormatEditor : System.Windows.Forms.UserControl
	{
		public FormatEditor()
		{
			InitializeComponent();
			btnSelect.Text = Convert.ToChar(9658).ToString();
			
			// Subscribed after InitializeComponent, because the text box does not exist before it
			// runs.
			TextBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
		}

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
		
		public FormatTextBox TextBox
		{
			get{return mFtb;}
		}

		/// <summary>
		/// Built lazily, so FpList is first read when the select button is pressed.
		/// </summary>
		private ContextMenu Menu
		{
			get
			{
				if (mMenu == null)
					InitMenu();
				
				return mMenu;
			}
		}
	
		/// <summary>
		/// Walks Levels from index, reusing a child whose text equals the current level or adding
		/// one, then recurses one level deeper; past the last level it adds a clickable leaf for
		/// the parameter. Example: group "A\B" puts "A" under c, "B" under "A", and the leaf under
		/// "B". Later parameters with the same group reuse those items.
		/// </summary>
		private void CreateMenuItem(Menu.MenuItemCollection c, string[] Levels, int index, FormattingParameter pFormattingParameter)
		{
			MenuItem mi = null;

			if (index >= Levels.Length)
			{
				mi = new MenuItem(pFormattingParameter.FormattingParameterInfo.Name);
				c.Add(mi);
				mi.Click += new System.EventHandler(MenuItem_Click);
				mi.Select += new System.EventHandler(this.MenuItem_Select);
				mMenuHt.Add(mi, pFormattingParameter);
				return;
			}

			string Level = Levels[index];

			// Exact, case-sensitive text match, so "Date" and "date" become two separate submenus.
			foreach (MenuItem emi in c)
				if (emi.Text == Level)
				{
					mi = emi;
					break;
				}

			if (mi == null)
			{
				int i = c.Add(new MenuItem(Level));
				mi = c[i];
			}

			CreateMenuItem(mi.MenuItems, Levels, index+1, pFormattingParameter);
		}

		/// <summary>
		/// Relies on mSortAl and mComparer, which exist only while InitMenu runs. Reusing mSortAl
		/// in the recursion works because each level has already been written back into c before
		/// its children are sorted.
		/// </summary>
		private void SortMenu(Menu.MenuItemCollection c)
		{
			mSortAl.Clear();
			mSortAl.AddRange(c);
			mSortAl.Sort(mComparer);
			c.Clear();
			c.AddRange((MenuItem[])mSortAl.ToArray(typeof(MenuItem)));

			foreach (MenuItem mi in c)
				SortMenu(mi.MenuItems);
		}

		/// <summary>
		/// The separator and the guide item are added after sorting, so they stay at the bottom
		/// rather than being sorted in.
		/// </summary>
		private void InitMenu()
		{
			mMenu = new ContextMenu();
			mMenuHt = new Hashtable(FpList.Instance.List.Length);

			foreach (FormattingParameter fp in FpList.Instance.List)
			{
				string[] Levels = fp.FormattingParameterInfo.Group.Split(new char[]{'\\'});
				CreateMenuItem(mMenu.MenuItems, Levels, 0, fp);
			}

			// These helpers exist only for the duration of the sort and are dropped right after
			// it.
			mSortAl = new ArrayList();
			mComparer = new MenuItemComparer();
			SortMenu(mMenu.MenuItems);
			mSortAl = null;
			mComparer = null;

			mMenu.MenuItems.Add("-");

			MenuItem mi = new MenuItem("Formatting Parameters Guide");
			mi.Click += new System.EventHandler(GuideMenuItem_Click);
			mMenu.MenuItems.Add(mi);
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormatEditor));
			this.mFtb = new FormatTextBox();
			this.btnSelect = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.components = new System.ComponentModel.Container();
			this.iml = new System.Windows.Forms.ImageList(components);
			this.mToolTip = new System.Windows.Forms.ToolTip(components);
			this.SuspendLayout();
			// 
			// mFtb
			// 
			this.mFtb.AllowDrop = true;
			this.mFtb.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
				| AnchorStyles.Left) 
				| AnchorStyles.Right)));
			this.mFtb.HideSelection = false;
			this.mFtb.Location = new System.Drawing.Point(0, 0);
			this.mFtb.Multiline = false;
			this.mFtb.Name = "mFtb";
			this.mFtb.Size = new System.Drawing.Size(310, 21);
			this.mFtb.TabIndex = 1;
			this.mFtb.Text = "";
			// 
			// btnSelect
			// 
			this.btnSelect.Anchor = AnchorStyles.Right;
			this.btnSelect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSelect.Font = new System.Drawing.Font("Times New Roman", 9.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnSelect.Location = new System.Drawing.Point(309, 1);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(17, 18);
			this.btnSelect.TabIndex = 2;
			this.btnSelect.Text = ">";
			this.mToolTip.SetToolTip(this.btnSelect, "Available formatting parameters");
			this.btnSelect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSelect_MouseDown);
			// 
			// btnEdit
			// 
			this.btnEdit.Anchor = AnchorStyles.Right;
			this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnEdit.Font = new System.Drawing.Font("Times New Roman", 9.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
			this.btnEdit.ImageIndex = 0;
			this.btnEdit.ImageList = this.iml;
			this.btnEdit.Location = new System.Drawing.Point(327, 1);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(17, 18);
			this.btnEdit.TabIndex = 3;
			this.mToolTip.SetToolTip(this.btnEdit, "Customize formatting parameter");
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// iml
			// 
			this.iml.ImageSize = new System.Drawing.Size(15, 15);
			this.iml.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iml.ImageStream")));
			this.iml.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(158)), ((System.Byte)(33)), ((System.Byte)(255)));
			// 
			// FormatEditor
			// 
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.mFtb);
			this.Name = "FormatEditor";
			this.Size = new System.Drawing.Size(344, 21);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// shows the context menu of all available formatting parameters
		/// </summary>
		private void btnSelect_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Pops up at the button's top-left corner and clears any description left in the
			// status bar from an earlier hover.
			Menu.Show(btnSelect, new Point(0, 0));
			if (FormStatusBar != null)
				FormStatusBar.Panels[0].Text = string.Empty;
		}

		private void MenuItem_Click(object sender, EventArgs e)
		{
			// mMenuHt holds only leaf items, which are the only items given this handler.
			FormattingParameter fp = (FormattingParameter)mMenuHt[sender];
			// Replaces any selected text with the parameter's text, then collapses the selection
			// so the caret sits after the inserted text.
			mFtb.SelectedText = fp.ToString();
			mFtb.SelectionLength = 0;
			mFtb.Focus();
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			bool bEditSuccess = false;

			if (mFtb.Text.Length > 0)
			{
				// A caret at the very end is moved back one place so it lands on a trailing '>'.
				// Example: text "<X>" with the caret at 3 moves to 2.
				if (mFtb.SelectionStart == mFtb.Text.Length)
					mFtb.SelectionStart--;

				bEditSuccess = mFtb.EditFormattingParameter();
			}

			if (!bEditSuccess)
				MessageBox.Show(this, "Cursor must be positioned on a formatting parameter in order to edit it.\nYou can also right click on a formatting parameter to edit it.", "Formatting Parameter Editor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

			mFtb.Focus();
		}

		public event EventHandler FormatStringChanged;

		private void TextBox_TextChanged(object sender, System.EventArgs e)
		{
			if( FormatStringChanged!=null )
				FormatStringChanged(this,e);
		}

		public string FormatString
		{
			get
			{
				return TextBox.Text;
			}
			set
			{
				TextBox.Text = value;
				TextBox.RefreshHighLight();
			}
		}

		public ParserResult LastParserResult
		{
			get
			{
				return TextBox.FormatStringParser.LastParserResult;
			}
		}
		
		public void JumpToError()
		{
			// ErrorPosition keeps its initial -1 when the parser recorded no location, and in that
			// case nothing is selected.
			if (LastParserResult.ErrorPosition >= 0)
			{
				TextBox.SelectionStart = LastParserResult.ErrorPosition;
				TextBox.SelectionLength = LastParserResult.ErrorLength;
				TextBox.Focus();
			}
		}
		
		public bool MultiLine
		{
			get
			{
				return TextBox.Multiline;
			}
			set
			{
				TextBox.Multiline = value;

				if (MultiLine)
				{
					// In multiline mode the two buttons are stacked and centred vertically with a
					// 2-pixel gap. Example: with a client height of 60 and button height 18,
					// select goes to (60-36-2)/2 = 11 and edit to 11+18+2 = 31.
					btnSelect.Top = (ClientSize.Height - (btnSelect.Height<<1) - 2) / 2;
					btnEdit.Top = btnSelect.Top + btnSelect.Height + 2;
					btnEdit.Left = btnSelect.Left;
				}
			}
		}

		/// <summary>
		/// Routed through FormatString, so setting Text also refreshes the highlighting.
		/// </summary>
		public override string Text
		{
			get
			{
				return FormatString;
			}
			set
			{
				FormatString = value;
			}
		}

		private ContextMenu mMenu;
		private FormatTextBox mFtb;
		private Hashtable mMenuHt;

		private System.Windows.Forms.Button btnSelect;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private MenuItemComparer mComparer;
		private System.Windows.Forms.Button btnEdit;
		private ArrayList mSortAl;
		private ImageList iml;
		/// <summary>
		/// A reference to the status bar 
		/// used to show the description of the selected format parameter
		/// </summary>
		private StatusBar FormStatusBar;
		private ToolTip mToolTip;

		private void MenuItem_Select(object sender, EventArgs e)
		{
			// Only the form's direct child controls are searched, and the first StatusBar found is
			// cached. If none is found, the search runs again on the next hover.
			if (FormStatusBar == null) 
			{
				foreach (Control c in FindForm().Controls) 
				{
					if (c is StatusBar) 
					{
						FormStatusBar = (StatusBar)c;
						break;
					}
				}
			}

			if (FormStatusBar == null)
				return;

			FormattingParameter fp = (FormattingParameter)mMenuHt[sender];

			// Writes into the first panel, so the status bar must have at least one panel.
			FormStatusBar.Panels[0].Text = fp.FormattingParameterInfo.ShortDesc;
		}

		private void GuideMenuItem_Click(object sender, EventArgs e)
		{
			// Opens help\fp.html from the executable's folder; any failure to start it is silently
			// ignored.
			try
				{System.Diagnostics.Process.Start(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "help\\fp.html"));}
			catch
				{}
		}
	}

	/// <summary>
	/// Orders menu items by their text with String.Compare, which is culture-sensitive.
	/// </summary>
	class MenuItemComparer : IComparer
	{
		public int Compare(object x, object y)													
		{
			return String.Compare(((MenuItem)x).Text, ((MenuItem)y).Text);
		}
	}
}
