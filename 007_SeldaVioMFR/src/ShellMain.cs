/*
 * Entry point that dispatches command-line switches to ShellInstaller; arguments are upper-cased,
 * so /register and /Register both match, and /REGISTER wins if both switches are given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ShellLib;
using Microsoft.Win32;

namespace SeldaVio.MFR
{
    public static class ShellMain
    {
        static void Main()
        {
            List<string> args = Environment.GetCommandLineArgs().Select(s => s.ToUpper()).ToList();
            if (args.Contains("/REGISTER"))
            {
                ShellInstaller installer = new ShellInstaller();
                installer.Install();
            }
            else if (args.Contains("/UNREGISTER"))
            {
                ShellInstaller installer = new ShellInstaller();
                installer.Uninstall();
            }
            else
                MessageBox.Show("Options are /register or /unregister .");
        }
    }
}
