/*
 * Edits a ReplacerFilter through a form of search and replace boxes and option checkboxes. When
 * the handle is created, SyncUI copies the filter's fields into the controls. After that, every
 * text or checkbox event goes through SyncFilter, which writes all fields back and calls
 * mFilter.OnChanged. The mBlockSyncFilter flag stops those events from writing back while SyncUI
 * is filling the controls. Two context menus, opened by arrow buttons that are enabled only in
 * regex mode, insert regex tokens into the search box and $n group references into the replace
 * editor.
 */
namespace SeldaVio.MFR.Filters
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Text.RegularExpressions;
	using System.IO;
	using System.Diagnostics;

	/// <summary>
	/// Summary description for ReplacerFilterEditor.
	/// </summary>
	public class ReplacerFilterEditor : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;		
		/// <summary>
		/// Set only by the constructor that takes a filter; SyncUI and SyncFilter both dereference
		/// it.
		/// </summary>
		private ReplacerFilter mFilter = null;

		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label label1;
		private DropTextBox tbSearch;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.Button btnReplace;
		private System.Windows.Forms.GroupBox gbOptions;
		private System.Windows.Forms.CheckBox cbMatchCase;
		private System.Windows.Forms.CheckBox cbFirstOnly;
		private System.Windows.Forms.CheckBox cbWholeWords;
		private System.Windows.Forms.CheckBox cbRegularEx;
		private System.Windows.Forms.Label lblRegExError;
		private System.Windows.Forms.ContextMenu cxmSearch;
		private System.Windows.Forms.MenuItem mniAnyChar;
		private System.Windows.Forms.MenuItem mniZeroOrMore;
		private System.Windows.Forms.MenuItem mniOneOrMore;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem mniZeroOrOne;
		private System.Windows.Forms.MenuItem mniMore;
		private System.Windows.Forms.MenuItem mniNTimes;
		private System.Windows.Forms.MenuItem mniNTimesMore;
		private System.Windows.Forms.MenuItem mniNToMTimes;
		private System.Windows.Forms.MenuItem mniBeginingOfText;
		private System.Windows.Forms.MenuItem mniEndOfText;
		private System.Windows.Forms.MenuItem mniCharSet;
		private System.Windows.Forms.MenuItem mniNotCharSet;
		private System.Windows.Forms.MenuItem mniOr;
		private System.Windows.Forms.MenuItem mniSpecialChar;
		private System.Windows.Forms.MenuItem mniHelp;
		private System.Windows.Forms.MenuItem mniDigit;
		private System.Windows.Forms.MenuItem mniLetter;
		private System.Windows.Forms.MenuItem mniWord;
		private System.Windows.Forms.ContextMenu cxmReplace;
		private System.Windows.Forms.MenuItem mniCapMatch;
		private System.Windows.Forms.MenuItem mniCapSubMatch2;
		private System.Windows.Forms.MenuItem mniCapSubMatch3;
		private System.Windows.Forms.MenuItem mniCapSubMatch1;
		private System.Windows.Forms.MenuItem mniCapSubMatch4;
		private System.Windows.Forms.MenuItem mniCapSubMatch5;
		private SeldaVio.MFR.Format.FormatEditor tbReplace;
		private System.Windows.Forms.MenuItem mniSubEx;

		public ReplacerFilterEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public ReplacerFilterEditor(ReplacerFilter f) : this()
		{
			mFilter = f;
			// Replaces the designer's ">" caption with a triangle glyph; the replace button copies
			// it so both arrows match.
			btnSearch.Text =  "\u25ba";
			btnReplace.Text = btnSearch.Text;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			// The controls are filled here, once the handle exists, rather than in the
			// constructor.
			SyncUI();
		}
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.tbSearch = new SeldaVio.MFR.Filters.DropTextBox();
			this.btnSearch = new System.Windows.Forms.Button();
			this.cxmSearch = new System.Windows.Forms.ContextMenu();
			this.mniAnyChar = new System.Windows.Forms.MenuItem();
			this.mniZeroOrMore = new System.Windows.Forms.MenuItem();
			this.mniOneOrMore = new System.Windows.Forms.MenuItem();
			this.mniMore = new System.Windows.Forms.MenuItem();
			this.mniZeroOrOne = new System.Windows.Forms.MenuItem();
			this.mniNTimes = new System.Windows.Forms.MenuItem();
			this.mniNTimesMore = new System.Windows.Forms.MenuItem();
			this.mniNToMTimes = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mniBeginingOfText = new System.Windows.Forms.MenuItem();
			this.mniEndOfText = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mniDigit = new System.Windows.Forms.MenuItem();
			this.mniLetter = new System.Windows.Forms.MenuItem();
			this.mniWord = new System.Windows.Forms.MenuItem();
			this.mniSpecialChar = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.mniCharSet = new System.Windows.Forms.MenuItem();
			this.mniNotCharSet = new System.Windows.Forms.MenuItem();
			this.mniOr = new System.Windows.Forms.MenuItem();
			this.mniSubEx = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mniHelp = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.btnReplace = new System.Windows.Forms.Button();
			this.gbOptions = new System.Windows.Forms.GroupBox();
			this.cbRegularEx = new System.Windows.Forms.CheckBox();
			this.cbWholeWords = new System.Windows.Forms.CheckBox();
			this.cbFirstOnly = new System.Windows.Forms.CheckBox();
			this.cbMatchCase = new System.Windows.Forms.CheckBox();
			this.lblRegExError = new System.Windows.Forms.Label();
			this.cxmReplace = new System.Windows.Forms.ContextMenu();
			this.mniCapMatch = new System.Windows.Forms.MenuItem();
			this.mniCapSubMatch1 = new System.Windows.Forms.MenuItem();
			this.mniCapSubMatch2 = new System.Windows.Forms.MenuItem();
			this.mniCapSubMatch3 = new System.Windows.Forms.MenuItem();
			this.mniCapSubMatch4 = new System.Windows.Forms.MenuItem();
			this.mniCapSubMatch5 = new System.Windows.Forms.MenuItem();
			this.tbReplace = new SeldaVio.MFR.Format.FormatEditor();
			this.gbOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 16);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(64, 24);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Find:";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbSearch
			// 
			this.tbSearch.AllowDrop = true;
			this.tbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbSearch.Location = new System.Drawing.Point(80, 16);
			this.tbSearch.Name = "tbSearch";
			this.tbSearch.Size = new System.Drawing.Size(384, 20);
			this.tbSearch.TabIndex = 1;
			this.tbSearch.Text = "";
			this.tbSearch.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
			// 
			// btnSearch
			// 
			this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSearch.BackColor = System.Drawing.SystemColors.Control;
			this.btnSearch.Enabled = false;
			this.btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSearch.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
			this.btnSearch.Location = new System.Drawing.Point(472, 16);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(16, 19);
			this.btnSearch.TabIndex = 2;
			this.btnSearch.Text = ">";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// cxmSearch
			// 
			this.cxmSearch.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mniAnyChar,
																					  this.mniZeroOrMore,
																					  this.mniOneOrMore,
																					  this.mniMore,
																					  this.menuItem1,
																					  this.mniBeginingOfText,
																					  this.mniEndOfText,
																					  this.menuItem5,
																					  this.mniDigit,
																					  this.mniLetter,
																					  this.mniWord,
																					  this.mniSpecialChar,
																					  this.menuItem16,
																					  this.mniCharSet,
																					  this.mniNotCharSet,
																					  this.mniOr,
																					  this.mniSubEx,
																					  this.menuItem10,
																					  this.mniHelp});
			// 
			// mniAnyChar
			// 
			this.mniAnyChar.Index = 0;
			this.mniAnyChar.Text = ".   Any single character";
			this.mniAnyChar.Click += new System.EventHandler(this.mniAnyChar_Click);
			// 
			// mniZeroOrMore
			// 
			this.mniZeroOrMore.Index = 1;
			this.mniZeroOrMore.Text = "*  Zero or more";
			this.mniZeroOrMore.Click += new System.EventHandler(this.mniZeroOrMore_Click);
			// 
			// mniOneOrMore
			// 
			this.mniOneOrMore.Index = 2;
			this.mniOneOrMore.Text = "+  One or more";
			this.mniOneOrMore.Click += new System.EventHandler(this.mniOneOrMore_Click);
			// 
			// mniMore
			// 
			this.mniMore.Index = 3;
			this.mniMore.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mniZeroOrOne,
																					this.mniNTimes,
																					this.mniNTimesMore,
																					this.mniNToMTimes});
			this.mniMore.Text = "More";
			// 
			// mniZeroOrOne
			// 
			this.mniZeroOrOne.Index = 0;
			this.mniZeroOrOne.Text = "?  Zero or one";
			this.mniZeroOrOne.Click += new System.EventHandler(this.mniZeroOrOne_Click);
			// 
			// mniNTimes
			// 
			this.mniNTimes.Index = 1;
			this.mniNTimes.Text = "{n}  n times";
			this.mniNTimes.Click += new System.EventHandler(this.mniNTimes_Click);
			// 
			// mniNTimesMore
			// 
			this.mniNTimesMore.Index = 2;
			this.mniNTimesMore.Text = "{n,}  n times or more";
			this.mniNTimesMore.Click += new System.EventHandler(this.mniNTimesMore_Click);
			// 
			// mniNToMTimes
			// 
			this.mniNToMTimes.Index = 3;
			this.mniNToMTimes.Text = "{n,m}  n to m times";
			this.mniNToMTimes.Click += new System.EventHandler(this.mniNToMTimes_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 4;
			this.menuItem1.Text = "-";
			// 
			// mniBeginingOfText
			// 
			this.mniBeginingOfText.Index = 5;
			this.mniBeginingOfText.Text = "^  Beginning of text";
			this.mniBeginingOfText.Click += new System.EventHandler(this.mniBeginingOfText_Click);
			// 
			// mniEndOfText
			// 
			this.mniEndOfText.Index = 6;
			this.mniEndOfText.Text = "$   End of text";
			this.mniEndOfText.Click += new System.EventHandler(this.mniEndOfText_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 7;
			this.menuItem5.Text = "-";
			// 
			// mniDigit
			// 
			this.mniDigit.Index = 8;
			this.mniDigit.Text = "\\d             Digit";
			this.mniDigit.Click += new System.EventHandler(this.mniDigit_Click);
			// 
			// mniLetter
			// 
			this.mniLetter.Index = 9;
			this.mniLetter.Text = "[a-zA-Z]   Letter";
			this.mniLetter.Click += new System.EventHandler(this.mniLetter_Click);
			// 
			// mniWord
			// 
			this.mniWord.Index = 10;
			this.mniWord.Text = "\\w            Any word character";
			this.mniWord.Click += new System.EventHandler(this.mniWord_Click);
			// 
			// mniSpecialChar
			// 
			this.mniSpecialChar.Index = 11;
			this.mniSpecialChar.Text = "\\               Escape special character";
			this.mniSpecialChar.Click += new System.EventHandler(this.mniSpecialChar_Click);
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 12;
			this.menuItem16.Text = "-";
			// 
			// mniCharSet
			// 
			this.mniCharSet.Index = 13;
			this.mniCharSet.Text = "[xyz]     Any one character in the set";
			this.mniCharSet.Click += new System.EventHandler(this.mniCharSet_Click);
			// 
			// mniNotCharSet
			// 
			this.mniNotCharSet.Index = 14;
			this.mniNotCharSet.Text = "[^xyz]  Any one character not in the set";
			this.mniNotCharSet.Click += new System.EventHandler(this.mniNotCharSet_Click);
			// 
			// mniOr
			// 
			this.mniOr.Index = 15;
			this.mniOr.Text = "x|y        x or y";
			this.mniOr.Click += new System.EventHandler(this.mniOr_Click);
			// 
			// mniSubEx
			// 
			this.mniSubEx.Index = 16;
			this.mniSubEx.Text = "(sub)     Capture a sub-expression";
			this.mniSubEx.Click += new System.EventHandler(this.mniSubEx_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 17;
			this.menuItem10.Text = "-";
			// 
			// mniHelp
			// 
			this.mniHelp.Index = 18;
			this.mniHelp.Text = "Help on Regular Expressions";
			this.mniHelp.Click += new System.EventHandler(this.mniHelp_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 24);
			this.label1.TabIndex = 3;
			this.label1.Text = "Replace:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnReplace
			// 
			this.btnReplace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnReplace.BackColor = System.Drawing.SystemColors.Control;
			this.btnReplace.Enabled = false;
			this.btnReplace.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnReplace.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnReplace.Location = new System.Drawing.Point(472, 40);
			this.btnReplace.Name = "btnReplace";
			this.btnReplace.Size = new System.Drawing.Size(16, 20);
			this.btnReplace.TabIndex = 5;
			this.btnReplace.Text = ">";
			this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
			// 
			// gbOptions
			// 
			this.gbOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbOptions.Controls.Add(this.cbRegularEx);
			this.gbOptions.Controls.Add(this.cbWholeWords);
			this.gbOptions.Controls.Add(this.cbFirstOnly);
			this.gbOptions.Controls.Add(this.cbMatchCase);
			this.gbOptions.Location = new System.Drawing.Point(8, 72);
			this.gbOptions.Name = "gbOptions";
			this.gbOptions.Size = new System.Drawing.Size(480, 72);
			this.gbOptions.TabIndex = 6;
			this.gbOptions.TabStop = false;
			this.gbOptions.Text = "Options";
			// 
			// cbRegularEx
			// 
			this.cbRegularEx.Location = new System.Drawing.Point(216, 40);
			this.cbRegularEx.Name = "cbRegularEx";
			this.cbRegularEx.Size = new System.Drawing.Size(200, 24);
			this.cbRegularEx.TabIndex = 3;
			this.cbRegularEx.Text = "Use regular expressions";
			this.cbRegularEx.CheckedChanged += new System.EventHandler(this.cbRegularEx_CheckedChanged);
			// 
			// cbWholeWords
			// 
			this.cbWholeWords.Location = new System.Drawing.Point(216, 16);
			this.cbWholeWords.Name = "cbWholeWords";
			this.cbWholeWords.Size = new System.Drawing.Size(200, 24);
			this.cbWholeWords.TabIndex = 1;
			this.cbWholeWords.Text = "Replace only whole words";
			this.cbWholeWords.CheckedChanged += new System.EventHandler(this.CheckedChanged);
			// 
			// cbFirstOnly
			// 
			this.cbFirstOnly.Location = new System.Drawing.Point(8, 40);
			this.cbFirstOnly.Name = "cbFirstOnly";
			this.cbFirstOnly.Size = new System.Drawing.Size(208, 24);
			this.cbFirstOnly.TabIndex = 2;
			this.cbFirstOnly.Text = "Replace only first occurrence";
			this.cbFirstOnly.CheckedChanged += new System.EventHandler(this.CheckedChanged);
			// 
			// cbMatchCase
			// 
			this.cbMatchCase.Location = new System.Drawing.Point(8, 16);
			this.cbMatchCase.Name = "cbMatchCase";
			this.cbMatchCase.Size = new System.Drawing.Size(176, 24);
			this.cbMatchCase.TabIndex = 0;
			this.cbMatchCase.Text = "Match Case";
			this.cbMatchCase.CheckedChanged += new System.EventHandler(this.CheckedChanged);
			// 
			// lblRegExError
			// 
			this.lblRegExError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblRegExError.BackColor = System.Drawing.Color.White;
			this.lblRegExError.ForeColor = System.Drawing.Color.Red;
			this.lblRegExError.Location = new System.Drawing.Point(8, 168);
			this.lblRegExError.Name = "lblRegExError";
			this.lblRegExError.Size = new System.Drawing.Size(480, 24);
			this.lblRegExError.TabIndex = 7;
			this.lblRegExError.Text = "- Error in regular expression";
			this.lblRegExError.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.lblRegExError.Visible = false;
			// 
			// cxmReplace
			// 
			this.cxmReplace.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mniCapMatch,
																					   this.mniCapSubMatch1,
																					   this.mniCapSubMatch2,
																					   this.mniCapSubMatch3,
																					   this.mniCapSubMatch4,
																					   this.mniCapSubMatch5});
			// 
			// mniCapMatch
			// 
			this.mniCapMatch.Index = 0;
			this.mniCapMatch.Text = "$0  Captured match ";
			this.mniCapMatch.Click += new System.EventHandler(this.mniCapMatch_Click);
			// 
			// mniCapSubMatch1
			// 
			this.mniCapSubMatch1.Index = 1;
			this.mniCapSubMatch1.Text = "$1  Captured sub-match #1";
			this.mniCapSubMatch1.Click += new System.EventHandler(this.mniCapSubMatch1_Click);
			// 
			// mniCapSubMatch2
			// 
			this.mniCapSubMatch2.Index = 2;
			this.mniCapSubMatch2.Text = "$2  Captured sub-match #2";
			this.mniCapSubMatch2.Click += new System.EventHandler(this.mniCapSubMatch2_Click);
			// 
			// mniCapSubMatch3
			// 
			this.mniCapSubMatch3.Index = 3;
			this.mniCapSubMatch3.Text = "$3  Captured sub-match #3";
			this.mniCapSubMatch3.Click += new System.EventHandler(this.mniCapSubMatch3_Click);
			// 
			// mniCapSubMatch4
			// 
			this.mniCapSubMatch4.Index = 4;
			this.mniCapSubMatch4.Text = "$4  Captured sub-match #4";
			this.mniCapSubMatch4.Click += new System.EventHandler(this.mniCapSubMatch4_Click);
			// 
			// mniCapSubMatch5
			// 
			this.mniCapSubMatch5.Index = 5;
			this.mniCapSubMatch5.Text = "$5  Captured sub-match #5";
			this.mniCapSubMatch5.Click += new System.EventHandler(this.mniCapSubMatch5_Click);
			// 
			// tbReplace
			// 
			this.tbReplace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbReplace.FormatString = "";
			this.tbReplace.Location = new System.Drawing.Point(80, 40);
			this.tbReplace.MultiLine = false;
			this.tbReplace.Name = "tbReplace";
			this.tbReplace.Size = new System.Drawing.Size(384, 20);
			this.tbReplace.TabIndex = 4;
			this.tbReplace.FormatStringChanged += new System.EventHandler(this.TextBoxTextChanged);
			// 
			// ReplacerFilterEditor
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.gbOptions);
			this.Controls.Add(this.btnReplace);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.tbSearch);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblRegExError);
			this.Controls.Add(this.tbReplace);
			this.Name = "ReplacerFilterEditor";
			this.Size = new System.Drawing.Size(496, 192);
			this.gbOptions.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		void SyncUI()
		{
			// Setting Text and Checked below raises the change handlers; this flag makes
			// SyncFilter return early, so half-loaded control values never overwrite the filter.
			mBlockSyncFilter = true;
			tbSearch.Text = mFilter.SearchString;
			tbReplace.Text = mFilter.ReplaceString;
			cbMatchCase.Checked = mFilter.MatchCase;
			cbFirstOnly.Checked = mFilter.FirstOnly;
			cbWholeWords.Checked = mFilter.WholeWords;
			cbRegularEx.Checked = mFilter.IsRegEx;

			// The order matters: OnRegularExCheck shows the error label whenever regex mode is on,
			// then CheckRegEx narrows that to whether the pattern actually fails.
			OnRegularExCheck();
			CheckRegEx();
			mBlockSyncFilter = false;
		}

		/// <summary>
		/// True only while SyncUI runs.
		/// </summary>
		bool mBlockSyncFilter;

		void SyncFilter()
		{
			if(mBlockSyncFilter) return;
			mFilter.SearchString = tbSearch.Text;
			mFilter.ReplaceString = tbReplace.Text;
			mFilter.MatchCase = cbMatchCase.Checked;
			mFilter.FirstOnly = cbFirstOnly.Checked;
			mFilter.WholeWords = cbWholeWords.Checked;
			mFilter.IsRegEx = cbRegularEx.Checked;
			// CheckRegEx validates mFilter.SearchString, so it must run after that field is
			// updated above.
			CheckRegEx();

			mFilter.OnChanged();
		}

		void CheckRegEx()
		{
			if(cbRegularEx.Checked)
			{
				// A null result means the pattern parsed; any other value is the message to show.
				string e = ReplacerFilter.VerifyRegEx(mFilter.SearchString);
				lblRegExError.Visible = (e != null);   
				if(lblRegExError.Visible)
				{
					lblRegExError.Text = "Error in regular expression: " + e;
					// Keeps only the first line of a multi-line message. Substring(0, nl-1) also
					// drops the character before the newline: "x: bad\r\nmore" becomes "x: bad".
					int nl = lblRegExError.Text.IndexOf("\n");
					if(nl > 0)
						lblRegExError.Text = lblRegExError.Text.Substring(0, nl-1);
				}
			}
		}

		#region Event Handlers
		/// <summary>
		/// Shared by tbSearch.TextChanged and tbReplace.FormatStringChanged.
		/// </summary>
		private void TextBoxTextChanged(object sender, EventArgs e)
		{
			SyncFilter();
		}

		/// <summary>
		/// Shared by the match-case, first-only and whole-words boxes; the regex box has its own
		/// handler.
		/// </summary>
		private void CheckedChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}

		void OnRegularExCheck()
		{
			
			// The token menus only make sense for patterns, so their buttons follow regex mode.
			this.btnSearch.Enabled = cbRegularEx.Checked;
			this.btnReplace.Enabled = btnSearch.Enabled;
			cbWholeWords.Enabled = !cbRegularEx.Checked;
			// Whole-word matching is turned off in regex mode. Clearing it raises CheckedChanged,
			// which calls SyncFilter unless SyncUI is running.
			if(cbRegularEx.Checked) cbWholeWords.Checked = false;
			lblRegExError.Visible = cbRegularEx.Checked;
		}

		private void cbRegularEx_CheckedChanged(object sender, System.EventArgs e)
		{
			// Runs first so whole-words is already cleared when SyncFilter copies the checkboxes
			// into the filter.
			OnRegularExCheck();
			SyncFilter();
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// Opens the token menu at the button's top-left corner.
			cxmSearch.Show(btnSearch, new Point(0,0));
		}

		#endregion

		#region Search Tooltip

		void AddString(TextBoxBase tb, string s)
		{
			// Replaces the current selection, or inserts at the caret when nothing is selected;
			// the resulting text change reaches SyncFilter through the box's change event.
			tb.SelectedText = s;
		}

		void AddStringAround(TextBoxBase tb, string pre, string suf)
		{
			// Wraps the selection: with "abc" selected, pre "[^" and suf "]" give "[^abc]"; with
			// no selection the result is just "[^]".
			tb.SelectedText = pre + tb.SelectedText + suf;
		}

		private void mniAnyChar_Click(object sender, System.EventArgs e)
		{
			AddString(tbSearch, ".");
		}

		private void mniZeroOrMore_Click(object sender, System.EventArgs e)
		{
			AddString(tbSearch, "*");
		}

		private void mniOneOrMore_Click(object sender, System.EventArgs e)
		{
			AddString(tbSearch, "+");
		}

		private void mniZeroOrOne_Click(object sender, System.EventArgs e)
		{
			AddString(tbSearch, "?");
		}

		private void mniNTimes_Click(object sender, System.EventArgs e)
		{
			// Selecting "3" and choosing this item gives "{3}".
			AddStringAround(tbSearch, "{", "}");
		}

		private void mniNTimesMore_Click(object sender, System.EventArgs e)
		{
			AddStringAround(tbSearch, "{", ",}");
		}

		private void mniNToMTimes_Click(object sender, System.EventArgs e)
		{
			// Inserts a fixed sample range instead of wrapping the selection.
			AddString(tbSearch, "{1,2}");
		}

		private void mniBeginingOfText_Click(object sender, System.EventArgs e)
		{
			AddString(tbSearch, "^");
		}

		private void mniEndOfText_Click(object sender, System.EventArgs e)
		{
			AddString(tbSearch, "$");
		}
		
		private void mniDigit_Click(object sender, System.EventArgs e)
		{
			AddString(tbSearch, @"\d");
		}

		private void mniLetter_Click(object sender, System.EventArgs e)
		{
			AddString(tbSearch, "[a-zA-Z]");
		}

		private void mniWord_Click(object sender, System.EventArgs e)
		{
			AddString(tbSearch, @"\w");
		}

		private void mniSpecialChar_Click(object sender, System.EventArgs e)
		{
			AddString(tbSearch, @"\");
		}

		private void mniCharSet_Click(object sender, System.EventArgs e)
		{
			AddStringAround(tbSearch, "[", "]");
		}

		private void mniNotCharSet_Click(object sender, System.EventArgs e)
		{
			AddStringAround(tbSearch, "[^", "]");
		}

		private void mniOr_Click(object sender, System.EventArgs e)
		{
			AddString(tbSearch, "|");
		}

		private void mniHelp_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Opens help\regex.html beside the executable through the shell; any failure, such
				// as a missing file, is ignored.
				Process.Start(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),"help\\regex.html"));
			}
			catch { }
		}

		#endregion

		#region Replace tooltip

		private void mniCapMatch_Click(object sender, System.EventArgs e)
		{
			// Writes into the editor's inner text box so that the caret and selection apply as in
			// the search box.
			AddString(tbReplace.TextBox, "$0");
		}

		private void mniCapSubMatch1_Click(object sender, System.EventArgs e)
		{
			AddString(tbReplace.TextBox, "$1");
		}

		private void mniCapSubMatch2_Click(object sender, System.EventArgs e)
		{
			AddString(tbReplace.TextBox, "$2");
		}

		private void mniCapSubMatch3_Click(object sender, System.EventArgs e)
		{
			AddString(tbReplace.TextBox, "$3");
		}

		private void mniCapSubMatch4_Click(object sender, System.EventArgs e)
		{
			AddString(tbReplace.TextBox, "$4");
		}

		private void mniCapSubMatch5_Click(object sender, System.EventArgs e)
		{
			AddString(tbReplace.TextBox, "$5");
		}

		private void btnReplace_Click(object sender, System.EventArgs e)
		{
			// Opens the capture-reference menu at the replace button's top-left corner.
			cxmReplace.Show(btnReplace, new Point(0,0));
		}

		#endregion
		#region Code

		private void mniSubEx_Click(object sender, System.EventArgs e)
		{
			// Wraps the selection in a capturing group; "ab" becomes "(ab)", which $1 in the
			// replace text can then refer to.
			AddStringAround(tbSearch, "(", ")");
		}

		#endregion

	}
}
