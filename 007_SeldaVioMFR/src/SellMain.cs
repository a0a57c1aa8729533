/*
 * Picks an action from command-line switches, matched case-insensitively: it runs ShellInstaller's
 * Install or Uninstall, or shows usage text.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace SeldaVio.MFR
{
  public static class SellMain
  {
    private static void Main()
    {
      // Upper-casing lets "/register" or "/Register" match.
      var args = Environment.GetCommandLineArgs().Select(s => s.ToUpper()).ToList();

      // Checked first, so register wins if both switches appear.
      if (args.Contains("/REGISTER"))
      {
        var installer = new ShellInstaller();

        installer.Install();
      }
      else if (args.Contains("/UNREGISTER"))
      {
        var installer = new ShellInstaller();

        installer.Uninstall();
      }
      else
      {
        MessageBox.Show("Options are /register or /unregister .");
      }
    }
  }
}
