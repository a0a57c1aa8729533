/*
 * A rich text box for editing a format string, in which each formatting parameter found by its
 * FormatStringParser is coloured, alternating red and blue. Every text change reparses and
 * recolours through RefreshHighLight, and mRefreshing keeps that method's own edits from
 * recursing. The parser's position list drives selection: a double click selects the parameter or
 * plain-text span under the caret. A right click opens FpEditor for the parameter there and writes
 * its new text back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using SeldaVio.MFR.Format;

namespace SeldaVio.MFR.Format
{
    public class FormatTextBox : RichTextBox
    {
        private FormatStringParser mFormatStringParser;
        public FormatStringParser FormatStringParser
        {
            get { return this.mFormatStringParser; }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int LockWindowUpdate(IntPtr hWnd);

        internal FormatTextBox()
		{
			this.InitializeComponent();
			this.mFormatStringParser = new FormatStringParser();
            // The parser is run once on empty text, so its position list matches the initially
            // empty box.
            this.mFormatStringParser.ParseFormatString(String.Empty);
		}

		/// <summary>
		/// Selects the parameter under the caret and returns its Index, or selects the surrounding
		/// plain-text span and returns -1. Empty text also returns -1. Parameter ranges are
		/// inclusive, FromChar through ToChar.
		/// </summary>
		private int SelectFormattingParam()
		{

			String s = this.Text;

			if(s.Length == 0)
				return -1;

			if(this.FormatStringParser.FPPosList.Count == 0)
			{
				this.SelectAll();
				return -1;
			}


			int idx = this.SelectionStart;


			foreach(FPPos p in this.FormatStringParser.FPPosList)
			{
				if(idx >= p.FromChar && idx <= p.ToChar)
				{
					this.SelectionStart = p.FromChar;
					this.SelectionLength = p.Length;

					return p.Index;
				}

			}

            // Example with parameters at 3..7 and 12..15: caret 1 selects 0..2 (length 3). Caret 9
            // selects 8..11 (start 7+1, length 12-7-1 = 4). Caret 20 falls through to select from
            // 16 to the end.
            FPPos lastEntry = null;
            foreach (FPPos p in this.FormatStringParser.FPPosList)
            {
                if (lastEntry == null)
                {
                    if (p.FromChar > idx)
                    {
                        //"One of the very first elements";
                        this.SelectionStart = 0;
                        this.SelectionLength = p.FromChar;
                        return -1;
                    }
                }
                else
                {
                    if (lastEntry.ToChar < idx && p.FromChar > idx)
                    {
                        //We are somewhere between two elements
                        this.SelectionStart = lastEntry.ToChar + 1;
                        this.SelectionLength = p.FromChar - lastEntry.ToChar - 1;
                        return -1;
                    }
                }

                lastEntry = p;
            }

            //Selected 'regular' text till' the end of the string
            this.SelectionStart = lastEntry.ToChar + 1;
            this.SelectionLength = s.Length - this.SelectionStart;
            return -1;

		}

		/// <summary>
		/// Returns false only when the caret is not on a parameter; a non-editable parameter or a
		/// cancelled dialog still returns true.
		/// </summary>
		public bool EditFormattingParameter()
		{
			int idx = SelectFormattingParam();

			if(idx < 0)
				return false;

			FormattingParameter fp = this.FormatStringParser.GetFPByIndex(idx);

			if(!fp.Editable)
				return true;

			FpEditor fpe = new FpEditor(fp);
            // FormStartPosition.Manual makes the dialog keep this location, 20 pixels below the
            // converted control position.
            fpe.Location = this.PointToScreen(this.Location);
			fpe.Top += 20;
			fpe.StartPosition = FormStartPosition.Manual;

			if (fpe.ShowDialog(this) == DialogResult.Cancel)
				return true;

			// Replaces the selected parameter text with its new angle-bracketed form; the
			// resulting TextChanged reparses and recolours the box.
			this.SelectedText = fp.ToString();


			return true;
		}

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            if (drgevent.Data.GetDataPresent(typeof(String)))
                drgevent.Effect = DragDropEffects.Copy;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            String dropped_text;
            if (!Filters.FilterUtils.SearchString(e.Data.GetFormats(true), "RenameItem[]")
                && e.Data.GetDataPresent("FileDrop"))
                dropped_text = ((String[])e.Data.GetData("FileDrop"))[0];
            else
                dropped_text = (String)e.Data.GetData(typeof(String));
            this.SelectedText = dropped_text;
        }

        private void InitializeComponent()
        {

            this.AllowDrop = true;
        }

        private static Control FindParentForm(Control c)
        {
            if(c.Parent == null)
            {
                return c;
            }
            return FindParentForm(c.Parent);
        }

        // Set while RefreshHighLight rebuilds the text, whose own changes raise TextChanged again.
        private bool mRefreshing;

        public void RefreshHighLight()
        {
            // Repainting of the whole top-level window is locked while the text is rebuilt and
            // recoloured, and unlocked at the end.
            LockWindowUpdate(FindParentForm(this).Handle);
            mRefreshing = true;

            // Newlines are dropped, so after a refresh the parser positions refer to single-line
            // text.
            string orgText = this.Text.Replace("\n", "");
            int cursorPos = this.SelectionStart;
            this.Clear();
            this.Text = orgText;

            bool colorToggle = false;

            this.FormatStringParser.ParseFormatString(this.Text);

            // Colours alternate per parameter so neighbouring parameters stay distinguishable.
            foreach(FPPos p in this.FormatStringParser.FPPosList)
            {
                this.SelectionStart = p.FromChar;
                this.SelectionLength = p.Length;
                this.SelectionColor = colorToggle ? Color.Blue : Color.Red;
                colorToggle = !colorToggle;
            }

            if(cursorPos == -1)
            {
                cursorPos = 0;
            }

            // The caret returns to its old index with nothing selected.
            this.SelectionStart = cursorPos;
            this.SelectionLength = 0;

            mRefreshing = false;
            LockWindowUpdate(IntPtr.Zero);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // TextChanged raised during a refresh is swallowed, so subscribers see only the outer
            // change, after recolouring.
            if (mRefreshing)
                return;
            RefreshHighLight();
            base.OnTextChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Right)
            {
                // The caret moves to the clicked character first, so SelectFormattingParam works
                // on the clicked spot.
                int idx = this.GetCharIndexFromPosition(new System.Drawing.Point(e.X, e.Y));
                this.SelectionStart = idx;
                this.SelectionLength = 0;
                this.EditFormattingParameter();
                return;
            }

			if(e.Button == MouseButtons.Left && e.Clicks == 2)
			{
				SelectFormattingParam();
			}
		}
	}
}
