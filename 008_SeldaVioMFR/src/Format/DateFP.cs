/*
 * Turns one of a file's dates into text with a .NET custom date format string. The date is one of
 * three file-system dates from the "Extended" property group, or a picture date read as text from
 * the "Jpeg" group. GetFormatString and SetFormatString save and load the two settings as the
 * initial, the escaped format and the numeric date type. Apply reads the chosen date and formats
 * it, returning null when there is no date.
 */
using System;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format {
    public enum DateType {
        Creation, LastAccess, LastWrite, PictureTaken
    };

    [FpInfo("Date/Time", "File Properties",
            "Use the file's creation date and/or time",
            "file-date")]
    public class DateFP : Fp {
        public string DateFormatString = "dd-MM-yyyy";
        public DateType DateType;

        protected override Control CreateEditor() {
            return new DateFPEditor(this);
        }

        public override string GetFormatString() {
            // For format "dd-MM-yyyy" and LastWrite this gives the initial, ":", the escaped
            // format, "," and 2.
            return string.Format("{0}:{1},{2}",
                Info.Initial, Filters.FilterUtils.EscapeFormattingParameterLiteral(DateFormatString), (int) DateType);
        }

        public override void SetFormatString(string Text) {
            FormatStringReader sr = new FormatStringReader(Text);
            // A bare initial with no parameters restores the same defaults as the field
            // declarations.
            if (sr.IsInitialOnly(Info.Initial)) // default
            {
                DateFormatString = "dd-MM-yyyy";
                DateType = DateType.Creation;
                return;
            }
            sr.ReadInitial(Info.Initial);
            DateFormatString = sr.ReadString("date-format-string");
            // The range 0 to 3 matches the four DateType members in declaration order, so
            // reordering the enum changes what saved strings mean.
            int val = sr.ReadNumericParam("date-type", 0, 3);
            DateType = (DateType) val;
        }

        public override string Apply() {
            DateTime dt = DateTime.MinValue;
            if (DateType == DateType.PictureTaken) {
                object val = FilterApplyContext.GetPropertyValue("Jpeg", "ExifDirectory*306");
                // A missing picture date yields no text rather than an error.
                if (val == null) return null;
                string s = (string) val;
                // Expects the 19-character layout "yyyy:MM:dd HH:mm:ss", because the parts below
                // are cut by fixed position: year 0-3, month 5-6, day 8-9, hour 11-12, minute
                // 14-15, second 17-18.
                if (s.Length != 19)
                    ThrowFormattingException("Invalid Picure Date: " + s);
                // An all-zero stamp is read as "no date"; DateTime cannot hold year 0.
                if (s == "0000:00:00 00:00:00") return null;
                string year = s.Substring(0, 4);
                string month = s.Substring(5, 2);
                string day = s.Substring(8, 2);
                string hour = s.Substring(11, 2);
                string min = s.Substring(14, 2);
                string sec = s.Substring(17, 2);
                // Non-numeric parts and out-of-range values such as month 13 both end in the
                // catch.
                try {
                    dt = new DateTime(int.Parse(year), int.Parse(month), int.Parse(day), int.Parse(hour),
                        int.Parse(min), int.Parse(sec));
                } catch (Exception ex) {
                    ThrowFormattingException("Failed to Parse Picture Date: " + s, ex);
                }
            } else {
                string field = null;
                switch (DateType) {
                    case DateType.Creation:
                        field = "CreationDate";
                        break;
                    case DateType.LastAccess:
                        field = "LastAccessDate";
                        break;
                    case DateType.LastWrite:
                        field = "LastWriteDate";
                        break;
                    default:
                        break;
                }
                if (field == null)
                    return null;
                object val2 = FilterApplyContext.GetPropertyValue("Extended", field);
                // The cast needs the Extended group to hold a DateTime for these fields.
                dt = (DateTime) val2;
            }
            return dt.ToString(DateFormatString);
        }
    }
}
