using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SeldaVio.MFR.Forms
{
	/// <summary>
	/// The main window.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Message that a later copy started with /ONEINST posts to hand its arguments over: WParam is the
		/// sender's tag, LParam one character, 0 between arguments, or the tag itself at the end.
		/// </summary>
		private const int WM_MFRPARAMS = 51571;

		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miFile;
		private System.Windows.Forms.MenuItem miExit;
		private System.Windows.Forms.MenuItem miTools;
		private System.Windows.Forms.MenuItem miOptions;

		// Arguments received so far, per sender tag.
		private Hashtable mReceived = new Hashtable();

		public MainForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miExit = new System.Windows.Forms.MenuItem();
			this.miTools = new System.Windows.Forms.MenuItem();
			this.miOptions = new System.Windows.Forms.MenuItem();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miFile,
				this.miTools});
			// 
			// miFile
			// 
			this.miFile.Index = 0;
			this.miFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miExit});
			this.miFile.Text = "&File";
			// 
			// miExit
			// 
			this.miExit.Index = 0;
			this.miExit.Text = "E&xit";
			this.miExit.Click += new System.EventHandler(this.miExit_Click);
			// 
			// miTools
			// 
			this.miTools.Index = 1;
			this.miTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miOptions});
			this.miTools.Text = "&Tools";
			// 
			// miOptions
			// 
			this.miOptions.Index = 0;
			this.miOptions.Text = "&Options...";
			this.miOptions.Click += new System.EventHandler(this.miOptions_Click);
			// 
			// MainForm
			// 
			this.ClientSize = new System.Drawing.Size(792, 553);
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Magic File Renamer";
		}

		private void miExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void miOptions_Click(object sender, System.EventArgs e)
		{
			WinContext.Current.OptionsForm.ShowDialog(this);
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_MFRPARAMS)
			{
				ReceiveParam(m.WParam.ToInt32(), m.LParam.ToInt32());
				return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Takes one message of a later copy's arguments; returns them all once the sender's tag ends
		/// the list, else null.
		/// </summary>
		public string[] ReceiveParam(int Tag, int Data)
		{
			ArrayList args = (ArrayList)mReceived[Tag];
			if (args == null)
			{
				args = new ArrayList();
				args.Add(new StringBuilder());
				mReceived[Tag] = args;
			}

			StringBuilder current = (StringBuilder)args[args.Count - 1];
			if (Data == Tag)
			{
				mReceived.Remove(Tag);
				args.RemoveAt(args.Count - 1);
				string[] result = new string[args.Count];
				for (int i = 0; i < args.Count; i++)
					result[i] = args[i].ToString();
				OpenParams(result);
				return result;
			}
			if (Data == 0)
				args.Add(new StringBuilder());
			else
				current.Append((char)Data);
			return null;
		}

		/// <summary>
		/// Shows the window for the arguments that a later copy handed over.
		/// </summary>
		private void OpenParams(string[] Params)
		{
			this.Activate();
		}
	}
}
