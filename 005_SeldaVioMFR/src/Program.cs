/*
 * Starts the WinForms application, first handing off to an already running copy when asked to.
 * With /ONEINST, a named mutex decides whether this process is the first copy; if it is not, its
 * arguments are broadcast as window messages and it exits. Otherwise Main handles switches,
 * initializes the context and storage directory, creates the forms and runs the main form, with an
 * unhandled-exception dialog installed.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using SeldaVio.MFR.WinApi;
using SeldaVio.MFR.Forms;

namespace SeldaVio.MFR
{
	using KFile = KFile.KFile;

	public class Program
	{
		//code to start single instance of application
		private static IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);
		/// <summary>
		/// Held in a static field so the mutex stays reachable while the process runs.
		/// </summary>
		private static Mutex appMutex = null;

		/// <summary>
		/// Returns true only when another copy already holds the mutex and the arguments were
		/// forwarded; OneInst is set only for the first /ONEINST copy.
		/// </summary>
		private static bool SecondInst(string [] args, out bool OneInst)
		{
			bool createdNew;
			OneInst = false;
			foreach (string arg in args)
			{
				if (arg.ToUpper() == "/ONEINST")
				{
					// The named mutex exists only while the first /ONEINST copy runs; createdNew is
					// false when another copy already holds the name.
					appMutex = new Mutex(false, "MFR6", out createdNew);
					if (!createdNew)
					{
						SendParams(args);
						return true;
					}

					OneInst = true;
					break;
				}
			}
			return false;
		}

		private static void SendInstanceMessage(int handle, int data)
		{
			Functions.PostMessage(HWND_BROADCAST, (uint)MainForm.WM_MFRPARAMS, (uint)handle, (uint)data);
		}

		private static void SendParams(string[] args)
		{
			// The marker is drawn from 20000 to 20999 until it appears as no character in any
			// argument, so it cannot be mistaken for text.
			Random rnd = new Random();
			string all = string.Concat(args);
			int handle;
			do
				handle = rnd.Next(20000, 21000);
			while (all.IndexOf((char)handle) >= 0);

			foreach (string s in args)
			{
				for (int i = 0; i < s.Length; i++)
				{
					char ch = s[i];
					SendInstanceMessage(handle, ch);
				}
				// A zero ends each argument; for arguments "/ONEINST" and "a" the data sent is the
				// eight characters, 0, 'a', 0, then the marker.
				SendInstanceMessage(handle, 0);
			}
			SendInstanceMessage(handle, handle);
		}


		[STAThread]
		static void Main(string[] args)
		{
			bool OneInst;
			if (SecondInst(args, out OneInst))
				return;

			foreach (string arg in args)
			{
				if (arg.ToUpper().StartsWith("/A:"))
				{
					MessageBox.Show("Use MFRC.exe to launch MFR in console mode", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				else if (arg.ToUpper() == "/DKF")
					KFile.Delete();
			}

			WinContext.DesignMode = false;
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(TopLevelErrorHandler);

			try
			{
				Context.Init();
				KFile.InitStorageDir();
			}
			catch (Exception ex)
			{
				// Setup failure stops before any form is created.
				MessageBox.Show("You must run the program for the first time with administrator privileges: " + ex.ToString(), "Magic File Renamer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			WinContext.Current.MainForm = new MainForm();
			WinContext.Current.OptionsForm = new OptionsForm();
			WinContext.Current.OneInst = OneInst;

			Shld.Init();
			Application.Run(WinContext.Current.MainForm);
		}
		private static void TopLevelErrorHandler(object sender, UnhandledExceptionEventArgs args)
		{
			try
			{
				string s = "Unpredicted error occurred.";
				if (args.IsTerminating)
					s += "\nApplication will be terminated.";

				ErrorMessageDlg.Show(WinContext.Current.MainForm, s, (Exception)args.ExceptionObject);
				// The session is ended only when the runtime reports that it is terminating.
				if (args.IsTerminating)
					WinContext.Current.EndSession();
			}
			catch
			{
			}
		}
	}
}
