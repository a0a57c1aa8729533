/*
 * Keeps polling for processes that hold handles to MFRContextMenuHandler.exe or MFRGui.dll, and
 * returns 0 only when none remain. Each pass runs the external handle.exe tool once per file name
 * and merges the processes it reports, dropping duplicates by process Id. The user is then asked
 * what to do: Yes kills the listed processes, No only waits, and Cancel exits with code 1. After a
 * one-second pause the scan runs again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Threading;

namespace CloseMfrHandles
{
    class CloseMfrHandlesProgram
    {      
        /// <summary>
        /// Two Process objects count as equal when their Ids match, so Distinct keeps a process
        /// only once even when both scans report it.
        /// </summary>
        public class ProcessEqualityComaparer : IEqualityComparer<Process>
        {
            public bool Equals(Process x, Process y)
            {
                return (x.Id == y.Id);
            }

            public int GetHashCode(Process obj)
            {
                return obj.Id.GetHashCode();
            }
        }

  
        /// <summary>
        /// Runs handle.exe for the given name and yields a live Process for each pid in its output.
        /// Because this is an iterator, the tool runs only once the result is enumerated, and the
        /// ToArray calls in Main force that.
        /// </summary>
        static IEnumerable<Process> GetProcessWithHandleTo(string fileName)
        {
            var tool = new Process();
            tool.StartInfo.FileName = "handle.exe";
            tool.StartInfo.Arguments = fileName + " /accepteula";
            tool.StartInfo.UseShellExecute = false;
            tool.StartInfo.RedirectStandardOutput = true;
            tool.StartInfo.CreateNoWindow = true;
            tool.Start();
            // The output is read before waiting, so a long output cannot fill the redirected pipe
            // and keep the tool from exiting.
            var outputTool = tool.StandardOutput.ReadToEnd();
            tool.WaitForExit();
            // Takes digits that follow "pid:" and whitespace and are followed by whitespace, so
            // "pid: 1234 type" yields "1234".
            var pidRegexMatches = Regex.Matches(outputTool, @"(?<=\s+pid:\s+)\b(\d+)\b(?=\s+)");
            foreach (Match match in pidRegexMatches)
            {
                // A process that has exited since the tool printed its list is skipped.
                Process process;
                try
                {
                    process = Process.GetProcessById(int.Parse(match.Value));
                }
                catch (ArgumentException)
                {
                    continue;
                }
                yield return process;
            }
        }

       [STAThread]
       static int Main(string[] args)
       {
           while(true) {
            var mfrShellHandlingExe = "MFRContextMenuHandler.exe";
            var mfrShellHandling = GetProcessWithHandleTo(mfrShellHandlingExe).ToArray();
            var mfrGuiDll = "MFRGui.dll";
            var mfrGuiHandling = GetProcessWithHandleTo(mfrGuiDll).ToArray();
            // A process reported for both files, say Id 500, appears once here.
            var processToClose = mfrShellHandling.Concat(mfrGuiHandling).Distinct(new ProcessEqualityComaparer()).ToArray();

            if (processToClose.Length == 0)
            {
                break;
            }
            var msg = new StringBuilder();
            msg.AppendLine("The following processes must be terminated in order to proceed with installation: ");
            msg.AppendLine();
            var processNames = processToClose.Select(process => process.ProcessName).ToArray();
            var processNamesJoined = string.Join(Environment.NewLine, processNames);
            msg.AppendLine(processNamesJoined);
            msg.AppendLine();
            msg.AppendLine("Select 'Yes' to automatically terminate listed processes, 'No' to check again after you terminate those processes manually or 'Cancel' to abort installation");

            // Choosing No does nothing more, so the loop just scans again.
            var result = MessageBox.Show(msg.ToString(), "Close Processes", MessageBoxButtons.YesNoCancel);
            if (result == DialogResult.Cancel)
            {
                return 1;
            }
            if (result == DialogResult.Yes)
            {
                foreach(var process in processToClose)
                {
                    // A failed kill is ignored, and the next scan lists that process again if it
                    // still holds a handle.
                    try
                    {
                        process.Kill();
                    }
                    catch(Exception)
                    {
                    }
                }
            }

            // The next scan starts after a one-second pause.
            Thread.Sleep(1000);
           }
           // Only reached once a scan finds no process holding either file.
           return 0;
       }
    }
}
