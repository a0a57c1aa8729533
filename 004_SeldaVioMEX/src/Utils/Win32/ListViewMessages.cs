namespace SeldaVio.MEX.Utils.Win32
{
    enum ListViewMessages : int
    {
        LVM_FIRST = 0x1000,      // ListView messages
        /// <summary>
        /// Arg 1: 0 
        /// Arg 2: 0
        /// </summary>
        LVM_GETHEADER = LVM_FIRST + 31,

        /// <summary>
        /// Header-control message (0x1208) kept here with the list view messages. It is sent to the
        /// handle returned by LVM_GETHEADER, not to the list view.
        /// </summary>
        HDM_SETIMAGELIST = 4616,
        /// <summary>
        /// Arg 1: iCol
        /// Arg 2: pcol
        /// </summary>
        LVM_SETCOLUMN = LVM_FIRST + 26,

        /// <summary>
        /// Column mask and format bits, not messages. LVCFMT_BITMAP_ON_RIGHT equals LVM_FIRST
        /// (0x1000), so ToString and parsing cannot tell them apart.
        /// </summary>
        LVCF_FMT = 0x0001,
        LVCF_IMAGE = 0x0010,
        LVCFMT_IMAGE = 0x0800,
        LVCFMT_BITMAP_ON_RIGHT = 0x1000,
        LVCFMT_RIGHT = 1,

        LVM_SETSELECTEDCOLUMN = LVM_FIRST + 140,
    }
}
