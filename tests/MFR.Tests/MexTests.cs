/*
 * Checks the explorer controls without listing any folder: column visibility and order, when
 * filter changes repopulate, linking drive and file explorers, and the marshalled size of the
 * display-name record. LoadedFileExplorer creates the window handle, which puts a FileExplorer
 * into its loaded state; the other tests use controls that never get a handle.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SeldaVio.MEX.Explorer;
using Xunit;
using SortOrder = SeldaVio.MEX.Explorer.SortOrder;

namespace MFR.Tests
{
	// The MEX controls list folders through the Windows shell, which this machine lacks: making a
	// FileExplorer's window marks it loaded, then listing stops at the first shell call (WinForms
	// reports that exception as a thread exception).
	public class MexTests
	{
		private static FileExplorer LoadedFileExplorer()
		{
			FileExplorer fe = new FileExplorer();
			// Reading Handle makes WinForms create the window.
			Assert.NotEqual(IntPtr.Zero, fe.Handle);
			return fe;
		}

		private static string Headers(ListView lv)
		{
			// Joins the headers in their current order; hidden columns are not among them.
			return string.Join(",", lv.Columns.Cast<ColumnHeader>().Select(h => h.Text));
		}

		[Fact]
		public void ColumnsHideAndShowKeepTheirPlaceAndHiddenOnesCannotSort()
		{
			FileExplorer fe = new FileExplorer();
			Columns c = fe.Columns;
			c.SizeColumn.Visible = false;
			c.FileTypeColumn.Visible = false;
			Assert.Equal("Name,Date Modified,Attributes", Headers(fe));
			// The index counts only the visible columns, so Date Modified moves up to 1.
			Assert.Equal(1, c.ModifiedDateColumn.Index);
			Assert.Throws<Exception>(() => c.SizeColumn.SortOrder = SortOrder.Decending);

			c.FileTypeColumn.Visible = true;
			c.SizeColumn.Visible = true;
			// Shown again in the other order, the columns still take back their first places.
			Assert.Equal("Name,Size,Type,Date Modified,Attributes", Headers(fe));
		}

		[Fact]
		public void FilterChangesRepopulateOnlyOnceLoadedAndOnlyWhenChanged()
		{
			FileExplorer fe = new FileExplorer();
			// No window yet, so the change is only stored and nothing throws.
			fe.ExplorerFilter.ShowHiddenItems = true;
			fe = LoadedFileExplorer();
			Exception ex = Assert.Throws<Exception>(() => fe.ExplorerFilter.NonFolderMaskFilter = "*.txt");
			Assert.StartsWith("Failed to populate FileExplorer", ex.Message);
			// Setting the same value again does not repopulate, and the value from the failed call
			// was kept.
			fe.ExplorerFilter.NonFolderMaskFilter = "*.txt";
			Assert.Equal("*.txt", fe.ExplorerFilter.NonFolderMaskFilter);
		}

		[Fact]
		public void SyncLinksRelinksAndUnlinks()
		{
			DriveExplorer de = new DriveExplorer(), de2 = new DriveExplorer();
			FileExplorer fe = LoadedFileExplorer(), fe2 = new FileExplorer();
			de.FileExplorer = fe;
			Assert.Same(fe, de.FileExplorer);

			de.FileExplorer = fe2;
			de2.FileExplorer = fe;
			Assert.Same(fe2, de.FileExplorer);
			Assert.Same(fe, de2.FileExplorer);

			// Unlinking one drive explorer leaves the other one's link in place.
			de.FileExplorer = null;
			Assert.Null(de.FileExplorer);
			Assert.Same(fe, de2.FileExplorer);
		}

		[Fact]
		public void DisplayNameRecordHasTheNativeSize()
		{
			// STRRET: a UINT, then a pointer-aligned union of 260 bytes.
			Type strret = typeof(FileExplorer).Assembly.GetType("SeldaVio.MEX.Utils.Win32.STRRET");
			// 4 bytes, 4 bytes of padding on 64-bit, then 260 bytes gives 268, rounded up to 272;
			// on 32-bit it is 4 + 260 = 264.
			Assert.Equal(IntPtr.Size == 8 ? 272 : 264, System.Runtime.InteropServices.Marshal.SizeOf(strret));
		}
	}
}
