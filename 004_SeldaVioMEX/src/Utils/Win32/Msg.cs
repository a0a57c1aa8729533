using System.Linq;

namespace SeldaVio.MEX.Utils.Win32
{
    /// <summary>
    /// Windows message
    /// </summary>
    enum Msg : int
    {
        /// <summary>
        /// Owner-drawn button, combo box, edit control, or menu item is to be painted. Arg 1: 1, Arg 2: LPDRAWITEMSTRUCT
        /// </summary>
        WM_DRAWITEM = 0x2B,

        /// <summary>
        /// Owner-drawn button, combo box, edit control, or menu item is created. Arg 1: 0, Arg 2 LPMEASUREITEMSTRUCT
        /// </summary>
        WM_MEASUREITEM = 0x002C,

        /// <summary>
        /// The WM_COMMAND message is sent when the user selects a command item from a menu, when a control sends a notification 
        /// message to its parent window, or when an accelerator keystroke is translated. Arg 1: LOWORD(wParam) = Identifier, HIWORD(wParam) = notification code, Arg 2: control handle
        /// </summary>
        WM_COMMAND = 0x0111,

        /// <summary>
        /// Arg 1: HMenu, Arg 2: itemindex, LOWORD(lParam)=0, HIWORD(lParam)=IsWindowMenu);
        /// </summary>
        WM_INITMENUPOPUP = 279,

        /// <summary>
        /// Arg 1: LOWORD(wParam) = character value, HIWORD(wParam) = menu flags. Arg 2: handle of menu.
        /// </summary>
        WM_MENUCHAR= 288
    }
}
