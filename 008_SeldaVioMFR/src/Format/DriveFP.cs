/*
 * Format part returning the upper-cased first character of the item's path root, e.g.
 * "c:\music\a.mp3" gives "C"; a root starting with a backslash gives "$", and a missing full path
 * gives null.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace SeldaVio.MFR.Format
{
    [FpInfoAttribute("Drive Letter", "File Properties", "Use the drive letter on which the file is located", "drive-letter")]
    public class DriveFP : SimpleFP
    {
        public override string Apply()
        {
            string strFullPath = (string)FilterApplyContext.GetPropertyValue("Basic", "FullPath");
            if (strFullPath == null) return null;

            string root = System.IO.Path.GetPathRoot(strFullPath);
            if (root.StartsWith(@"\")) return "$";
            else return root[0].ToString().ToUpper();
        }
    }
}
