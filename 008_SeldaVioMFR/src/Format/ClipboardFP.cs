/*
 * Supplies the clipboard contents as one line of text for a name. Plain text comes first;
 * otherwise the first path of a dropped-file list is used, and null is returned when neither is
 * present.
 */
using System;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
    [FormattingParameterInfoAttribute("Clipboard Text", "General", "Use the current text in the clipboard", "clipboard")]
    public class ClipboardFP : SimpleFormattingParameter
    {
        private static string GetClipboardText()
        {
            System.Windows.Forms.IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
            // When the clipboard offers both text and a file list, the text is used.
            if (data.GetDataPresent(System.Windows.Forms.DataFormats.StringFormat))
            {
                return (string)data.GetData(System.Windows.Forms.DataFormats.StringFormat);
            }

            if (data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                string[] fileNames = (string[])data.GetData(System.Windows.Forms.DataFormats.FileDrop);
                return fileNames[0];
            }

            return null;
        }

        public override string Apply()
        {
            string s = GetClipboardText();
            if (s == null) return null;
            // Every form of line break becomes one space. CRLF is replaced first, so a Windows
            // line ending gives one space rather than two.
            return s.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
        }
    }
}
