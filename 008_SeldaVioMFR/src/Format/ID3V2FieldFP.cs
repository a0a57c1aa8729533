/*
 * Format part that inserts the value of one ID3v2 frame chosen by a frame ID; the ID round-trips
 * through the format string and selects which MP3 property is read at apply time.
 */
using System.Windows.Forms;

namespace SeldaVio.MFR.Format
{
    [FpInfoAttribute("ID3v2 Custom Field", @"MP3\ID3v2", "Use a custom field info from ID3v2 tag of MP3 file", "id3v2")]
    public class ID3V2FieldFP : Fp
    {
        public string FrameID = "TIT2";

        protected override Control CreateEditor()
        {
            return new ID3V2FieldFPEditor(this);
        }

        public override string GetFormatString()
        {
            // With the default ID this yields the part's initial, a colon and "TIT2".
            return string.Format("{0}:{1}", Info.Initial, FrameID);
        }

        public override void SetFormatString(string Text)
        {
            FormatStringReader fsr = new FormatStringReader(Text);

            fsr.ReadInitial(Info.Initial);

            FrameID = fsr.ReadSimpleParam("frame-id");
        }

        public override string Apply()
        {
            // The key is "V2_FID_" plus the ID, e.g. "V2_FID_TIT2"; a missing value gives null
            // rather than an empty string.
            object objValue = FilterApplyContext.GetPropertyValue("MP3", "V2_FID_" + FrameID);
            if (objValue == null) return null;

            return objValue.ToString();            
        }
    }
}
