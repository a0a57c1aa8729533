using System;
using System.IO;
using System.Windows.Forms;
using ExtendedInterface;

// A form whose buttons show their hints, read from hints.txt, in the status bar.
class Example
{
	[STAThread]
	static void Main()
	{
		StatusMessage.InitStatusMessage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hints.txt"));

		Form form = new Form();
		StatusBar bar = new StatusBar();
		StatusBarPanel panel = new StatusBarPanel();
		panel.AutoSize = StatusBarPanelAutoSize.Spring;
		bar.Panels.Add(panel);
		bar.ShowPanels = true;

		StatusMessage hints = new StatusMessage();
		hints.StatusBar = panel;

		Button save = new Button();
		save.Name = "btnSave";
		save.Text = "Save";
		save.SetBounds(10, 10, 100, 25);
		hints.SetStatusMessage(save, "#");                // the hint of the control's name

		Button saveAs = new Button();
		saveAs.Text = "Save as";
		saveAs.SetBounds(10, 45, 100, 25);
		hints.SetStatusMessage(saveAs, "#btnSaveAs");     // a chained hint

		form.Controls.AddRange(new Control[] { save, saveAs, bar });
		Application.Run(form);
	}
}
