using System;
using System.Windows.Forms;

using SeldaVio.MFR.Forms;

namespace SeldaVio.MFR
{
	/// <summary>
	/// The GUI program's session: its forms and start mode.
	/// </summary>
	public class WinContext
	{
		/// <summary>
		/// True while forms are built by a designer rather than by the running program.
		/// </summary>
		public static bool DesignMode = true;

		private static WinContext mCurrent = new WinContext();

		public static WinContext Current
		{
			get { return mCurrent; }
		}

		public MainForm MainForm;
		public OptionsForm OptionsForm;

		/// <summary>
		/// True when this copy was started with /ONEINST and receives the arguments of later copies.
		/// </summary>
		public bool OneInst;

		/// <summary>
		/// Ends the program.
		/// </summary>
		public void EndSession()
		{
			Application.Exit();
		}
	}
}
