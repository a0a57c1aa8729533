using System;
using SeldaVio.MFR.Items;
using Msec = System.Int64;

namespace SeldaVio.MFR.Apply
{
	/// <summary>
	/// A null Message means "no error".
	/// </summary>
	public class FilterError
	{
		private string mMessage = null;
		public string Message
		{
			get { return mMessage; }
			set	{ mMessage = value; }
		}

		/// <summary>
		/// The message, as the rename list and the console show it.
		/// </summary>
		public string Desc { get { return mMessage; } }

		private Exception mException = null;
		public Exception Exception { get { return mException; } }

		public FilterError() { }

		// Setup a FilterError with a mandatory message (not null)
		public FilterError(string Msg)
		{
			if (Msg == null)
				throw new ArgumentNullException("Msg");

			mMessage = Msg;
			mException = null;
		}

		// Setup a FilterError with Message and Exception (not null)
		public FilterError(string Msg, Exception ex)
		{
			if (Msg == null)
				throw new ArgumentNullException("Msg");

			mMessage = Msg;
			mException = ex;
		}

		// SpecialCase: No error
		public static FilterError None = new FilterError();
		public bool IsNone { get { return mMessage == null; } }
		public bool IsError { get { return !IsNone; } }
	}
}
