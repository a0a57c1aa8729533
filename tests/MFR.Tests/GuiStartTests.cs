using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SeldaVio.MFR;
using Xunit;

namespace MFR.Tests
{
	public class GuiStartTests
	{
		private static void WaitFor(Func<bool> condition, string what)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!condition())
			{
				Assert.True(DateTime.Now < end, "timed out: " + what);
				Thread.Sleep(100);
			}
		}

		[Fact]
		public void MainOpensMainWindowAndOptionsDialog()
		{
			MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			Exception error = null;
			Thread ui = new Thread(() =>
			{
				try { main.Invoke(null, new object[] { new string[0] }); }
				catch (Exception ex) { error = ex; }
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();

			WaitFor(() => error != null || (WinContext.Current.MainForm != null && WinContext.Current.MainForm.IsHandleCreated && WinContext.Current.MainForm.Visible), "main window");
			Assert.Null(error);
			Form main_ = WinContext.Current.MainForm;
			Assert.NotNull(Context.Current);
			Assert.NotNull(WinContext.Current.OptionsForm);

			// Tools > Options opens the options dialog over the main window.
			MenuItem options = main_.Menu.MenuItems[1].MenuItems[0];
			main_.BeginInvoke(new MethodInvoker(options.PerformClick));
			WaitFor(() => WinContext.Current.OptionsForm.Visible, "options dialog");
			main_.Invoke(new MethodInvoker(WinContext.Current.OptionsForm.Close));
			WaitFor(() => !WinContext.Current.OptionsForm.Visible, "options closed");

			// Lets the dialog's modal loop end before the main window closes.
			Thread.Sleep(1000);
			main_.Invoke(new MethodInvoker(main_.Close));
			Assert.True(ui.Join(30000));
			Assert.Null(error);
		}

		[Fact]
		public void ReceiverCollectsEachSendersArguments()
		{
			SeldaVio.MFR.Forms.MainForm form = new SeldaVio.MFR.Forms.MainForm();
			int[] first = { 'a', 'b', 0, 'c', 0, 20001 };
			int[] second = { 'x', 0, 20002 };
			string[] got = null;
			for (int i = 0; i < first.Length; i++)
			{
				got = form.ReceiveParam(20001, first[i]);
				if (i < second.Length)
				{
					string[] other = form.ReceiveParam(20002, second[i]);
					Assert.Equal(i == second.Length - 1 ? new string[] { "x" } : null, other);
				}
				if (i < first.Length - 1)
					Assert.Null(got);
			}
			Assert.Equal(new string[] { "ab", "c" }, got);
		}
	}
}
