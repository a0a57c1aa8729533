/*
 * Removes an inclusive range of characters from a name whose ends are TrimFrom and TrimTo.
 * GetActualPos turns each end into a zero-based index: positive values count from 1 at the left,
 * negative ones from the right, and both are clamped into the string. GetTrimPos orders the two
 * indexes into a start and a length, which Apply passes to string.Remove.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SeldaVio.MFR.Filters
{
	[FilterInfo("Trim Between", "Trimmer", "Remove a range of characters from the middle.", "trimbetweenfilter.html", 30)]
	public class TrimBetweenFilter : Filter
	{
        public int TrimFrom = 2;
        public int TrimTo = 4;

        private static int GetActualPos(int CurrentNameLen, int TrimPos)
        {
            int v;
            if (TrimPos < 0)
            {
                // Negative values count back from the end, so -1 on length 10 gives 9, the last
                // character.
                v = CurrentNameLen + TrimPos;
            }
            else
            {
                // Positions are 1-based, so 1 gives 0; a 0 gives -1, which is clamped to 0 below.
                v = System.Math.Abs(TrimPos) - 1;
            }

            // Clamping keeps any position inside the string, so 20 on length 10 gives 9.
            if (v >= CurrentNameLen)
            {
                v = CurrentNameLen - 1;
            }
            else if (v < 0)
            {
                v = 0;
            }

            return v;
        }

        public static void GetTrimPos(string Text, int TrimFrom, int TrimTo, out int Start, out int Length)
        {
            // A Start of -1 marks an empty name, which Apply treats as nothing to remove.
            Start = -1;
            Length = 0;

            int l = Text.Length;
            if (l == 0) return;

            int FromPos = GetActualPos(l, TrimFrom);
            int ToPos = GetActualPos(l, TrimTo);

            // Swapping lets the two ends be given in either order.
            if (FromPos > ToPos)
            {
                int t = ToPos;
                ToPos = FromPos;
                FromPos = t;
            }

            Start = FromPos;
            // Both ends are included: the defaults 2 and 4 on "abcdef" give Start 1 and Length 3,
            // so Apply leaves "aef".
            Length = ToPos - FromPos + 1;
        }

        public override void Apply(ref string CurrentName)
        {
            int start, len;
            GetTrimPos(CurrentName, TrimFrom, TrimTo, out start, out len);
            if (start < 0) return;
            CurrentName = CurrentName.Remove(start, len);
        }

        protected override Control CreateEditor()
        {
            return new TrimBetweenFilterEditor(this);
        }
    }
}
