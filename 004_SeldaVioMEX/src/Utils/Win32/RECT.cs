/*
 * Holds a rectangle as four int edges: left, top, right, bottom.
 */
namespace SeldaVio.MEX.Utils.Win32
{
    /// <summary>
    /// Rect structure
    /// </summary>
    struct RECT
    {
        internal int left;
        internal int top;
        internal int right;
        internal int bottom;
    }
}
