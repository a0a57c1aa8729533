/*
 * Checks that GetProcessWithHandleTo, a non-public static method of
 * CloseMfrHandles.CloseMfrHandlesProgram reached by reflection, finds the process holding a file
 * open. It also checks that the method stops finding that process once it ends. The test puts the
 * handle tool, found by walking up from the test's base directory, first on PATH. It then makes a
 * shell hold the file and compares process IDs before and after killing the shell.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace MFR.Tests
{
	public class CloseHandlesTests
	{
		private static int[] Lookup(string fileName)
		{
			MethodInfo lookup = Type.GetType("CloseMfrHandles.CloseMfrHandlesProgram, CloseMfrHandles").GetMethod("GetProcessWithHandleTo", BindingFlags.NonPublic | BindingFlags.Static);
			// The method's processes are turned into their IDs, so the test can compare them with
			// Process.Id.
			return ((IEnumerable<Process>)lookup.Invoke(null, new object[] { fileName })).Select(p => p.Id).ToArray();
		}

		[Fact]
		public void LookupFindsProcessHoldingFileUntilItEnds()
		{
			// handle.exe's stand-in, on the path as the README's start command puts it.
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "stubs", "handle", "handle.exe")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			// The separator ':' is the Unix PATH separator, so the tool's folder is searched
			// first.
			Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs", "handle") + ":" + Environment.GetEnvironmentVariable("PATH"));

			string held = Path.Combine(Path.GetTempPath(), "mfrhandles-" + Guid.NewGuid().ToString("N"), "MFRGui.dll");
			Directory.CreateDirectory(Path.GetDirectoryName(held));
			File.WriteAllText(held, "");
			// "exec 3<" keeps the file open on descriptor 3. "exec sleep" then replaces the shell
			// in the same process, so the ID from Process.Start stays the one holding the file.
			ProcessStartInfo psi = new ProcessStartInfo("sh", "-c 'exec 3<\"" + held + "\"; echo; exec sleep 60'");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			Process holder = Process.Start(psi);
			try
			{
				// The line is echoed only after descriptor 3 is open, so reading it keeps the
				// lookup from running before the file is held.
				holder.StandardOutput.ReadLine();
				Assert.Equal(new[] { holder.Id }, Lookup(held));
			}
			finally
			{
				holder.Kill();
				holder.WaitForExit();
			}
			// After WaitForExit the descriptor is closed, so the lookup must find nothing.
			Assert.Empty(Lookup(held));
		}
	}
}
