/*
 * Supplies the label of the volume holding the current item, asking Windows through
 * GetVolumeInformation in kernel32. Labels are cached by volume root in a table that lives for one
 * group apply: BeforeGroupApply creates it and AfterGroupApply discards it. Apply must therefore
 * run between those two calls, and many items on one volume need only one system call.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

using System.Windows.Forms;
using System.Collections;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	[FormattingParameterInfoAttribute("Disk Label", "File Properties", "Use the label of the disk on which the file is located", "label")]
	public class VolumeLabelFormattingParameter : SimpleFormattingParameter
	{
		private Hashtable Labels;

		[DllImport("kernel32.dll")]
		public static extern int GetVolumeInformation(
			string drivePath,
			System.Text.StringBuilder volumeNameBuffer,
			uint volumeNameBufferSize,
			out uint serialNumber,
			out uint maxFileNameLength,
			out uint fileSystemFlags,
			System.Text.StringBuilder systemNameBuffer,
			uint systemNameBufferSize);

        public override void BeforeGroupApply()
        {
            base.BeforeGroupApply();
            this.Labels = new Hashtable(5);
        }

        public override string Apply()
        {
            string FullPath = (string)this.FilterApplyContext.GetPropertyValue("Basic", "FullPath");
            if (FullPath == null) return null;
            string Root = Path.GetPathRoot(FullPath);

            if (Root == null) return null;
            // The root is given a trailing backslash, the form GetVolumeInformation takes, so a
            // UNC root such as \\server\share becomes \\server\share\. The same text is then used
            // as the cache key.
            if (Root[Root.Length - 1] != '\\') Root += "\\";
            if (Labels.Contains(Root)) return (string)Labels[Root];

            System.Text.StringBuilder volumeLabel = new System.Text.StringBuilder(200);
            uint serialNumber;
            uint fileSystemFlags;
            uint maxFileNameLength;
            // The label buffer holds up to 200 characters. The file system name is not requested,
            // so its buffer is null with size 0.
            GetVolumeInformation(Root, volumeLabel, 200, out serialNumber, out maxFileNameLength, out fileSystemFlags, null, 0);

            string DiskLabel = volumeLabel.ToString();
            Labels[Root] = DiskLabel;
            return DiskLabel;
        }

        public override void AfterGroupApply()
        {
            base.AfterGroupApply();
            this.Labels.Clear();
            this.Labels = null;
        }
    }
}
