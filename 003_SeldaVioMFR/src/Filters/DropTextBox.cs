/*
 * A single-line TextBox that accepts dropped text and inserts it at the current selection. While
 * string data is dragged over it, HideSelection is turned off so the insertion point stays
 * visible. It is turned back on when the drag drops or leaves.
 */
using System;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
    public class DropTextBox : TextBox
    {
        public DropTextBox()
        {
            this.InitializeComponent();
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            if (drgevent.Data.GetDataPresent(typeof(String)))
                drgevent.Effect = DragDropEffects.Copy;

        }

        /// <summary>
        /// AllowDrop must be set, or none of the drag overrides below are raised.
        /// </summary>
        private void InitializeComponent()
        {
            this.AllowDrop = true;
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            if (drgevent.Data.GetDataPresent(typeof(String)))
                this.HideSelection = false;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            String dropped_text;
            // A file drop inserts only the first path, unless FilterUtils.SearchString finds a
            // "RenameItem[]" format among the offered formats; in that case the string form is
            // used.
            if (!FilterUtils.SearchString(e.Data.GetFormats(true), "RenameItem[]")
                && e.Data.GetDataPresent("FileDrop"))
                dropped_text = ((String[])e.Data.GetData("FileDrop"))[0];
            else
                dropped_text = (String)e.Data.GetData(typeof(String));
            this.SelectedText = dropped_text;
            this.HideSelection = true;

        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            this.HideSelection = true;
        }
    }
}
