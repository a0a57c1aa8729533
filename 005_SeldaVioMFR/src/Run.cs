using System;
using System.Windows.Forms;
using System.Threading;

using SeldaVio.MFR.WinApi;
using SeldaVio.MFR.Forms;
using SeldaVio.MFR.Base;

namespace SeldaVio.MFR
{
	/// <summary>
	/// Contains main method for MFR.
	/// </summary>
	public class Run
	{
		static Mutex appMutex = null;
		static IntPtr HWND_BROADCAST = new IntPtr(0xffff);

		/// <summary>
		/// Start point of app.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			bool OneInst;

			// Send command line parameters to first instance and exit.
			if (SecondInst(args, out OneInst))
				return;

			// Check command line parameters.
			foreach (string param in args)
			{
				// Console-mode switches end startup before any form is created.
				if (param.ToUpper().StartsWith("/A:"))
				{
					MessageBox.Show("Use MFRC.exe to launch MFR in console mode", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				else if (param.ToUpper() == "/DKF")
				{
					KFile.Delete();
				}

			}


			WinContext.DesignMode = false;

			// Unhandled errors handler.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(TopLevelErrorHandler);

			WinContext.Current.MainForm = new MainForm();
			WinContext.Current.OptionsForm = new OptionsForm();
			WinContext.Current.OneInst = OneInst;


			Shld.Init();

			// Run appliction.
			Application.Run(WinContext.Current.MainForm);
		}

		/// <summary>
		/// Top level unhandled error handler.
		/// </summary>
		static private void TopLevelErrorHandler(object sender ,UnhandledExceptionEventArgs args)
		{
			try
			{
				string error = "Unpredicted error occurred.";
				if (args.IsTerminating)
					error += "\nApplication will be terminated.";
				// Any failure while reporting is swallowed so the handler itself never throws.
				ErrorMessageDlg.Show(WinContext.Current.MainForm,error,(Exception)args.ExceptionObject);
				if (args.IsTerminating)
					WinContext.Current.EndSession();
			}
			catch 
			{
			}
		}

		/// <summary>
		/// Checks if there is second instance of app. If second instance exists then send command line
		/// parameters to first instance.
		/// </summary>
		/// <param name="args">Command line parameters.</param>
		/// <param name="OneInst">If true then app should be done in OneInst model.</param>
		/// <returns>Returns true if app is second instance.</returns>
		static private bool SecondInst(string[] args,out bool OneInst)
		{
			OneInst = false;

			// Check if OneInst model.
			foreach (string param in args)
			{
				if (param.ToUpper() == "/ONEINST")
				{
					bool createdNew;
					// The mutex is kept in a static field so it stays alive for the whole process;
					// only the first process with /ONEINST creates it.
					appMutex = new Mutex(false,"MFR6",out createdNew);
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

		/// <summary>
		/// Helper method to send INT message to first instance.
		/// </summary>
		static private void SendInstanceMessage(int handle,int data)
		{
			// Broadcast goes to every top-level window; the first instance must recognise message
			// 51571 to pick the values up.
			Functions.PostMessage(HWND_BROADCAST,(uint)MainForm.WM_MFRPARAMS,(uint)handle,(uint)data);
		}

		/// <summary>
		/// Sends command line params to first instance.
		/// </summary>
		static private void SendParams(string[] args)
		{
			// The random handle tags every message from this sender, so the receiver can tell
			// concurrent senders' character streams apart.
			Random gen = new Random();
			int handle = gen.Next(20000,21000);
			// Step to a handle that matches no character of the arguments.
			string allArgs = string.Join("",args);
			for (int i = 0; i < 1000 && allArgs.IndexOf((char)handle) >= 0; i++)
				handle = 20000 + (handle - 20000 + 1) % 1000;
			foreach (string arg in args)
			{
				foreach (char c in arg)
				{
					SendInstanceMessage(handle,(int)c);
				}
				// A zero value separates one argument from the next.
				SendInstanceMessage(handle,0);
			}
			// The handle itself is sent last as the end-of-stream marker, since values 20000 to
			// 20999 lie outside what separates arguments (0).
			SendInstanceMessage(handle,handle);
		}
	}
}
