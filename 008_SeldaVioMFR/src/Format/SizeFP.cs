/*
 * Format part that renders the item's size as a number, either scaled to a fixed unit or, in Auto
 * mode, divided by 1024 until it is below 1024 with the unit's enum name appended. Unit and
 * decimal count round-trip through the format string and default to Auto with zero digits.
 */
using System;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
    [FpInfoAttribute("Size", "File Properties", "Use the file's size", "file-size")]
    public class SizeFP : Fp
    {
        private void InitializeValues()
        {
            Digits = 0;
            SizeMeasuringUnit = SizeMeasuringUnit.Auto;
        }

        public SizeMeasuringUnit SizeMeasuringUnit;
        public int Digits; // Digits After Point

        public SizeFP()
        {
            InitializeValues();
        }

        protected override Control CreateEditor()
        {
            return new SizeFPEditor(this);
        }

        public override string GetFormatString()
        {
            // E.g. unit value 3 with 2 digits yields the initial followed by ":3,2";
            // SetFormatString reads the same two numbers back.
            return string.Format("{0}:{1},{2}", Info.Initial, (int)SizeMeasuringUnit, Digits);
        }

        public override void SetFormatString(string Text)
        {
            FormatStringReader fsr = new FormatStringReader(Text);

            // A bare initial with no parameters restores the defaults instead of parsing.
            if (fsr.IsInitialOnly(Info.Initial))
            {
                InitializeValues();
                return;
            }

            fsr.ReadInitial(Info.Initial);

            int Unit = fsr.ReadNumericParam("size-measuring-unit", 0, 4);
            SizeMeasuringUnit = (SizeMeasuringUnit)Unit;

            Digits = fsr.ReadPositiveNumber("digits-after-point");
        }

        public override string Apply()
        {
            object objSize = FilterApplyContext.GetPropertyValue("Extended", "Size");
            if (objSize == null) return null;

            long lSize = (long)objSize;
            string strSizeFormat = "0";
            int x;

            // The digits are optional: Digits 2 gives "0.##", so 3.5 prints "3.5" and 3.0 prints
            // "3".
            if (Digits > 0)
            {
                strSizeFormat = "0.";
                for (x = 0; x < Digits; x++) strSizeFormat += "#";
            }

            double dbl;
            if (SizeMeasuringUnit == SeldaVio.MFR.Format.SizeMeasuringUnit.Auto)
            {
                dbl = (double)lSize;
                int i = 1; // KByte, MByte, GByte ...

                // E.g. 3,500,000 becomes 3417.97 and then 3.34, ending with i = 3.
                while (dbl >= 1024.0)
                {
                    dbl /= 1024.0;
                    i++;
                }

                // Past the fifth unit value no suffix is appended, so only the scaled number is
                // shown.
                if (i <= 5) strSizeFormat = strSizeFormat + ((SizeMeasuringUnit)i).ToString();
            }
            else
            {
                // Fixed unit n divides by 1024 to the power n-1, e.g. unit 3 divides by 1,048,576,
                // so 3,500,000 prints as 3.34 with two digits.
                long lDivider = (long)Math.Pow(1024.0,
                    (int)SizeMeasuringUnit - 1);

                dbl = (double)lSize / lDivider;
            }

            return dbl.ToString(strSizeFormat);
        }
    }
}
