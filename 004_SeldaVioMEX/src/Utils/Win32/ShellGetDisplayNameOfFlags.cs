using System;
using System.Linq;

namespace SeldaVio.MEX.Utils.Win32
{
    /// <summary>
    /// <see cref="http://msdn.microsoft.com/en-us/library/windows/desktop/bb759947(v=vs.85).aspx"/>
    /// </summary>
    [Flags]
    enum ShellGetDisplayNameOfFlags : int
    {
        /// <summary>
        /// Include the item identifier list of the parent folder when T: translate. By default, the parent is the desktop folder, and the retrieved name is relative to the desktop; 
        ///  in this case, neither an item identifier list nor an empty string should be returned from IShellFolder::GetDisplayNameOf. If SHGDN_INFOLDER is not used, the return value will be a 
        /// fully qualified path for any item directly beneath the desktop, such as "C:\windows" or "\\?\C:\Program Files", and a non-localized parsing name for such item, such as 
        ///  "::{59031a47-3f72-44a7-89c5-5595fe6b30ee}\shared documents", will be returned.
        /// </summary>
        SHGDN_NORMAL = 0x0000,
        /// <summary>
        /// Include only the display name relative to its parent folder when T: translate
        /// </summary>
        SHGDN_INFOLDER = 0x0001,
        /// <summary>
        /// Version 4.71. For easier editing, include the display name relative to a parent folder. If SHGDN_FORADDRESSBAR is set, this flag is ignored. 
        /// Otherwise, this flag should be combined with either SHGDN_INFOLDER or SHGDN_FORPARSING.
        /// </summary>
        SHGDN_FOREDITING = 0x1000,
        /// <summary>
        /// Version 4.71. Include the display name for items that are not part of the file system name space when T: translate
        /// </summary>
        SHGDN_INCLUDE_NONFILESYS = 0x2000,
        /// <summary>
        /// Version 4.71. For displaying an item in the address bar drop-down list. If SHGDN_INFOLDER is also set, any path that includes a sensitive URL is converted to a friendly path.
        /// </summary>
        SHGDN_FORADDRESSBAR = 0x4000,
        /// <summary>
        /// For use in a command line interface (CLI). Unless SHGDN_INFOLDER is also specified, the return value will always be a fully qualified path for any item directly 
        /// beneath the desktop, Obtain the display name for the item relative to the root of the file system or the root of the namespace, depending upon whether the SHGDN_INFOLDER flag 
        /// was specified
        /// </summary>
        SHGDN_FORPARSING = 0x8000
    }
}
