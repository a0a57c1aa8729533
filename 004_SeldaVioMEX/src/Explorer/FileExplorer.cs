using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using SeldaVio.MEX.Utils.Win32;

namespace SeldaVio.MEX.Explorer
{
	/// <summary>
	/// Lists the items of one shell folder, with the columns name, size, type, modified date and
	/// attributes.
	/// </summary>
	public class FileExplorer : ListView
	{
		private const string DateFormatString = "g";
		private PathManager pPathManager;
		private Columns pColumns;
		private ExplorerFilter pExplorerFilter;
		private Column pSortBy;
		private bool pShowFoldersFirst = true;
		private ImageList pSortIcons;
		internal bool Loaded = false;
		internal ExplorerSync ExplorerSync;

		public event EventHandler FolderChanged;

		public FileExplorer()
		{
			View = View.Details;
			// The headers in the order Columns and ExplorerItem.ToListViewItem read them.
			ListViewColumns.Add("Name", 200, HorizontalAlignment.Left);
			ListViewColumns.Add("Size", 80, HorizontalAlignment.Right);
			ListViewColumns.Add("Type", 120, HorizontalAlignment.Left);
			ListViewColumns.Add("Date Modified", 120, HorizontalAlignment.Left);
			ListViewColumns.Add("Attributes", 70, HorizontalAlignment.Left);
			pColumns = new Columns(this);
			pSortBy = pColumns.NameColumn;
			pExplorerFilter = new ExplorerFilter(this);
			pSortIcons = CreateSortIcons();
			ListViewItemSorter = new ExplorerSorter(this);

			pPathManager = new PathManager();
			pPathManager.CurrentFolderChanged += new EventHandler(PathManager_CurrentFolderChanged);

			ExplorerSync = null;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			this.Loaded = true;
			// Rows carry system icon indexes, so the list view draws from the system image lists.
			ShellTools.SetListViewImageLists(this);
			SetSortDirectionIcon();
			// The path manager needs the window handle; setting it picks the first folder, which
			// populates the list and moves a linked drive explorer.
			pPathManager.WindowHandle = Handle;
		}

		internal ListView.ColumnHeaderCollection ListViewColumns
		{
			get{ return base.Columns; }
		}

		internal ListView.ListViewItemCollection ListViewItems
		{
			get{ return base.Items; }
		}

