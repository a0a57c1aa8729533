using System;
using System.Threading;
using System.Windows.Forms;
using SeldaVio.MEX.Explorer;

// A drive list linked to a file list: picking a folder in one moves the other.
class Example
{
	[STAThread]
	static void Main()
	{
		Form form = new Form();
		form.Text = "MEX explorer controls";
		form.SetBounds(0, 0, 640, 400);

		DriveExplorer drives = new DriveExplorer();
		drives.Dock = DockStyle.Top;
		FileExplorer files = new FileExplorer();
		files.Dock = DockStyle.Fill;
		files.Columns.AttributsColumn.Visible = false;
		files.ExplorerFilter.NonFolderMaskFilter = "*.txt";
		drives.FileExplorer = files;

		Label status = new Label();
		status.Dock = DockStyle.Bottom;
		files.FolderChanged += delegate { status.Text = drives.Path; };
		// The controls list their folders when their windows are made, through the Windows shell;
		// where it is missing, the error shows here.
		Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
		{
			status.Text = "No Windows shell: " + e.Exception.Message;
		};

		form.Controls.AddRange(new Control[] { files, drives, status });
		Application.Run(form);
	}
}
