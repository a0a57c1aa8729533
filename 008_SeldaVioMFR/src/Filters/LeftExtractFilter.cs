/*
 * Cuts a name down to its first TrimLen characters and supplies the editor control used to set
 * TrimLen.
 */
namespace SeldaVio.MFR.Filters {
    using System.Drawing.Design;
    using System.ComponentModel.Design;
    using System.Windows.Forms;


    [FilterInfo("Extract Left", "Trimmer", "Extract characters from the left side.", "leftextractfilter.html", 20)]
    public class LeftExtractFilter : Filter {
        public int TrimLen = 1;

        public override void Apply(ref string CurrentName) {
            // Names of TrimLen characters or fewer stay as they are; with TrimLen 3, "abcdef"
            // becomes "abc", while "ab" is left unchanged.
            if (CurrentName.Length <= TrimLen) {
                return;
            }

            CurrentName = CurrentName.Substring(0, TrimLen);
        }

        protected override System.Windows.Forms.Control CreateEditor() {
            return new LeftExtractFilterEditor(this);
        }
    }
}
