/*
 * Orders two objects as strings, ignoring case, for non-generic IComparer-based sorting.
 */
using System;
using DestSort=System.Windows.Forms.SortOrder;

namespace SeldaVio.MFR.Filters {

    class IgnoreCaseStringComparer : System.Collections.IComparer
    {
        public int Compare(Object x, Object y)
        {
            return(String.Compare((String)x,(String)y,true));
        }
    }
}
