using System;

namespace SeldaVio.MFR
{
	/// <summary>
	/// The program's session: shared by the GUI and the console program.
	/// </summary>
	public class Context
	{
		private static Context mCurrent = null;

		public static Context Current
		{
			get { return mCurrent; }
		}

		/// <summary>
		/// Creates the session. Called once at start, before any other member is used.
		/// </summary>
		public static void Init()
		{
			mCurrent = new Context();
		}
	}
}
