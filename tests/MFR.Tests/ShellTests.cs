/*
 * Runs the context-menu handler through an Explorer-like host on file paths that need not exist.
 * The handler is copied into a temporary folder beside a shell script named MFR.exe, so choosing
 * its menu entry starts the script, which records the arguments it receives. RunMenu initializes
 * the handler, builds the menu, invokes its single entry and reads the record. The other test
 * checks the result codes for input the handler refuses.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ExplorerStandIn;
using ShellLib;
using Xunit;

namespace MFR.Tests
{
	public class ShellTests
	{
		/// <summary>
		/// Held as uint because Explorer.Initialize returns uint and is compared with it directly.
		/// </summary>
		private const uint E_FAIL = 0x80004005;

		private class EmptyDataObject : ShellLib.IDataObject
		{
			/// <summary>
			/// Every GetData call fails with this result, so the handler gets a data object from
			/// which it cannot read a selection.
			/// </summary>
			public int GetData(ref FORMATETC format, ref STGMEDIUM medium)
			{
				return unchecked((int)0x80040064);
			}
		}

		// The handler beside a recorder named MFR.exe, which writes the arguments it gets to args.txt.
		// Loaded once: a later LoadFrom of the same assembly hands back the first one.
		private static readonly string Handler = HandlerBesideRecorder();

		/// <summary>
		/// Uses a new folder each time. The script prints one argument per line to args.tmp and
		/// then moves it to args.txt, so a reader never sees a half-written file; chmod makes the
		/// script runnable.
		/// </summary>
		private static string HandlerBesideRecorder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "mfrshell-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MFRContextMenuHandler.exe"), Path.Combine(dir, "MFRContextMenuHandler.exe"));
			File.WriteAllText(Path.Combine(dir, "MFR.exe"), "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$(dirname \"$0\")/args.tmp\" && mv \"$(dirname \"$0\")/args.tmp\" \"$(dirname \"$0\")/args.txt\"\n");
			Process.Start("chmod", "+x \"" + Path.Combine(dir, "MFR.exe") + "\"").WaitForExit();
			return Path.Combine(dir, "MFRContextMenuHandler.exe");
		}

		private static string[] RunMenu(string[] files, string label)
		{
			object handler = Explorer.CreateHandler(Handler);
			Assert.Equal(0u, Explorer.Initialize(handler, files));
			HMenu menu = Explorer.QueryContextMenu(handler);
			Assert.Equal(label, menu.Items.Single().Text);
			Assert.NotEqual(IntPtr.Zero, menu.Items[0].UncheckedBitmap);
			string args = Path.Combine(Path.GetDirectoryName(Handler), "args.txt");
			// Deleting the previous record first means the wait below only sees output from this
			// invocation.
			File.Delete(args);
			Assert.Equal(0, Explorer.InvokeCommand(handler, menu.Items[0]));
			// Waits about 10 seconds at most; if the file never appears, ReadAllLines throws.
			for (int i = 0; i < 100 && !File.Exists(args); i++)
				Thread.Sleep(100);
			return File.ReadAllLines(args);
		}

		[Fact]
		public void MenuEntryStartsMfrWithSelection()
		{
			string dir = Path.GetDirectoryName(Handler);
			string[] two = { Path.Combine(dir, "a b.txt"), Path.Combine(dir, "c.txt") };
			Assert.Equal(two, RunMenu(two, "Rename 2 files with MFR 6"));

			// Past 30 items the paths go through a /filelist: file, one per line.
			string[] many = Enumerable.Range(1, 31).Select(i => Path.Combine(dir, "f" + i + ".txt")).ToArray();
			string[] args = RunMenu(many, "Rename 31 files with MFR 6");
			Assert.StartsWith("/filelist:", args.Single());
			// The list file holds every path on its own line, in selection order.
			Assert.Equal(many, File.ReadAllLines(args[0].Substring("/filelist:".Length)));
		}

		[Fact]
		public void HandlerRefusesWhatItCannotServe()
		{
			object handler = Explorer.CreateHandler(Handler);
			// A null selection and an unreadable data object are both refused with E_FAIL.
			Assert.Equal(E_FAIL, Explorer.Initialize(handler, null));
			IntPtr empty = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(new EmptyDataObject());
			Assert.Equal(E_FAIL, ((IShellExtInit)handler).Initialize(IntPtr.Zero, empty, 0));

			// One item reads without a count; a default-only menu (a double click) gets no entry;
			// only command offset 0 is ours.
			Assert.Equal(0u, Explorer.Initialize(handler, new[] { "/tmp/one.txt" }));
			HMenu menu = Explorer.QueryContextMenu(handler);
			Assert.Equal("Rename with MFR 6", menu.Items.Single().Text);
			HMenu defaultOnly = new HMenu();
			Assert.Equal(0, ((IContextMenu)handler).QueryContextMenu(defaultOnly, 0, 1, 0x7FFF, CMF.CMF_DEFAULTONLY));
			Assert.Empty(defaultOnly.Items);
			// Any id past the first command offset is rejected with a different error code.
			menu.Items[0].Id = (IntPtr)(Explorer.FirstCommand + 1);
			Assert.Equal(unchecked((int)0x80070057), Explorer.InvokeCommand(handler, menu.Items[0]));
		}
	}
}