		internal ListView.SelectedListViewItemCollection ListViewSelectedItems
		{
			get{ return base.SelectedItems; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new Columns Columns
		{
			get{ return pColumns; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerFilter ExplorerFilter
		{
			get{ return pExplorerFilter; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Column SortBy
		{
			get{ return pSortBy; }
			set
			{
				if( pSortBy == value )
					return;
				pSortBy = value;
				SetSortDirectionIcon();
				Sort();
			}
		}

		[DefaultValue(true)]
		public bool ShowFoldersFirst
		{
			get{ return pShowFoldersFirst; }
			set
			{
				if( pShowFoldersFirst == value )
					return;
				pShowFoldersFirst = value;
				Sort();
			}
		}

		internal ShellIFolder CurFolder
		{
			get{ return pPathManager.CurrentFolder; }
			set{ pPathManager.CurrentFolder = value; }
		}

		/// <summary>
		/// Arrow up (index 0) and arrow down (index 1) for the header of the sort column.
		/// </summary>
		static ImageList CreateSortIcons()
		{
			ImageList il = new ImageList();
			il.ColorDepth = ColorDepth.Depth32Bit;
			il.ImageSize = new Size(16, 16);
			il.Images.Add(DrawArrow(new Point[]{ new Point(4, 10), new Point(12, 10), new Point(8, 5) }));
			il.Images.Add(DrawArrow(new Point[]{ new Point(4, 6), new Point(12, 6), new Point(8, 11) }));
			return il;
		}

		static Bitmap DrawArrow(Point[] points)
		{
			Bitmap bmp = new Bitmap(16, 16);
			using( Graphics g = Graphics.FromImage(bmp) )
				g.FillPolygon(SystemBrushes.ControlDark, points);
			return bmp;
		}

		/// <summary>
		/// Puts the arrow of SortBy's order on its header and clears it from the others.
		/// </summary>
		internal void SetSortDirectionIcon()
		{
			// Before the handle exists there is no header; OnHandleCreated calls this again.
			if( !IsHandleCreated )
				return;
			IntPtr hHeader = WindowsAPI.SendMessage(Handle, (uint)ListViewMessages.LVM_GETHEADER, 0, 0);
			WindowsAPI.SendMessage(new HandleRef(null, hHeader), (uint)ListViewMessages.HDM_SETIMAGELIST, 0,
				new HandleRef(null, pSortIcons.Handle));
			foreach( ColumnHeader ch in ListViewColumns )
			{
				LVCOLUMN lvc = new LVCOLUMN();
				lvc.mask = (uint)(ListViewMessages.LVCF_FMT | ListViewMessages.LVCF_IMAGE);
				lvc.fmt = ch.TextAlign == HorizontalAlignment.Right ? (int)ListViewMessages.LVCFMT_RIGHT : 0;
				if( pSortBy != null && pSortBy.pCol == ch )
				{
					lvc.fmt |= (int)(ListViewMessages.LVCFMT_IMAGE | ListViewMessages.LVCFMT_BITMAP_ON_RIGHT);
					lvc.iImage = pSortBy.SortOrder == SortOrder.Ascending ? 0 : 1;
				}
				WindowsAPI.SendMessage(Handle, (uint)ListViewMessages.LVM_SETCOLUMN, (uint)ch.Index, ref lvc);
			}
			if( pSortBy != null )
				WindowsAPI.SendMessage(Handle, (uint)ListViewMessages.LVM_SETSELECTEDCOLUMN, (uint)pSortBy.Index, 0);
		}

		/// <summary>
		/// Lists the current folder again with the filter and columns as they are now.
		/// </summary>
		public void Populate()
		{
			// Before the handle exists there is no folder yet; OnHandleCreated lists it.
			if( !Loaded )
				return;
			PopulatorData pd = new PopulatorData();
			pd.FileExplorer = this;
			pd.ParentFolder = CurFolder;
			pd.ExplorerFilter = pExplorerFilter.Clone();
			pd.Columns = pColumns.Clone();
			pd.DateFormatString = DateFormatString;
			pd.View = View;
			EnumChildren(pd);
			if( pd.LastError != null )
				throw new Exception("Failed to populate FileExplorer: " + pd.LastError.Message, pd.LastError);

			BeginUpdate();
			ListViewItems.Clear();
			foreach( ListViewItem lvi in pd.Items )
				ListViewItems.Add(lvi);
			EndUpdate();
			Sort();
		}

		static void EnumChildren(PopulatorData pd)
		{
			// Failures are recorded in LastError instead of being thrown to the caller.
			try
			{
				pd.Items = new ArrayList();
				// The desktop is the root and has no ".." row.
				if( pd.ExplorerFilter.ShowFolderUp && !pd.ParentFolder.IsDesktopFolder() )
					pd.Items.Add(new ExplorerItem(pd.ParentFolder).ToListViewItem(pd.ParentFolder.GetSystemIconIndex()));
				foreach( ExplorerItem item in pd.ParentFolder.Children(pd.ExplorerFilter.GetShellItemFilter()) )
				{
					if( !pd.ExplorerFilter.ExplorerItemPassedFilter(item) )
						continue;
					// Only the details view shows the other columns.
					if( pd.View == View.Details )
						pd.Items.Add(item.ToListViewItem(pd.Columns, pd.DateFormatString));
					else
						pd.Items.Add(item.ToListViewItem());
				}
			}
			catch( Exception e )
			{
				pd.LastError = e;
			}
		}

		protected override void OnColumnClick(ColumnClickEventArgs e)
		{
			Column col = pColumns.GetColumn(ListViewColumns[e.Column]);
			// A click on the sort column flips its order; another column sorts in the order it
			// kept from before.
			if( SortBy == col )
				col.SortOrder = col.SortOrder == SortOrder.Ascending ? SortOrder.Decending : SortOrder.Ascending;
			else
				SortBy = col;
			base.OnColumnClick(e);
		}

		private void OnFolderChangedEvent()
		{
			if( FolderChanged != null )
				FolderChanged(this, EventArgs.Empty);
		}

		private void PathManager_CurrentFolderChanged(object sender, EventArgs e)
		{
			Populate();
			OnFolderChangedEvent();
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
				pSortIcons.Dispose();
			base.Dispose(disposing);
		}
	}
}
