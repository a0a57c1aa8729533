/*
 * Column wraps one list view header of a FileExplorer and adds a sort order and a visible flag.
 * Hiding a column removes its header from the explorer's header collection; showing it puts the
 * header back at a place worked out from its saved construction position. Either change is
 * followed by Populate, so the rows are rebuilt. Columns creates one Column for each header that
 * exists at construction time, maps a header back to its wrapper, and exposes fixed slots by array
 * position. Changing a sort order re-sorts the list only when that column is the explorer's
 * current sort column.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SeldaVio.MEX.Explorer
{

	[TypeConverter(typeof(ExpandableObjectConverter))] public class Column
	{
		/// <summary>
		/// The wrapped header. A clone keeps the same header, so Text or Width set through a clone
		/// changes the shared header.
		/// </summary>
		internal System.Windows.Forms.ColumnHeader pCol;
		SortOrder pSortOrder;
		bool pVisible;
		FileExplorer pExplorer;
		/// <summary>
		/// Position saved at construction. Index reads the header's live position, which shifts as
		/// other columns hide; this value stays fixed and is used to reinsert the header.
		/// </summary>
		int pIndex;

		internal Column Clone()
		{
			// Only the flags and the saved position are copied as values; the header and the
			// explorer are shared with the original.
			Column col = new Column(this.pCol);
			col.pSortOrder = this.pSortOrder;
			col.pVisible = this.pVisible;
			col.pExplorer = this.pExplorer;
			col.pIndex = this.pIndex;

			return col;
		}

		internal Column(System.Windows.Forms.ColumnHeader col)
		{
			this.pCol = col;
			this.pSortOrder = SortOrder.Ascending;
			// The header must already belong to a FileExplorer's list view, because a list view of
			// another type makes this cast throw.
			this.pExplorer = (FileExplorer) col.ListView;
			this.pVisible = true;
			this.pIndex = this.pCol.Index;
		}

		public string Text
		{
			get{ return this.pCol.Text; }
			set{ this.pCol.Text = value; }
		}
		public int Width
		{
			get{ return this.pCol.Width; }
			set{ this.pCol.Width = value; }
		}
		public SortOrder SortOrder
		{
			get{ return this.pSortOrder; }
			set
			{
				// A sort order can be set only while the column is shown; on a hidden column the
				// setter throws.
				if( !this.Visible )
					throw new Exception("Column is Hidden");
				if( this.pSortOrder == value )
					return;
				this.pSortOrder = value;
				// Other columns only store their order, and it takes effect once they become the
				// sort column.
				if( this.pExplorer.SortBy == this )
				{
					this.pExplorer.SetSortDirectionIcon();
					this.pExplorer.Sort();
				}
			}
		}
		public int Index
		{
			get{ return this.pCol.Index; }
		}
		public bool Visible
		{
			get{ return this.pVisible; }
			set
			{
				if( this.pVisible == value )
					return;
				this.pVisible = value;
				if( !this.pVisible )
					this.pExplorer.ListViewColumns.Remove(this.pCol);
				else
				{
					// The header goes after the shown headers whose saved position comes before its
					// own, so the order stays that of construction whatever else is hidden.
					int pos = 0;
					// Example: columns saved at 0 to 4, with 1 and 2 hidden. Showing 2 counts only
					// the shown header saved at 0, so pos is 1 and the header goes before 3 and 4.
					// GetColumn throws if a shown header has no wrapper.
					foreach( System.Windows.Forms.ColumnHeader ch in this.pExplorer.ListViewColumns )
						if( this.pExplorer.Columns.GetColumn(ch).pIndex < this.pIndex )
							pos++;
					this.pExplorer.ListViewColumns.Insert(pos, this.pCol);
				}
				// Repopulating is needed because rows carry sub-items only for visible columns.
				this.pExplorer.Populate();
			}
		}

	}

	[TypeConverter(typeof(ExpandableObjectConverter))] public class Columns
	{
		FileExplorer Explorer;
		/// <summary>
		/// Ordered by header position at construction; the named slot properties depend on that
		/// order.
		/// </summary>
		Column[] Cols;

		internal Columns Clone()
		{
			Columns cols = new Columns(this.Explorer);
			cols.Cols = new Column[this.Cols.Length];
			int i = 0;
			foreach( Column col in this.Cols )
				cols.Cols[i++] = col.Clone();
			return cols;
		}

		internal Columns(FileExplorer Explorer)
		{
			this.Explorer = Explorer;
			// The header count at construction fixes the array length, so headers added later are
			// unknown to GetColumn.
			Cols = new Column[this.Explorer.ListViewColumns.Count];
			for( int i = 0; i < this.Explorer.ListViewColumns.Count; i++ )
				Cols[i] = new Column(Explorer.ListViewColumns[i]);
		}
		internal Column GetColumn(System.Windows.Forms.ColumnHeader ch)
		{
			foreach( Column col in this.Cols )
				if( col.pCol == ch )
					return col;
			throw new Exception("Column not found");
		}
		public Column GetColumnByIndex(int index)
		{
			// Valid indexes run from 0 to Length - 1; any other value throws.
			if( index < 0 || index > this.Cols.Length - 1)
				throw new Exception("Column not found");
			return this.Cols[index];
		}

		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Column NameColumn
		{
			// Slots are fixed: name 0, size 1, type 2, modified date 3, attributes 4. With fewer
			// than five headers at construction, the higher slots throw when read.
			get{ return this.Cols[0]; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Column SizeColumn
		{
			get{ return this.Cols[1]; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Column FileTypeColumn
		{
			get{ return this.Cols[2]; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Column AttributsColumn
		{
			// Attributes come from slot 4 and the date from slot 3, which is the reverse of the
			// order these properties are declared in.
			get{ return this.Cols[4]; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Column ModifiedDateColumn
		{
			get{ return this.Cols[3]; }
		}
	}
}
