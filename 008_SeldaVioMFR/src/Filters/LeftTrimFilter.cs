/*
 * Removes the first TrimLen characters from a name and supplies the editor control used to set
 * TrimLen.
 */
namespace SeldaVio.MFR.Filters {
    using System.Drawing.Design;
    using System.ComponentModel.Design;
    using System.Windows.Forms;


    [FilterInfo("Trim Left", "Trimmer", "Remove characters from the left side.", "lefttrimfilter.html", 10)]
    public class LeftTrimFilter : Filter {
        public int TrimLen = 1;

        public override void Apply(ref string CurrentName) {
            // A name of TrimLen characters or fewer becomes empty; with TrimLen 2, "abc" gives "c"
            // and "ab" gives "".
            if (CurrentName.Length <= TrimLen) {
                CurrentName = string.Empty;
                return;
            }

            CurrentName = CurrentName.Substring(TrimLen);
        }

        protected override System.Windows.Forms.Control CreateEditor() {
            return new LeftTrimFilterEditor(this);
        }
    }
}
