/*
 * Holds an editor control and three rename filters. FPFilterEditor hosts the editor of a
 * formatting parameter built from a given type, placed above a prefix/suffix panel. Once its
 * handle exists, it copies the filter's FPString, Prefix and Suffix into the UI. After that, every
 * UI change is written back to the filter and raises its OnChanged. NameListFilter pairs that
 * editor with a name-list parameter, TokenMoverFilter reorders delimited tokens of a name, and
 * MoverFilter sets each item's target folder from a format evaluated between BeforeGroupApply and
 * AfterGroupApply.
 */
using FilterAttribute = SeldaVio.MFR.Filters.FilterInfoAttribute;
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Collections;
using SeldaVio.MFR.Format;


namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Summary description for FPFilterEditor.
	/// </summary>
	public class FPFilterEditor : System.Windows.Forms.UserControl
	{
		private FPFilter mFilter;
		/// <summary>
		/// True while SyncUI fills the controls, so the change events that filling fires do not
		/// write partial values back to the filter.
		/// </summary>
		private bool mBlockSyncFilter;
		private FormattingParameter mFormattingParameter;
		private System.Windows.Forms.Panel pnlStrs;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblTitle;
        private FormatEditor ftbPrefix;
        private FormatEditor ftbSuffix;
        private Control mFPEditor;

		public FPFilterEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public FPFilterEditor(FPFilter f, string Title, Type FPType):this()
		{
			mFilter = f;
			mFormattingParameter = FormattingParameter.CreateFormattingParameterFromType(FPType);
			// The parameter supplies its own editor control, placed at the top; the prefix/suffix
			// panel is then moved 12 pixels below it, so the panel's position depends on that
			// editor's height.
			mFPEditor = mFormattingParameter.GetEditor();
			this.Controls.Add(mFPEditor);
			mFPEditor.Left	= 0;
			mFPEditor.Top		= 0;
			mFPEditor.Width	= Width - 5;
			mFPEditor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			pnlStrs.Top			= mFPEditor.Top + mFPEditor.Height + 12;
			mFPEditor.BackColor = this.BackColor;
			// Edits in the parameter's editor reach the filter through this event; prefix and
			// suffix edits arrive through ValueChanged.
			mFormattingParameter.Changed += new EventHandler(mFP_Changed);
		}

		protected override void OnHandleCreated(System.EventArgs e)
		{
			base.OnHandleCreated (e);
			// Syncing here rather than in the constructor defers loading the filter's values until
			// the control's handle exists.
			SyncUI();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlStrs = new System.Windows.Forms.Panel();
            this.ftbSuffix = new SeldaVio.MFR.Format.FormatEditor();
            this.ftbPrefix = new SeldaVio.MFR.Format.FormatEditor();
            this.label1 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlStrs.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStrs
            // 
            this.pnlStrs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); 
            this.pnlStrs.Controls.Add(this.ftbSuffix);
            this.pnlStrs.Controls.Add(this.ftbPrefix);
            this.pnlStrs.Controls.Add(this.label1);
            this.pnlStrs.Controls.Add(this.lblTitle);
            this.pnlStrs.Location = new System.Drawing.Point(0, 64);
            this.pnlStrs.Name = "pnlStrs";
            this.pnlStrs.Size = new System.Drawing.Size(504, 56);
            this.pnlStrs.TabIndex = 0;
            // 
            // ftbSuffix
            // 
            this.ftbSuffix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ftbSuffix.FormatString = "";
            this.ftbSuffix.Location = new System.Drawing.Point(56, 32);
            this.ftbSuffix.MultiLine = false;
            this.ftbSuffix.Name = "ftbSuffix";
            this.ftbSuffix.Size = new System.Drawing.Size(440, 24);
            this.ftbSuffix.TabIndex = 3;
            this.ftbSuffix.FormatStringChanged += new System.EventHandler(this.ValueChanged);
            // 
            // ftbPrefix
            // 
            this.ftbPrefix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ftbPrefix.FormatString = "";
            this.ftbPrefix.Location = new System.Drawing.Point(56, 0);
            this.ftbPrefix.MultiLine = false;
            this.ftbPrefix.Name = "ftbPrefix";
            this.ftbPrefix.Size = new System.Drawing.Size(440, 24);
            this.ftbPrefix.TabIndex = 1;
            this.ftbPrefix.FormatStringChanged += new System.EventHandler(this.ValueChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 32);
            this.label1.Name = "label1";
            this.label1.TabIndex = 2;
            this.label1.Text = "Suffix:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.SystemColors.Window;
            this.lblTitle.Location = new System.Drawing.Point(8, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(48, 24);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Prefix:";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FPFilterEditor
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.pnlStrs);
            this.Name = "FPFilterEditor";
            this.Size = new System.Drawing.Size(504, 128);
            this.pnlStrs.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Sync the UI against the filter.
		/// </summary>
		private void SyncUI()
		{
			mBlockSyncFilter = true;
			// Any exception from SetFormatString is ignored, so the parameter editor still
			// refreshes and the prefix and suffix still load.
			try {mFormattingParameter.SetFormatString(mFilter.FPString);} catch{}

            mFormattingParameter.SyncEditorUI();			
			ftbPrefix.FormatString	= mFilter.Prefix;
			ftbSuffix.FormatString	= mFilter.Suffix;
			mBlockSyncFilter = false;
		}

		/// <summary>
		/// Sync the filter against the UI.
		/// </summary>
		private void SyncFilter()
		{
			// Skipped during SyncUI; see mBlockSyncFilter.
			if (mBlockSyncFilter)
				return;
            mFilter.FPString		= mFormattingParameter.GetFormatString();
			mFilter.Prefix		= ftbPrefix.Text;
			mFilter.Suffix		= ftbSuffix.Text;
			mFilter.OnChanged();

		}

		private void ValueChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}

		private void mFP_Changed(object sender, System.EventArgs e)
		{
			SyncFilter();
		}

	}
    
				
		[FilterAttribute("Name List", "Format", "Replace name with a line from a Name-List File, according to file's position in Rename List.", "nameListfilter.html", 12)]
		public class NameListFilter : FPFilter
		{
			public NameListFilter()
			{
				// Default parameter string for a new Name List filter.
				FPString = @"name-list-entry:name-list-file-path";
			}
			protected override System.Windows.Forms.Control CreateEditor() 
			{
				return new FPFilterEditor(this, "Name List", typeof(NameListFormattingParameter));
			}
		}

    [FilterAttribute("Token Mover", "Format", "Move a token to a different position inside string", "tokenmoverfilter.html", 16)]
    public class TokenMoverFilter : Filter
    {

        [System.Xml.Serialization.XmlAttribute]
        public string TokenSep = "-";
        /// <summary>
        /// 1-based index of the token to move; MovePlaces is a signed offset, positive moving it
        /// toward the end.
        /// </summary>
        public int TokenNum = 1;
        public int MovePlaces = 1;

        public override void Apply(ref string CurrentName)
        {
            if (MovePlaces == 0)
            {
                return; // nothing to do...
            }

            string[] cTokens = FilterUtils.Split(CurrentName, TokenSep);

            if (TokenNum > cTokens.Length)
            {
                throw new FilterException("Token Number exceeds number of tokens in string '" + CurrentName + "'");
            }

            ArrayList cList = new ArrayList(cTokens);

            string cToken = cTokens[TokenNum - 1];

            cList.RemoveAt(TokenNum - 1);

            // With "a-b-c-d", TokenNum 2 and MovePlaces 1, b is removed leaving [a,c,d], cInsertAt
            // is 2, and the result is "a-c-b-d"; offsets past either end clamp, so MovePlaces -5
            // gives "b-a-c-d".
            int cInsertAt = TokenNum + MovePlaces - 1;


            if (cInsertAt <= 0)
            {
                cInsertAt = 0;
            }

            if (cInsertAt > cList.Count)
            {
                cInsertAt = cList.Count;
            }


            cList.Insert(cInsertAt, cToken);

            cTokens = (string[])cList.ToArray(typeof(string));

            CurrentName = string.Join(TokenSep, cTokens);

        }

        protected override System.Windows.Forms.Control CreateEditor()
        {
            return new TokenMoverFilterEditor(this);
        }
        protected override System.Xml.Serialization.XmlAttributeOverrides getXmlAttributeOverrides(System.Xml.XmlNode pNode)
        {
            System.Xml.Serialization.XmlAttributeOverrides cRet = base.getXmlAttributeOverrides(pNode);

            // When the XML has no FilterVersion text, an empty override drops the XmlAttribute
            // mapping of TokenSep, so the serializer reads it as an element.
            if (pNode.InnerXml.IndexOf("FilterVersion") < 0)
            {
                cRet.Add(this.GetType(), "TokenSep", new System.Xml.Serialization.XmlAttributes());
            }
            return cRet;
        }
    }
    [FilterAttribute("Mover", "Misc", "Move files and folders to different folders.", "moverfilter.html", 10)]
    public class MoverFilter : Filter
    {
        public MoverFilter()
        {
            mApplyTarget = null;
        }
        /// <summary>
        /// RootFolder is the base path; ParentFolder is a format string evaluated per item by
        /// mFormatter.
        /// </summary>
        public string RootFolder = @"C:\";
        public string ParentFolder = "MFR";

        private SeldaVio.MFR.Format.Formatter mFormatter;
        public override void BeforeGroupApply()
        {
            base.BeforeGroupApply();
            // A new Formatter is built per group, so Apply relies on BeforeGroupApply having run
            // first.
            mFormatter = new SeldaVio.MFR.Format.Formatter(ParentFolder);
            mFormatter.BeforeGroupApply();
        }




        public override void Apply()
        {
            base.Apply();
            string cResultString;
            mFormatter.Apply(out cResultString);

            // Path.Combine inserts a separator when needed, e.g. "C:\" and "MFR" give "C:\MFR"; a
            // rooted result replaces RootFolder.
            string cFullFolder = System.IO.Path.Combine(RootFolder, cResultString);


            // The folder is stored in the apply context, not in the name; Apply(ref string) leaves
            // the name unchanged.
            this.FilterApplyContext.SetPropertyValue("Basic",
                "Folder", cFullFolder);
        }



        public override void AfterGroupApply()
        {
            base.AfterGroupApply();

            mFormatter.AfterGroupApply();

        }

        public override void Apply(ref string CurrentName)
        {
        }
        protected override System.Windows.Forms.Control CreateEditor()
        {
            return new MoverFilterEditor(this);
        }

    }
}
