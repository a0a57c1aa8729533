/*
 * Fills a trim helper text box with a sample value: from the first rename item when a filter
 * starts, or from whatever is dropped onto the box. A drop of rename items reads the filter's
 * target property from the first item. A file drop uses the first path, and any other drop uses
 * plain text. DragEnter accepts these three formats as a copy.
 */
using System.Windows.Forms;
using SeldaVio.MFR.Items;

namespace SeldaVio.MFR.Filters
{
	public sealed class TrimHelper
	{

		#region Private declarations and methods

		/// <summary>
		/// Format name under which arrays of rename items appear in drag data; the true argument
		/// passed with it also allows conversion.
		/// </summary>
		const string cRenameItem = "SeldaVio.MFR.Items.RenameItem[]";
		
		private static bool DragDataIsRenameItem(IDataObject dobj)
		{
			return dobj.GetDataPresent(cRenameItem,true);
		}
		private static IRenameItem[] GetRenameItemDragData(IDataObject dobj)
		{
			return (IRenameItem[]) dobj.GetData(cRenameItem,true);
		}

		#endregion

		#region Base Filter Interface methods used in cases 
		public static void OnTrimHelperDragEnter(DragEventArgs e)
		{
			if (DragDataIsRenameItem(e.Data) || e.Data.GetDataPresent(typeof(string)) || e.Data.GetDataPresent("FileDrop"))
			{
				e.Effect = DragDropEffects.Copy;
			}
		}
		private static void TrimHelperSetItem(Filter f, TextBoxBase tbTrimHelper, IRenameItem ri)
		{
			try
			{
				// Any exception is swallowed, so the box keeps its old text when the value cannot
				// be read.
				tbTrimHelper.Text = (string) ri.GetPropStatus(f.ApplyTarget.PropertyGroupID, f.ApplyTarget.PropertyID).GetValue(false);
			}
			catch {}
		}
		private static void TrimHelperSetItem(TextBoxBase tbTrimHelper, string Text)
		{
			tbTrimHelper.Text = Text;
		}
		public static void OnTrimHelperDragDrop(DragEventArgs e, Filter f, TextBoxBase tbTrimHelper)
		{

			if (DragDataIsRenameItem(e.Data))
			{
				// Only the first dragged item is used.
				IRenameItem ri = GetRenameItemDragData(e.Data)[0];
				TrimHelperSetItem(f,tbTrimHelper,ri);
			}
			else
			{
				// Copy the Text property
				string Text;
				if (e.Data.GetDataPresent("FileDrop"))
				{
					// if FileDrop is in Data set then use that and get only the first file
					Text = ((string[])(e.Data.GetData("FileDrop")))[0];
				}
				else
				{
					Text = (string) e.Data.GetData(typeof(string));
				}
				TrimHelperSetItem(tbTrimHelper, Text);
			}
		}
		public static void OnTrimHelperInit(Filter f, TextBoxBase tbTrimHelper)
		{
			// Set the text in the TrimHelper to be the first Rename Item
			if (f.FilterApplyContext.RenameInfo != null && f.FilterApplyContext.RenameInfo.RenameItemList.Count > 0)
				TrimHelperSetItem(f, tbTrimHelper, f.FilterApplyContext.RenameInfo.RenameItemList.GetItem(0));
		}
		#endregion
	}
}
