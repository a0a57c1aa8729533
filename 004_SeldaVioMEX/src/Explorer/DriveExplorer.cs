/*
 * Shows shell folders in an owner-drawn drop-down list: the desktop tree with My Computer
 * expanded, plus the chain of folders down to the current one. Folder changes go through a
 * PathManager, and its CurrentFolderChanged event calls MoveToFolder. MoveToFolder drops earlier
 * temporary rows, inserts indented rows for each ancestor missing below the nearest listed folder,
 * and selects the target. The list is built only once the window handle exists, by running
 * DriveExplorerPopulatorThread directly and copying its rows in. In design mode with
 * PopulateInDesignMode off, a single placeholder row is shown instead. Typing a printable key
 * opens a borderless TextBox over the edit area, and its text is applied as Path on Enter.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using SeldaVio.MEX.Utils.Win32;
using SeldaVio.MEX.Utils.Text;
using System.IO;

namespace SeldaVio.MEX.Explorer
{

	public class DriveExplorer : ComboBox
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// System small-icon image list handle, fetched in PopulatorThreadEnded and drawn from in
		/// OnDrawItem by each row's IconIndex.
		/// </summary>
		private IntPtr hImageList;
		/// <summary>
		/// Pixels added per tree level; passed to the populator and used when MoveToFolder indents
		/// inserted rows.
		/// </summary>
		private int pIndentSize;
		/// <summary>
		/// Row layout: the icon starts at pBaseOffset plus the row indent, and the text follows
		/// after pIconWidth and pIconTextGap.
		/// </summary>
		private int pBaseOffset = 4;
		private int pIconWidth = 16;
		private int pIconTextGap = 2;
		private PathManager pPathManager;
		private bool mPopulateInDesignMode = true;
		private DriveExplorerPopulatorThread mPopulatorThread;
		/// <summary>
		/// Set once the handle exists; PopulateInDesignMode rebuilds the list only after that.
		/// </summary>
		internal bool Loaded = false;
		internal ExplorerSync ExplorerSync;
		/// <summary>
		/// Overlay edit box created on a printable key press and disposed when editing ends.
		/// </summary>
		private TextBox mTextBox = null;

		public event EventHandler FolderChanged;

		public DriveExplorer()
		{
			InitializeComponent();
			// Clears these styles so the native combo box paints itself, with rows supplied
			// through OnDrawItem.
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, false);

			// Set default style into combo for client (like AddressBar)
			theComboBox.DrawMode = DrawMode.OwnerDrawFixed;
			theComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

			pIndentSize = 10;
			pPathManager = new PathManager();
			// Folder changes made on the PathManager reach the list through this subscription.
			pPathManager.CurrentFolderChanged += new EventHandler(PathManager_CurrentFolderChanged);

			ExplorerSync = null;
		}

		void InitializeComponent()
		{
			DropDownWidth = 120;
			ItemHeight = 16;
			MaxDropDownItems = 12;
			Size = new System.Drawing.Size(200, 22);

			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DriveExplorer_KeyPress);
		}

		/// <summary>
		/// The list is built here because the shell folder lookups take Handle; ExplorerSync runs
		/// only after the list is filled.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			this.Loaded = true;
			this.InitializeList();
			pPathManager.WindowHandle = Handle;
			if (ExplorerSync != null)
			{
				ExplorerSync.SyncByFileEx();
			}
		}

		/// <summary>
		/// Returns null until an ExplorerSync is attached; the setter hands the pairing to
		/// ExplorerSync.Sync.
		/// </summary>
		public FileExplorer FileExplorer
		{
			get
			{
				if (ExplorerSync == null)
				{
					return null;
				}
				else
				{
					return ExplorerSync.FileExplorer;
				}
			}
			set
			{
				ExplorerSync.Sync(value, this);
			}
		}

		/// <summary>
		/// Walks up the parent chain, so a child of a form in the designer counts as in design mode
		/// even without a site of its own.
		/// </summary>
		internal bool IsDesignMode()
		{
			Control ctrl = this;

			while (ctrl != null)
			{
				if (ctrl.Site != null && ctrl.Site.DesignMode == true)
				{
					return true;
				}
				ctrl = ctrl.Parent;
			}
			return false;
		}

		public bool PopulateInDesignMode
		{
			get
			{
				return mPopulateInDesignMode;
			}
			// After load, changing the flag rebuilds the list and restores the previous folder,
			// because InitializeList resets CurFolder to the desktop.
			set
			{
				mPopulateInDesignMode = value;
				if (Loaded)
				{
					ShellIFolder tempFolder = CurFolder;
					InitializeList();
					CurFolder = tempFolder;
				}
			}
		}

		private bool DesignModeEmpty
		{
			get
			{
				return (IsDesignMode() && PopulateInDesignMode == false);
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			/// Purpose: Draw a row in the drop-down list of the combo box
			if (e.Index == -1)
			{
				return;
			}

			string buf;
			DriveExplorerItem item = (DriveExplorerItem)(Items[e.Index]);

			// Because Address bar and drivers list have the same code, we should
			// Determine if we want to draw a normal row (in the drop-down list),
			// Or if we want to draw the address bar combo box.
			if (e.State.Equals(e.State | DrawItemState.ComboBoxEdit))
			{
				buf = item.DisplayName;
			}
			else
			{
				buf = item.AddressBarName;
			}

			// Drop-down rows use the tree indent; the edit portion is drawn flush left at indent
			// zero.
			int offset = item.Indent;
			int index = item.IconIndex;
			if (e.State.Equals(e.State | DrawItemState.ComboBoxEdit))
			{
				offset = 0;
			}

			// Example: indent 20 puts the icon at x2 = 4 + 20 = 24 and the text at x = 24 + 16 + 2
			// = 42; in the edit portion the text starts at 22.
			int x = pBaseOffset + offset + pIconWidth + pIconTextGap;
			int x2 = pBaseOffset + offset;
			int width = TextUtil.GetTextSize(e.Graphics, buf, e.Font).Width;

			// Centers the text vertically with integer division, so a 16-pixel row with a 13-pixel
			// font gives 1.
			int half_space = (e.Bounds.Height - e.Font.Height) / 2;
			// The whole row is cleared to the control color first; only the area behind the text
			// then gets the state color, so a highlight covers the label and not the icon.
			e.Graphics.FillRectangle(new SolidBrush(this.BackColor), new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
			if (this.BackColor != e.BackColor)
			{
				//if drawing on previous backcolor item
				e.Graphics.FillRectangle(new SolidBrush(e.BackColor), new Rectangle(x, e.Bounds.Y + half_space, width + 5, e.Bounds.Height - half_space));
			}
			e.Graphics.DrawString(buf, e.Font, new SolidBrush(e.ForeColor), new Point(x, e.Bounds.Y + half_space));
			ImageListDrawFlags flags;
			uint color, Mcolor;
			// For a selected row, ILD_BLEND50 blends the icon with the foreground color passed,
			// here black.
			if (e.State.Equals(e.State | DrawItemState.Selected))
			{
				flags = ImageListDrawFlags.ILD_BLEND50;
				color = 0xff;
				Mcolor = (uint)Color.Black.ToArgb();
			}
			else
			{
				flags = ImageListDrawFlags.ILD_NORMAL;
				color = 0xff;
				Mcolor = (uint)e.ForeColor.ToArgb();
			}
			IntPtr h;
			// While the design-mode placeholder is shown there is no folder (icon index -1), so no
			// icon is drawn.
			if (!DesignModeEmpty)
			{
				h = e.Graphics.GetHdc();
				WindowsAPI.ImageList_DrawEx(hImageList, index, h, x2, e.Bounds.Y, 0, 0, color, Mcolor, flags);
				e.Graphics.ReleaseHdc(h);
			}
		}

		public string Path
		{
			get
			{
				return pPathManager.Path;
			}
			set
			{
				pPathManager.Path = value;
			}
		}

		public string PathID
		{
			get
			{
				return pPathManager.PathID;
			}
			set
			{
				pPathManager.PathID = value;
			}
		}

		/// <summary>
		/// Setting this is how MoveToSpecialFolder, BackDir and the selection handler navigate.
		/// </summary>
		internal ShellIFolder CurFolder
		{
			get
			{
				return pPathManager.CurrentFolder;
			}
			set
			{
				pPathManager.CurrentFolder = value;
			}
		}

		private void OnFolderChangedEvent()
		{
			if (FolderChanged != null)
			{
				FolderChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Climbs from folder through its parents until one is already listed, collecting each
		/// missing folder as a temporary row, target first. Example: the nearest listed ancestor is
		/// at index 3 with indent 10 and the target is two levels below it; level becomes 2, the
		/// target is inserted at 4 with indent 30, then its parent at 4 with indent 20, pushing the
		/// target to 5.
		/// </summary>
		private void MoveToFolder(ShellIFolder folder)
		{
			// With no rows there is nothing to anchor inserted rows to.
			if (Items.Count == 0)
			{
				return;
			}

			ArrayList temp_items = new ArrayList();
			int idx = 0;
			int level = 0;
			int indent;
			DriveExplorerItem item;

			BeginUpdate();
			// Rows from the previous move are dropped first, so only populator rows remain and
			// their Index fields match their positions.
			RemoveTemporaryItems();

			while (true)
			{
				item = FindInList(folder.MyAbsIDL);
				if (item != null)
				{
					// We have found the component
					idx = item.Index + 1;
					// This is the indent the deepest missing folder needs: the ancestor's indent
					// plus one step per level climbed.
					indent = item.Indent + (pIndentSize * level);
					break;
				}

				temp_items.Add(new DriveExplorerItem(folder, 0, 0, false));
				level += 1;
				folder = folder.GetParentShellFolder();
			}

			foreach (DriveExplorerItem tmp_item in temp_items)
			{
				tmp_item.Indent = indent;
				indent -= pIndentSize;
				// Inserting each at the same idx places later, shallower folders above earlier
				// ones, so the rows end in parent-to-child order.
				Items.Insert(idx, tmp_item);
			}

			EndUpdate();
			// With nothing inserted the folder was already listed, so the found row itself is
			// selected.
			if (temp_items.Count != 0)
			{
				SelectedItem = (DriveExplorerItem)temp_items[0];
			}
			else
			{
				SelectedItem = item;
			}
		}

		public ExplorerItem CurrentFolder
		{
			get
			{
				return CurFolder;
			}
		}

		/// <summary>
		/// Iterates backwards so a removal does not shift rows not yet checked.
		/// </summary>
		void RemoveTemporaryItems()
		{
			for (int i = Items.Count - 1; i >= 0; i--)
			{
				if (((DriveExplorerItem)Items[i]).Permanent == false)
				{
					Items.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Linear search by absolute ID list, returning the first matching row or null.
		/// </summary>
		DriveExplorerItem FindInList(ShellIDList idl)
		{
			foreach (DriveExplorerItem tmp_item in Items)
			{
				if (ShellIDList.CompareIDLs(idl, tmp_item.Folder.MyAbsIDL))
				{
					return tmp_item;
				}
			}
			return null;
		}

		/// <summary>
		/// With design-mode population off, the list holds only the placeholder row. Otherwise the
		/// desktop becomes current and the populator runs directly on this thread.
		/// PopulatorThreadEnded then fills the rows and moves to the current folder.
		/// </summary>
		void InitializeList()
		{
			if (DesignModeEmpty)
			{
				theComboBox.Items.Clear();
				Items.Add(new DriveExplorerItem(null, 0));
				SelectedIndex = 0;
			}
			else
			{
				CurFolder = ShellIFolder.FromDesktop(Handle);
				mPopulatorThread = new DriveExplorerPopulatorThread();
				mPopulatorThread.DriveExplorer = this;
				mPopulatorThread.IndentSize = pIndentSize;
				// ExpandedFolders[0] is the root the populator starts from.
				mPopulatorThread.ExpandedFolders = new ShellIFolder[] {ShellIFolder.FromDesktop(Handle),ShellIFolder.FromSpecialFolder(Handle, SpecialFolder.MyComputer)};
				mPopulatorThread.ThreadStartPoint();
				PopulatorThreadEnded();
				mPopulatorThread = null;
			}
		}

		public void MoveToSpecialFolder(SpecialFolder SpecialFolder)
		{
			CurFolder = ShellIFolder.FromSpecialFolder(Handle, SpecialFolder);
		}

		/// <summary>
		/// Moves to the parent of the current folder through the PathManager.
		/// </summary>
		public void BackDir()
		{
			CurFolder = CurFolder.GetParentShellFolder();
		}

		/// <summary>
		/// Selection changes while the list is open are ignored, so they neither navigate nor raise
		/// the base event.
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (DesignModeEmpty)
			{
				return;
			}
			if (DroppedDown == true)
			{
				return;
			}
            CurFolder = ((DriveExplorerItem)SelectedItem).Folder;
            base.OnSelectedIndexChanged(e);
		}


		internal ComboBox theComboBox
		{
			get
			{
				/// Function: Returns itself.
				/// 
				/// Purpose: Is useful for designers and other code that may
				///    want to pass back the combo box (theComboBox) instead
				///    itself (Me).
				///    
				return this;
			}
		}

		#region " Events/properties hidden from the designer and Code Editor "

		/// <summary>
		/// These members shadow ComboBox members with read-only versions hidden from the designer
		/// and code editor, so callers cannot set them through this type. Internal code reaches the
		/// real members through theComboBox.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new string DisplayMember
		{
			get
			{
				return theComboBox.DisplayMember;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new Object DataSource
		{
			get
			{
				return theComboBox.DataSource;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new DrawMode DrawMode
		{
			get
			{
				return theComboBox.DrawMode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new ComboBoxStyle DropDownStyle
		{
			get
			{
				return theComboBox.DropDownStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new ComboBox.ObjectCollection Items
		{
			get
			{
				return theComboBox.Items;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new int MaxLength
		{
			get
			{
				return theComboBox.MaxLength;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new bool Sorted
		{
			get
			{
				return theComboBox.Sorted;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new string Text
		{
			get
			{
				return theComboBox.Text;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new string ValueMember
		{
			get
			{
				return theComboBox.ValueMember;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler BackgroundImageChanged;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler BindingContextChanged;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler DataSourceChanged;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler DisplayMemberChanged;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler TextChanged;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler ValueMemberChanged;

		private void dummy()
		{
			BackgroundImageChanged(this, new System.EventArgs());
			BindingContextChanged(this, new System.EventArgs());
			DataSourceChanged(this, new System.EventArgs());
			TextChanged(this, new System.EventArgs());
			ValueMemberChanged(this, new System.EventArgs());

			DisplayMemberChanged += DummyEvent;
		}

		void DummyEvent(object o, EventArgs e)
		{
		}
		#endregion

        /// <summary>
        /// Any character at or above space opens an overlay TextBox seeded with that character,
        /// with the caret after it, for typing a path.
        /// </summary>
        private void DriveExplorer_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            string s = e.KeyChar.ToString();

            if (((int)(e.KeyChar)) >= ((int)(' ')) && s.Length != 0)
            {
                e.Handled = true;
                // if dropped down close combo dropdown list
                if (this.DroppedDown)
                {
                    this.DroppedDown = false;
                }
                // initialize textbox
                this.mTextBox = new TextBox();

                this.mTextBox.Parent = this;
                this.mTextBox.AutoSize = false;
                this.mTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
                // A left edge of 22 equals pBaseOffset + pIconWidth + pIconTextGap, where the edit
                // portion draws its text; the box leaves 20 pixels uncovered on the right.
                this.mTextBox.Bounds = new System.Drawing.Rectangle(22, 4, this.Width - 42, this.Height - 7);
                this.mTextBox.BringToFront();
                this.mTextBox.Focus();
                this.mTextBox.Text = e.KeyChar.ToString();
                this.mTextBox.Select(this.mTextBox.Text.Length, 0);

                // Enter and Escape end editing in the KeyDown handler; losing focus ends it in
                // Leave.
                this.mTextBox.KeyDown += DriveExplorerTextBox_KeyDown;
                this.mTextBox.KeyPress += DriveExplorerTextBox_KeyPress;
                this.mTextBox.Leave += DriveExplorerTextBox_Leave;
            }
        }

        private void DriveExplorerTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // KeyDown has already acted on Enter, so it is marked handled here and the TextBox
            // processes it no further.
            if (e.KeyChar == (char)Keys.Enter)
            {
                e.Handled = true;
            }
        }

        private void DriveExplorerTextBox_Leave(object o, EventArgs e)
        {
            // Detaches and disposes the overlay, then returns focus to the combo box.
            this.mTextBox.Parent = null;
            this.mTextBox.Dispose();
            this.mTextBox = null;
            this.Focus();
        }

        /// <summary>
        /// Enter applies the text as Path, and any exception from that is swallowed. Escape
        /// discards the text.
        /// </summary>
        private void DriveExplorerTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Enter)
            {
                TextBox txt = (TextBox)sender;
                if (e.KeyCode == Keys.Enter)
                {
                    try
                    {
                        this.Path = txt.Text;

                        
                    }
                    catch
                    {

                    }
                }
                // Leave is unhooked before the box is detached, so removing it does not also run
                // the Leave handler.
                txt.Leave -= DriveExplorerTextBox_Leave;
                txt.Parent = null;
                txt.Dispose();
            }
        }

		/// <summary>
		/// If the populator finished, its rows are copied in within one update; otherwise its
		/// exception is shown in a message box. Both cases fetch the icon list and move to the
		/// current folder, and MoveToFolder returns at once if the list has no rows.
		/// </summary>
		private void PopulatorThreadEnded()
		{
			if (mPopulatorThread.Status == PopulatorThreadStatus.Done)
			{
				BeginUpdate();
				Items.Clear();
				foreach (DriveExplorerItem tmp_item in mPopulatorThread.Items)
				{
					Items.Add(tmp_item);
				}
				EndUpdate();
			}
			else
			{
				MessageBox.Show("Failed to populate DriveExplorer: " + mPopulatorThread.LastError.ToString());
			}

			hImageList = ShellTools.GetSystemImageListHandle(ShellFileInfoFlags.SHGFI_SMALLICON);
			MoveToFolder(CurFolder);
		}

		/// <summary>
		/// Runs on every PathManager folder change. If MoveToFolder throws, the previous folder is
		/// restored; FolderChanged is raised either way, also in design mode.
		/// </summary>
		private void PathManager_CurrentFolderChanged(System.Object sender, System.EventArgs e)
		{
			if (!DesignModeEmpty)
			{
				try
				{
					MoveToFolder(CurFolder);
				}
				catch
				{
					CurFolder = pPathManager.PreviousFolder;
				}
			}
			OnFolderChangedEvent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
