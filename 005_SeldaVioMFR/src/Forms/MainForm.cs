/*
 * Builds the renamer's main window and keeps it in step with the shared state in Context.Current,
 * which holds the applied filter list and the rename item list. Filter types found by reflection
 * fill a grouped catalogue. Adding one puts an instance into AppliedFilters, whose list, check
 * boxes and editor panel all lead back to a preview. Every change calls StartPreview, which starts
 * a background calculation; a 100 ms timer then polls until it ends and refills the item list and
 * status bar. Paths come from the command line, the menus, drag and drop, or another copy posting
 * WM_MFRPARAMS messages one character at a time.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using SeldaVio.MFR.Filters;
using SeldaVio.MFR.Items;
using SeldaVio.MFR.Presets;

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
		internal const int WM_MFRPARAMS = 51571;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miFile;
		private System.Windows.Forms.MenuItem miExit;
		private System.Windows.Forms.MenuItem miTools;
		private System.Windows.Forms.MenuItem miOptions;
		private System.Windows.Forms.MenuItem miAddFiles;
		private System.Windows.Forms.MenuItem miAddFolder;
		private System.Windows.Forms.MenuItem miClear;
		private System.Windows.Forms.MenuItem miSep1;
		private System.Windows.Forms.MenuItem miLoadPreset;
		private System.Windows.Forms.MenuItem miSavePreset;
		private System.Windows.Forms.MenuItem miSep2;
		private System.Windows.Forms.MenuItem miRename;
		private System.Windows.Forms.MenuItem miApply;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.GroupBox gbCatalogue;
		private System.Windows.Forms.TreeView tvCatalogue;
		private System.Windows.Forms.Label lblFilterDesc;
		private System.Windows.Forms.Button btnAddFilter;
		private System.Windows.Forms.GroupBox gbApplied;
		private System.Windows.Forms.ListView lvApplied;
		private System.Windows.Forms.ColumnHeader chFilter;
		private System.Windows.Forms.Button btnRemoveFilter;
		private System.Windows.Forms.GroupBox gbEditor;
		private System.Windows.Forms.ListView lvItems;
		private System.Windows.Forms.ColumnHeader chName;
		private System.Windows.Forms.ColumnHeader chNewName;
		private System.Windows.Forms.ColumnHeader chError;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel sbpInfo;
		/// <summary>
		/// Polls the background preview every 100 ms. It runs only from StartPreview until the tick
		/// that finds the calculation finished.
		/// </summary>
		private System.Windows.Forms.Timer tmrPreview;

		// Arguments received so far, per sender tag.
		private Hashtable mReceived = new Hashtable();

		public MainForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The Fill-docked controls are added before their siblings: lvItems before the status bar
		/// and top panel, and gbEditor before the two Left group boxes. WinForms docks in reverse
		/// order of addition, so each Fill control gets only the space that is left over.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miAddFiles = new System.Windows.Forms.MenuItem();
			this.miAddFolder = new System.Windows.Forms.MenuItem();
			this.miClear = new System.Windows.Forms.MenuItem();
			this.miSep1 = new System.Windows.Forms.MenuItem();
			this.miLoadPreset = new System.Windows.Forms.MenuItem();
			this.miSavePreset = new System.Windows.Forms.MenuItem();
			this.miSep2 = new System.Windows.Forms.MenuItem();
			this.miExit = new System.Windows.Forms.MenuItem();
			this.miRename = new System.Windows.Forms.MenuItem();
			this.miApply = new System.Windows.Forms.MenuItem();
			this.miTools = new System.Windows.Forms.MenuItem();
			this.miOptions = new System.Windows.Forms.MenuItem();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.gbCatalogue = new System.Windows.Forms.GroupBox();
			this.tvCatalogue = new System.Windows.Forms.TreeView();
			this.lblFilterDesc = new System.Windows.Forms.Label();
			this.btnAddFilter = new System.Windows.Forms.Button();
			this.gbApplied = new System.Windows.Forms.GroupBox();
			this.lvApplied = new System.Windows.Forms.ListView();
			this.chFilter = new System.Windows.Forms.ColumnHeader();
			this.btnRemoveFilter = new System.Windows.Forms.Button();
			this.gbEditor = new System.Windows.Forms.GroupBox();
			this.lvItems = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chNewName = new System.Windows.Forms.ColumnHeader();
			this.chError = new System.Windows.Forms.ColumnHeader();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.sbpInfo = new System.Windows.Forms.StatusBarPanel();
			this.tmrPreview = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miFile,
				this.miRename,
				this.miTools});
			// 
			// miFile
			// 
			this.miFile.Index = 0;
			this.miFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miAddFiles,
				this.miAddFolder,
				this.miClear,
				this.miSep1,
				this.miLoadPreset,
				this.miSavePreset,
				this.miSep2,
				this.miExit});
			this.miFile.Text = "&File";
			this.miAddFiles.Index = 0;
			this.miAddFiles.Text = "Add &Files...";
			this.miAddFiles.Click += new System.EventHandler(this.miAddFiles_Click);
			this.miAddFolder.Index = 1;
			this.miAddFolder.Text = "Add F&older...";
			this.miAddFolder.Click += new System.EventHandler(this.miAddFolder_Click);
			this.miClear.Index = 2;
			this.miClear.Text = "&Clear List";
			this.miClear.Click += new System.EventHandler(this.miClear_Click);
			this.miSep1.Index = 3;
			this.miSep1.Text = "-";
			this.miLoadPreset.Index = 4;
			this.miLoadPreset.Text = "&Load Preset...";
			this.miLoadPreset.Click += new System.EventHandler(this.miLoadPreset_Click);
			this.miSavePreset.Index = 5;
			this.miSavePreset.Text = "&Save Preset...";
			this.miSavePreset.Click += new System.EventHandler(this.miSavePreset_Click);
			this.miSep2.Index = 6;
			this.miSep2.Text = "-";
			this.miExit.Index = 7;
			this.miExit.Text = "E&xit";
			this.miExit.Click += new System.EventHandler(this.miExit_Click);
			// 
			// miRename
			// 
			this.miRename.Index = 1;
			this.miRename.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miApply});
			this.miRename.Text = "&Rename";
			this.miApply.Index = 0;
			this.miApply.Text = "&Apply";
			this.miApply.Click += new System.EventHandler(this.miApply_Click);
			// 
			// miTools
			// 
			this.miTools.Index = 2;
			this.miTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miOptions});
			this.miTools.Text = "&Tools";
			this.miOptions.Index = 0;
			this.miOptions.Text = "&Options...";
			this.miOptions.Click += new System.EventHandler(this.miOptions_Click);
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.gbEditor);
			this.pnlTop.Controls.Add(this.gbApplied);
			this.pnlTop.Controls.Add(this.gbCatalogue);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(792, 280);
			// 
			// gbCatalogue
			// 
			this.gbCatalogue.Controls.Add(this.tvCatalogue);
			this.gbCatalogue.Controls.Add(this.lblFilterDesc);
			this.gbCatalogue.Controls.Add(this.btnAddFilter);
			this.gbCatalogue.Dock = System.Windows.Forms.DockStyle.Left;
			this.gbCatalogue.Name = "gbCatalogue";
			this.gbCatalogue.Size = new System.Drawing.Size(220, 280);
			this.gbCatalogue.Text = "Filters";
			this.tvCatalogue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvCatalogue.HideSelection = false;
			this.tvCatalogue.Name = "tvCatalogue";
			this.tvCatalogue.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvCatalogue_AfterSelect);
			this.tvCatalogue.DoubleClick += new System.EventHandler(this.btnAddFilter_Click);
			this.lblFilterDesc.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblFilterDesc.Name = "lblFilterDesc";
			this.lblFilterDesc.Size = new System.Drawing.Size(214, 44);
			this.btnAddFilter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.btnAddFilter.Name = "btnAddFilter";
			this.btnAddFilter.Size = new System.Drawing.Size(214, 23);
			this.btnAddFilter.Text = "Add >";
			this.btnAddFilter.Click += new System.EventHandler(this.btnAddFilter_Click);
			// 
			// gbApplied
			// 
			this.gbApplied.Controls.Add(this.lvApplied);
			this.gbApplied.Controls.Add(this.btnRemoveFilter);
			this.gbApplied.Dock = System.Windows.Forms.DockStyle.Left;
			this.gbApplied.Name = "gbApplied";
			this.gbApplied.Size = new System.Drawing.Size(200, 280);
			this.gbApplied.Text = "Applied Filters";
			this.lvApplied.CheckBoxes = true;
			this.lvApplied.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.chFilter});
			this.lvApplied.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvApplied.FullRowSelect = true;
			this.lvApplied.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvApplied.HideSelection = false;
			this.lvApplied.MultiSelect = false;
			this.lvApplied.Name = "lvApplied";
			this.lvApplied.View = System.Windows.Forms.View.Details;
			this.lvApplied.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvApplied_ItemChecked);
			this.lvApplied.SelectedIndexChanged += new System.EventHandler(this.lvApplied_SelectedIndexChanged);
			this.chFilter.Width = 170;
			this.btnRemoveFilter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.btnRemoveFilter.Name = "btnRemoveFilter";
			this.btnRemoveFilter.Size = new System.Drawing.Size(194, 23);
			this.btnRemoveFilter.Text = "Remove";
			this.btnRemoveFilter.Click += new System.EventHandler(this.btnRemoveFilter_Click);
			// 
			// gbEditor
			// 
			this.gbEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbEditor.Name = "gbEditor";
			this.gbEditor.Text = "Filter Settings";
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.chName,
				this.chNewName,
				this.chError});
			this.lvItems.AllowDrop = true;
			this.lvItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvItems.FullRowSelect = true;
			this.lvItems.Name = "lvItems";
			this.lvItems.View = System.Windows.Forms.View.Details;
			this.lvItems.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvItems_ItemDrag);
			this.lvItems.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvItems_DragEnter);
			this.lvItems.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvItems_DragDrop);
			this.chName.Text = "Name";
			this.chName.Width = 250;
			this.chNewName.Text = "New Name";
			this.chNewName.Width = 250;
			this.chError.Text = "Preview Error";
			this.chError.Width = 270;
			// 
			// statusBar
			// 
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.sbpInfo});
			this.statusBar.ShowPanels = true;
			this.sbpInfo.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			// 
			// tmrPreview
			// 
			this.tmrPreview.Interval = 100;
			this.tmrPreview.Tick += new System.EventHandler(this.tmrPreview_Tick);
			// 
			// MainForm
			// 
			this.ClientSize = new System.Drawing.Size(792, 553);
			this.Controls.Add(this.lvItems);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.pnlTop);
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Magic File Renamer";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Lists every filter type with its FilterInfo, by group.
		/// </summary>
		private void FillCatalogue()
		{
			// Both assemblies are scanned, so filter classes from either one show up in the
			// catalogue.
			ArrayList infos = new ArrayList();
			foreach (System.Reflection.Assembly a in new System.Reflection.Assembly[] { typeof(Filter).Assembly, typeof(LettersCaseFilter).Assembly })
				foreach (Type t in a.GetTypes())
				{
					// Only concrete Filter subclasses that carry a FilterInfo attribute are
					// listed. Any other type is skipped without notice.
					if (t.IsAbstract || !t.IsSubclassOf(typeof(Filter)))
						continue;
					FilterInfoAttribute fi = FilterInfoAttribute.GetFilterInfo(t);
					if (fi == null)
						continue;
					// The type is kept on the attribute so that btnAddFilter_Click can later
					// create an instance from the selected node's Tag.
					fi.FilterType = t;
					infos.Add(fi);
				}
			// Sorting by group first puts each group's filters next to each other, which the loop
			// below needs: it opens a new group node only when an entry's group differs from the
			// previous one. Example: groups Case, Case, Date give two nodes, and the first holds
			// two filters.
			infos.Sort(new FilterInfoComparer());

			tvCatalogue.BeginUpdate();
			tvCatalogue.Nodes.Clear();
			TreeNode group = null;
			foreach (FilterInfoAttribute fi in infos)
			{
				if (group == null || group.Text != fi.Group)
					group = tvCatalogue.Nodes.Add(fi.Group);
				TreeNode node = group.Nodes.Add(fi.Name);
				// Only filter nodes get a Tag. Group nodes keep null, which
				// tvCatalogue_AfterSelect and btnAddFilter_Click use to tell the two apart.
				node.Tag = fi;
			}
			tvCatalogue.ExpandAll();
			tvCatalogue.EndUpdate();
		}

		private class FilterInfoComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				FilterInfoAttribute a = (FilterInfoAttribute)x, b = (FilterInfoAttribute)y;
				int res = string.Compare(a.Group, b.Group, StringComparison.CurrentCultureIgnoreCase);
				// Within one group, filters are ordered by InnerGroupOrder.
				return res != 0 ? res : a.InnerGroupOrder.CompareTo(b.InnerGroupOrder);
			}
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			FillCatalogue();

			string[] args = Environment.GetCommandLineArgs();
			// The first element of GetCommandLineArgs is the program itself, so it is dropped.
			// With no arguments, paths is empty and AddPaths adds nothing.
			string[] paths = new string[args.Length - 1];
			Array.Copy(args, 1, paths, 0, paths.Length);
			AddPaths(paths);
		}

		/// <summary>
		/// The paths of the arguments, or of /filelist:FILE with one path a line; the start's own
		/// switches are left out.
		/// </summary>
		private static string[] GetPaths(string[] Args)
		{
			ArrayList paths = new ArrayList();
			foreach (string arg in Args)
			{
				// The upper-cased copy only serves to match switches in any case; the original arg
				// is cut, so the list file's path keeps its case. Substring(10) skips the ten
				// characters of "/FILELIST:", so "/filelist:C:\a.txt" reads C:\a.txt. Every line
				// of that file becomes a path, empty lines included, and a read error goes up to
				// the caller.
				string argu = arg.ToUpper();
				if (argu.StartsWith("/FILELIST:"))
					paths.AddRange(System.IO.File.ReadAllLines(arg.Substring(10)));
				else if (argu != "/ONEINST" && argu != "/DKF")
					paths.Add(arg);
			}
			return (string[])paths.ToArray(typeof(string));
		}

		private void tvCatalogue_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			FilterInfoAttribute fi = e.Node.Tag as FilterInfoAttribute;
			lblFilterDesc.Text = fi == null ? string.Empty : fi.ShortDesc;
		}

		private void btnAddFilter_Click(object sender, System.EventArgs e)
		{
			// This handler is also reached by double-clicking the tree. It does nothing when no
			// node or a group node is selected.
			if (tvCatalogue.SelectedNode == null || !(tvCatalogue.SelectedNode.Tag is FilterInfoAttribute))
				return;

			FilterInfoAttribute fi = (FilterInfoAttribute)tvCatalogue.SelectedNode.Tag;
			Filter f = Filter.CreateFilterFromType(fi.FilterType);
			f.InstanceName = fi.Name;
			Context.Current.AppliedFilters.Add(f);
			// Selecting the new last row raises SelectedIndexChanged, which shows the new filter's
			// editor.
			FillApplied(Context.Current.AppliedFilters.Count - 1);
		}

		private void btnRemoveFilter_Click(object sender, System.EventArgs e)
		{
			if (lvApplied.SelectedIndices.Count == 0)
				return;

			// MultiSelect is off, so index 0 is the only selected row.
			Context.Current.AppliedFilters.RemoveAt(lvApplied.SelectedIndices[0]);
			// Passing -1 leaves no row selected and empties the editor panel.
			FillApplied(-1);
		}

		/// <summary>
		/// Shows the applied filters, selects one of them, and previews again.
		/// </summary>
		private void FillApplied(int Selected)
		{
			lvApplied.BeginUpdate();
			lvApplied.Items.Clear();
			foreach (Filter f in Context.Current.AppliedFilters)
			{
				// Removing before adding keeps a single Filter_Changed subscription per filter,
				// however often the list is refilled.
				f.Changed -= new System.EventHandler(this.Filter_Changed);
				f.Changed += new System.EventHandler(this.Filter_Changed);
				ListViewItem lvi = new ListViewItem(f.InstanceName);
				lvi.Checked = f.Enabled;
				lvi.Tag = f;
				lvApplied.Items.Add(lvi);
			}
			lvApplied.EndUpdate();
			// When not negative, Selected must be a valid row index.
			if (Selected >= 0)
				lvApplied.Items[Selected].Selected = true;
			else
				ShowEditor(null);
			StartPreview();
		}

		private void lvApplied_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Deselecting also raises this event, with no selection; the current editor then stays
			// shown.
			if (lvApplied.SelectedItems.Count > 0)
				ShowEditor((Filter)lvApplied.SelectedItems[0].Tag);
		}

		private void ShowEditor(Filter f)
		{
			gbEditor.Controls.Clear();
			if (f == null)
				return;

			Control editor = f.GetEditor();
			editor.Dock = DockStyle.Fill;
			gbEditor.Controls.Add(editor);
		}

		private void lvApplied_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
		{
			Filter f = (Filter)e.Item.Tag;
			// The comparison means that check events raised while the list is refilled, where the
			// check already equals Enabled, start no extra preview.
			if (f != null && f.Enabled != e.Item.Checked)
			{
				f.Enabled = e.Item.Checked;
				StartPreview();
			}
		}

		private void Filter_Changed(object sender, System.EventArgs e)
		{
			StartPreview();
		}

		/// <summary>
		/// Adds the files and folders that the arguments name to the rename list.
		/// </summary>
		private void AddPaths(string[] Args)
		{
			Adder ad = new Adder("*.*", null);
			try
			{
				// An exception here, including one from GetPaths, stops the loop. The catch does
				// not return, so any items added before the failure are still inserted below.
				foreach (string path in GetPaths(Args))
					ad.AddPath(path);
			}
			catch (Exception ex)
			{
				ErrorMessageDlg.Show(this, "Cannot add items.", ex);
			}
			if (ad.RenameItemList.Count == 0)
				return;
			// New items are appended after the existing ones.
			Context.Current.RenameItemList.InsertListAt(ad.RenameItemList, Context.Current.RenameItemList.Count);
			StartPreview();
		}

		/// <summary>
		/// Files dropped from outside are added; the list's own items, dragged back onto it, are not.
		/// </summary>
		private void lvItems_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Drags started in lvItems carry RenameItem[] as well as a file drop (see
			// GetDragData). This test refuses them, so only drops from outside get the Copy
			// effect.
			if (e.Data.GetDataPresent(DataFormats.FileDrop) && !e.Data.GetDataPresent(typeof(RenameItem[])))
				e.Effect = DragDropEffects.Copy;
		}

		private void lvItems_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop) && !e.Data.GetDataPresent(typeof(RenameItem[])))
				AddPaths((string[])e.Data.GetData(DataFormats.FileDrop));
		}

		private void lvItems_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			lvItems.DoDragDrop(GetDragData(), DragDropEffects.Copy);
		}

		/// <summary>
		/// The selected items, for the filters' editors (TrimHelper, DropTextBox, FormatTextBox):
		/// the items themselves, the first one's name as text, and their paths as a file drop.
		/// </summary>
		private DataObject GetDragData()
		{
			RenameItem[] items = new RenameItem[lvItems.SelectedItems.Count];
			string[] paths = new string[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = (RenameItem)lvItems.SelectedItems[i].Tag;
				paths[i] = items[i].FullPath;
			}
			DataObject data = new DataObject();
			// Three formats are offered so a target can read whichever it understands: the items,
			// their paths, or the first item's name.
			data.SetData(typeof(RenameItem[]), items);
			data.SetData(DataFormats.FileDrop, paths);
			// With nothing selected, no text format is set.
			if (items.Length > 0)
				data.SetData(typeof(string), items[0].FullName);
			return data;
		}

		private void miAddFiles_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Multiselect = true;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					AddPaths(dlg.FileNames);
			}
		}

		private void miAddFolder_Click(object sender, System.EventArgs e)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				if (dlg.ShowDialog(this) == DialogResult.OK)
					AddPaths(new string[] { dlg.SelectedPath });
			}
		}

		private void miClear_Click(object sender, System.EventArgs e)
		{
			Context.Current.RenameItemList.Clear();
			StartPreview();
		}

		/// <summary>
		/// Computes the new names in the background; the timer shows them when done.
		/// </summary>
		private void StartPreview()
		{
			Context.Current.RenameItemList.StartCalcPreview(true);
			tmrPreview.Start();
		}

		private void tmrPreview_Tick(object sender, System.EventArgs e)
		{
			// While the calculation is still busy the timer keeps running, and the next tick
			// checks again.
			if (Context.Current.RenameItemList.CalcingPreview)
				return;

			tmrPreview.Stop();
			FillItems();
		}

		private void FillItems()
		{
			RenameItemList list = Context.Current.RenameItemList;
			lvItems.BeginUpdate();
			lvItems.Items.Clear();
			foreach (RenameItem ri in list)
			{
				string newName;
				try
				{
					// If reading the new name fails, the exception message is shown in the New
					// Name column instead of stopping the refill.
					newName = ri.GetPropStatus("Basic", "FullName").GetValue(true) as string;
				}
				catch (Exception ex)
				{
					newName = ex.Message;
				}
				ListViewItem lvi = new ListViewItem(new string[] { ri.FullName, newName,
					ri.PreviewError == null ? string.Empty : ri.PreviewError.Desc });
				lvi.Tag = ri;
				lvItems.Items.Add(lvi);
			}
			lvItems.EndUpdate();
			sbpInfo.Text = string.Format("{0} items, {1} to change, {2} with errors",
				list.Count, list.GetChangedCount(), list.GetErrorCount(true));
		}

		private void miApply_Click(object sender, System.EventArgs e)
		{
			RenameItemList list = Context.Current.RenameItemList;
			// Waits without a limit, which blocks the window, so that Apply and the error counts
			// work on a finished preview.
			if (list.CalcingPreview)
				list.WaitForCalc(System.Threading.Timeout.Infinite);

			// The count taken with true is what the prompt calls preview errors. The count taken
			// with false after Apply is what is reported as items that could not be changed.
			int errors = list.GetErrorCount(true);
			if (errors > 0 && MessageBox.Show(this, errors + " items have preview errors and will be skipped. Apply the others?",
				this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			list.Apply();
			try
			{
				// A failure to save the log is reported but does not undo the renames.
				list.UndoLog.Save();
			}
			catch (Exception ex)
			{
				ErrorMessageDlg.Show(this, "Failed to save the log of the session.", ex);
			}
			int failed = list.GetErrorCount(false);
			if (failed > 0)
				MessageBox.Show(this, failed + " items could not be changed; see the log.", this.Text,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			// Recalculates so the list shows the items as they are after renaming.
			StartPreview();
		}

		private string PresetFilter
		{
			// Builds the file dialog filter; with extension xyz it gives "Presets (*.xyz)|*.xyz".
			get { return "Presets (*." + Context.Current.PresetFileExtension + ")|*." + Context.Current.PresetFileExtension; }
		}

		private void miLoadPreset_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = PresetFilter;
				dlg.InitialDirectory = Context.Current.PresetPath;
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				LoadPreset(dlg.FileName);
			}
		}

		/// <summary>
		/// Replaces the applied filters with the preset's, and sorts the list by its fields.
		/// </summary>
		public void LoadPreset(string FileName)
		{
			Preset p = new Preset(FileName);
			try
			{
				p.Load();
			}
			catch (Exception ex)
			{
				ErrorMessageDlg.Show(this, "Cannot load preset " + FileName, ex);
				return;
			}
			// The current filters are replaced only after the preset has loaded, so a failed load
			// leaves them unchanged.
			Context.Current.AppliedFilters.Clear();
			Context.Current.AppliedFilters.AddRange(p.FilterList);
			// A preset without sort fields leaves the list order as it is.
			if (p.SortFields != null)
				Context.Current.RenameItemList.Sort(p.SortFields);
			FillApplied(-1);
		}

		private void miSavePreset_Click(object sender, System.EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = PresetFilter;
				dlg.InitialDirectory = Context.Current.PresetPath;
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;

				Preset p = new Preset(dlg.FileName);
				// Only the filters are stored here; no sort fields are set.
				p.FilterList.AddRange(Context.Current.AppliedFilters);
				try
				{
					p.Save();
				}
				catch (Exception ex)
				{
					ErrorMessageDlg.Show(this, "Cannot save preset " + dlg.FileName, ex);
				}
			}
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
			// The handover message is handled here and never reaches the base handler.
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
			// Arguments are collected per tag, so messages from several copies can interleave
			// without mixing.
			ArrayList args = (ArrayList)mReceived[Tag];
			if (args == null)
			{
				args = new ArrayList();
				// The last builder in each list is always the argument currently being built.
				args.Add(new StringBuilder());
				mReceived[Tag] = args;
			}

			StringBuilder current = (StringBuilder)args[args.Count - 1];
			// The tag ends the transfer: the entry is removed and the last builder is dropped.
			// Example: a, b, 0, c, 0, then the tag, gives builders "ab", "c", "" and returns
			// {"ab", "c"}.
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
		/// Adds the paths that a later copy handed over, and shows the window.
		/// </summary>
		private void OpenParams(string[] Params)
		{
			AddPaths(Params);
			// Brings the window forward after the handed-over paths are added.
			this.Activate();
		}
	}
}
