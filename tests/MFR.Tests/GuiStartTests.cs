/*
 * Starts the program's entry point on its own STA thread and drives its windows from the test
 * thread. Each step is sent to the UI thread with Invoke or BeginInvoke, and WaitFor then polls
 * until the expected form shows or hides. A second test feeds the main form's receiver character
 * codes from two interleaved senders and checks that each sender's paths reach the rename list.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SeldaVio.MFR;
using Xunit;

namespace MFR.Tests
{
	[Collection("Engine")]
	public class GuiStartTests
	{
		/// <summary>
		/// Polls every 100 ms and fails with the given label once 30 seconds have passed; a
		/// condition that is already true returns at once without sleeping.
		/// </summary>
		private static void WaitFor(Func<bool> condition, string what)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!condition())
			{
				Assert.True(DateTime.Now < end, "timed out: " + what);
				Thread.Sleep(100);
			}
		}

		private static Form FindOpenForm(string Name)
		{
			// OpenForms is copied into an ArrayList before the loop, because the UI thread can
			// open or close forms while this thread enumerates. Returns null when no visible form
			// has that name.
			foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
				if (f.Name == Name && f.Visible)
					return f;
			return null;
		}

		[Fact]
		public void MainOpensMainWindowAndOptionsDialog()
		{
			// Main is non-public, so it is found by reflection and invoked with an empty argument
			// array; any exception it throws is kept in error for the test thread to assert on.
			MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			Exception error = null;
			Thread ui = new Thread(() =>
			{
				try { main.Invoke(null, new object[] { new string[0] }); }
				catch (Exception ex) { error = ex; }
			});
			ui.IsBackground = true;
			// Windows Forms needs a single-threaded apartment for its message loop and dialogs;
			// IsBackground lets the test process end even if the loop never exits.
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();

			// Also stops waiting as soon as Main has failed, so Assert.Null below reports the
			// exception rather than a timeout.
			WaitFor(() => error != null || (WinContext.Current.MainForm != null && WinContext.Current.MainForm.IsHandleCreated && WinContext.Current.MainForm.Visible), "main window");
			Assert.Null(error);
			Form main_ = WinContext.Current.MainForm;
			// The test host's own arguments name no files: the window reports them in an error dialog.
			Form error_ = null;
			WaitFor(() => (error_ = FindOpenForm("ErrorMessageDlg")) != null, "error dialog");
			// Invoke runs Close on the UI thread and waits for it, so the next wait only has to
			// see the form go invisible.
			main_.Invoke(new MethodInvoker(error_.Close));
			WaitFor(() => FindOpenForm("ErrorMessageDlg") == null, "error dialog closed");

			// A file list that is not there is reported the same way, and the window stays.
			MethodInfo addPaths = main_.GetType().GetMethod("AddPaths", BindingFlags.NonPublic | BindingFlags.Instance);
			// BeginInvoke returns at once, which leaves the test thread free to find and close the
			// dialog that AddPaths opens for the missing list file.
			main_.BeginInvoke(new MethodInvoker(() => addPaths.Invoke(main_, new object[] { new string[] { "/filelist:" + Path.GetRandomFileName() } })));
			WaitFor(() => (error_ = FindOpenForm("ErrorMessageDlg")) != null, "file list error dialog");
			main_.Invoke(new MethodInvoker(error_.Close));
			WaitFor(() => FindOpenForm("ErrorMessageDlg") == null, "file list error dialog closed");
			Assert.True(main_.Visible);

			// Tools > Options opens the options dialog over the main window.
			MenuItem options = main_.Menu.MenuItems[2].MenuItems[0];
			// Menu 2, item 0 is the Options entry; BeginInvoke keeps the test thread free while
			// the options dialog is up.
			main_.BeginInvoke(new MethodInvoker(options.PerformClick));
			WaitFor(() => WinContext.Current.OptionsForm.Visible, "options dialog");
			main_.Invoke(new MethodInvoker(WinContext.Current.OptionsForm.Close));
			WaitFor(() => !WinContext.Current.OptionsForm.Visible, "options closed");

			// Lets the dialog's modal loop end before the main window closes.
			Thread.Sleep(1000);
			main_.Invoke(new MethodInvoker(main_.Close));
			// Closing the main window ends Main, so the UI thread must finish within 30 seconds
			// with no exception recorded.
			Assert.True(ui.Join(30000));
			Assert.Null(error);
		}

		/// <summary>
		/// Encodes each argument as its character codes followed by a 0, all in one flat array;
		/// ("ab", "c") gives 97, 98, 0, 99, 0.
		/// </summary>
		private static int[] Message(params string[] Args)
		{
			System.Collections.Generic.List<int> data = new System.Collections.Generic.List<int>();
			foreach (string arg in Args)
			{
				foreach (char c in arg)
					data.Add(c);
				data.Add(0);
			}
			return data.ToArray();
		}

		[Fact]
		public void ReceiverAddsEachSendersPathsToTheList()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			string a = Path.Combine(dir, "a b.txt"), b = Path.Combine(dir, "b.txt"), c = Path.Combine(dir, "c.txt");
			File.WriteAllText(a, "");
			File.WriteAllText(b, "");
			File.WriteAllText(c, "");
			// A fresh context, so the rename list starts empty.
			EngineTests.NewContext();
			SeldaVio.MFR.Forms.MainForm form = new SeldaVio.MFR.Forms.MainForm();

			// Two senders' messages interleave; each list ends with the sender's own tag.
			int[] first = Message(a, b), second = Message(c);
			// Each pass sends one code from each message, and the shorter second message stops at
			// its own length. The receiver therefore keeps a separate buffer per sender id, and
			// every partial call returns null.
			for (int i = 0; i < first.Length; i++)
			{
				Assert.Null(form.ReceiveParam(20001, first[i]));
				if (i < second.Length)
					Assert.Null(form.ReceiveParam(20002, second[i]));
			}
			// Sending a sender's own id as the value ends that sender's message and returns the
			// paths decoded from it.
			Assert.Equal(new string[] { c }, form.ReceiveParam(20002, 20002));
			Assert.Equal(new string[] { a, b }, form.ReceiveParam(20001, 20001));

			// Three files in all; c.txt is item 0 because the second sender's list was completed
			// and added first.
			Assert.Equal(3, Context.Current.RenameItemList.Count);
			Assert.Equal("c.txt", Context.Current.RenameItemList.GetItem(0).FullName);
		}
	}
}
