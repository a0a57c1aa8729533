namespace SeldaVio.MEX.Utils.Win32
{
    /// <summary>
    /// The value for the uFlags parameter can include the following flags.
    /// </summary>
    enum QueryContextMenuFlags : uint
    {
        // use default flags
        CMF_NORMAL = 0x00000000,

        /// <summary>
        /// These bits are combined with OR. The upper 16 bits are kept apart for view-specific use,
        /// as CMF_RESERVED marks.
        /// </summary>
        CMF_DEFAULTONLY = 0x00000001,
        CMF_VERBSONLY = 0x00000002,
        CMF_EXPLORE = 0x00000004,
        CMF_NOVERBS = 0x00000008,
        CMF_CANRENAME = 0x00000010,
        CMF_NODEFAULT = 0x00000020,
        CMF_INCLUDESTATIC = 0x00000040,
        CMF_RESERVED = 0xffff0000        // View specific
    }
}
