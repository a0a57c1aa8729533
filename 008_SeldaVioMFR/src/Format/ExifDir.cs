/*
 * Wraps a metadata directory for listing: its display text is the directory's name, its ID is the
 * runtime type name, and sorting compares display text.
 */
using System;
using com.drew.metadata;

namespace SeldaVio.MFR.Format
{
	public class ExifDir : IComparable
	{
		protected AbstractDirectory mDir;
		public override string ToString()
		{
			return this.Name;
		}
		public ExifDir(AbstractDirectory Dir)
		{
			mDir = Dir;
		}

		public String ID {
			get {return mDir.GetType().Name;}
		}

		public String Name {
			get {return mDir.GetName();}
		}

		public AbstractDirectory Directory {
			get {return mDir;}
		}
	    #region IComparable Members

	    /// <summary>
	    /// obj must be non-null, since its ToString is compared.
	    /// </summary>
	    public int CompareTo(object obj) {
		return string.Compare(ToString(), obj.ToString());
		}

	    #endregion
	}
}
