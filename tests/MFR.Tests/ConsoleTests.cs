using System;
using System.Diagnostics;
using System.IO;
using SeldaVio.MFR;
using SeldaVio.MFR.Filters;
using SeldaVio.MFR.Presets;
using Xunit;

namespace MFR.Tests
{
	/// <summary>
	/// MFRC.exe run as a process, with HOME and XDG_CONFIG_HOME in a temporary folder, so its preset
	/// folder (no registry setting there: ApplicationData/SeldaVio/MFR/Presets) and its Logs folder
	/// are the test's own.
	/// </summary>
	public class ConsoleTests
	{
		private readonly string mRoot = Path.Combine(Path.GetTempPath(), "mfrc-" + Path.GetRandomFileName());

		private string DataPath
		{
			get { return Path.Combine(mRoot, "home", ".config", "SeldaVio", "MFR"); }
		}

		private void SavePreset(string Name, params string[] SearchReplace)
		{
			Preset p = new Preset(Path.Combine(DataPath, "Presets", Name + ".mfp"));
			for (int i = 0; i < SearchReplace.Length; i += 2)
			{
				ReplacerFilter f = new ReplacerFilter();
				f.InstanceName = "Replacer";
				f.SearchString = SearchReplace[i];
				f.ReplaceString = SearchReplace[i + 1];
				p.FilterList.Add(f);
			}
			p.Save();
		}

		private int Run(string Input, out string Output, params string[] Args)
		{
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + typeof(ErrorCodes).Assembly.Location + "\" " + string.Join(" ", Args));
			psi.UseShellExecute = false;
			psi.WorkingDirectory = mRoot;
			psi.RedirectStandardInput = true;
			psi.RedirectStandardOutput = true;
			psi.EnvironmentVariables["HOME"] = Path.Combine(mRoot, "home");
			psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(mRoot, "home", ".config");
			psi.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process p = Process.Start(psi))
			{
				p.StandardInput.Write(Input);
				p.StandardInput.Close();
				Output = p.StandardOutput.ReadToEnd();
				Assert.True(p.WaitForExit(60000), "MFRC did not end");
				return p.ExitCode;
			}
		}

		private string[] Names(string Folder)
		{
			string[] names = Directory.GetFiles(Path.Combine(mRoot, Folder));
			for (int i = 0; i < names.Length; i++)
				names[i] = Path.GetFileName(names[i]);
			Array.Sort(names, StringComparer.Ordinal);
			return names;
		}

		private void MakeFiles(string Folder, params string[] Names)
		{
			Directory.CreateDirectory(Path.Combine(mRoot, Folder));
			foreach (string n in Names)
				File.WriteAllText(Path.Combine(mRoot, Folder, n), "");
		}

		[Fact]
		public void RenamesWithPresetAndEndsWithEachExitCode()
		{
			MakeFiles("d", "a1.txt", "a2.txt", "b.txt");
			SavePreset("ren", "a", "x");
			// One item gets an illegal name, the other a good one.
			SavePreset("bad", "1", "*", "2", "two");
			string output;

			Assert.Equal(1, Run("", out output));
			Assert.Contains("Usage:", output);
			Assert.Equal(3, Run("", out output, "/P:none", "/A:d"));
			Assert.Equal(2, Run("", out output, "/P:ren", "/A:missing"));

			// A relative, lower-case /A: path (the folder is found on a case-sensitive file system).
			Assert.Equal(0, Run("", out output, "/P:ren", "/A:d"));
			Assert.Equal(new string[] { "b.txt", "x1.txt", "x2.txt" }, Names("d"));
			Assert.Single(Directory.GetFiles(Path.Combine(DataPath, "Logs")));

			Assert.Equal(4, Run("", out output, "/p:bad", "/a:d"));
			Assert.Contains("1 items with preview errors", output);
			Assert.Equal(new string[] { "b.txt", "x1.txt", "x2.txt" }, Names("d"));
			Assert.Equal(0, Run("", out output, "/P:bad", "/A:d", "/COPE"));
			Assert.Equal(new string[] { "b.txt", "x1.txt", "xtwo.txt" }, Names("d"));

			// A file where the Logs folder should be: the renames are done, the log is not.
			Directory.Delete(Path.Combine(DataPath, "Logs"), true);
			File.WriteAllText(Path.Combine(DataPath, "Logs"), "");
			MakeFiles("d", "a3.txt");
			Assert.Equal(5, Run("", out output, "/P:ren", "/A:" + Path.Combine(mRoot, "d", "a3.txt"), "/S"));
			Assert.Equal("", output);
			Assert.True(File.Exists(Path.Combine(mRoot, "d", "x3.txt")));
			Directory.Delete(mRoot, true);
		}

		[Fact]
		public void ConfirmAsksUntilYesNoOrAllAndAllStopsAsking()
		{
			MakeFiles("c", "c1.txt", "c2.txt", "c3.txt", "c4.txt");
			SavePreset("ck", "c", "k");
			string output;

			// c1: no; c2: "q" is asked again, then yes; c3: all, so c4 is not asked.
			Assert.Equal(0, Run("n\nq\ny\na\n", out output, "/P:ck", "/A:c", "/CONFIRM", "/S"));
			Assert.Equal(new string[] { "c1.txt", "k2.txt", "k3.txt", "k4.txt" }, Names("c"));
			Assert.Equal(4, output.Split(new string[] { "Confirm apply on:" }, StringSplitOptions.None).Length - 1);
			Directory.Delete(mRoot, true);
		}
	}
}
