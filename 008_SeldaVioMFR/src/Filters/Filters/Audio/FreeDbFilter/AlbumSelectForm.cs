/*
 * Shows a dialog listing freedb album entries so the user can pick one. The array constructor
 * keeps the caller's array, adds one row per entry, tags each row with its entry and preselects
 * the first row. SelectedCd then reads the choice back from the selected row's tag after OK or a
 * double-click. Clicking a column header sorts that same array and rebuilds every row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Freedb;

namespace SeldaVio.MFR.Filters.Filters.Audio.FreeDbFilter
{
  public class AlbumSelectForm : System.Windows.Forms.Form
  {
		#region Window Declarations

		private System.Windows.Forms.ListView lvSelect;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ColumnHeader chArtist;
		private System.Windows.Forms.ColumnHeader chTitle;
		private System.Windows.Forms.ColumnHeader chYear;
		private System.Windows.Forms.ColumnHeader chGenre;
		
		private System.ComponentModel.Container components = null;
		
		#endregion

		#region Member Variables

    /// <summary>
    /// This is the caller's own array, not a copy, so sorting by column reorders it for the caller
    /// as well.
    /// </summary>
    private Freedb.CDEntry[] infos;

		#endregion

		#region Constructor

    public AlbumSelectForm()
		{
			InitializeComponent();
		}
    /// <summary>
    /// The array must hold at least one entry, because Populate selects row 0 unconditionally.
    /// </summary>
    public AlbumSelectForm(Freedb.CDEntry[] CdInfos) : this()
    {
        infos = CdInfos;
        Populate();
    }
		#endregion

		#region Windows Generated Wrapper

		private void InitializeComponent()
		{
			this.lvSelect = new System.Windows.Forms.ListView();
			this.chArtist = new System.Windows.Forms.ColumnHeader();
			this.chTitle = new System.Windows.Forms.ColumnHeader();
			this.chGenre = new System.Windows.Forms.ColumnHeader();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.chYear = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lvSelect
			// 
			this.lvSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lvSelect.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chArtist,
            this.chTitle,
            this.chYear,
            this.chGenre});
			this.lvSelect.FullRowSelect = true;
			this.lvSelect.Location = new System.Drawing.Point(8, 8);
			this.lvSelect.MultiSelect = false;
			this.lvSelect.Name = "lvSelect";
			this.lvSelect.Size = new System.Drawing.Size(552, 276);
			this.lvSelect.TabIndex = 0;
			this.lvSelect.UseCompatibleStateImageBehavior = false;
			this.lvSelect.View = System.Windows.Forms.View.Details;
			this.lvSelect.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvSelect_ColumnClick);
			this.lvSelect.DoubleClick += new System.EventHandler(this.lvSelect_DoubleClick);
			// 
			// chArtist
			// 
			this.chArtist.Text = "Artist";
			this.chArtist.Width = 136;
			// 
			// chTitle
			// 
			this.chTitle.Text = "Album";
			this.chTitle.Width = 181;
			// 
			// chGenre
			// 
			this.chGenre.DisplayIndex = 2;
			this.chGenre.Text = "Category";
			this.chGenre.Width = 75;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(202, 292);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(290, 292);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			// 
			// chYear
			// 
			this.chYear.DisplayIndex = 3;
			this.chYear.Text = "Year";
			// 
			// AlbumSelectForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(572, 322);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lvSelect);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "AlbumSelectForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Album Select";
			this.ResumeLayout(false);

    }
    #endregion

		#region Properties

    /// <summary>
    /// Works only while a row is selected. MultiSelect is off, so there is at most one, and the
    /// preselected first row covers an OK with no click.
    /// </summary>
    public Freedb.CDEntry SelectedCd
		{
			get { return (CDEntry) lvSelect.SelectedItems[0].Tag; }
		}
		
		#endregion

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#endregion

		#region Event Handlers

    private void Populate()
    {
        // Subitems follow the Columns order Title, Year, Genre, so Year fills column index 2 even
        // though DisplayIndex shows Category before Year.
        foreach (CDEntry cd in infos)
        {
            ListViewItem lvi = new ListViewItem();

            lvi.Text = cd.Artist;
            lvi.SubItems.Add(cd.Title);
            lvi.SubItems.Add(cd.Year);
            lvi.SubItems.Add(cd.Genre);

            lvi.Tag = cd;
            lvSelect.Items.Add(lvi);
        }
        lvSelect.Items[0].Selected = true;
    }
    private void lvSelect_DoubleClick(object sender, System.EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void lvSelect_ColumnClick(object sender, ColumnClickEventArgs e)
    {
        Comparison<CDEntry> cmp;

        // e.Column is the index in Columns, not the display position, and any index other than
        // artist, title or year falls through to the genre comparer.
        if (e.Column == chArtist.Index)
        {
            cmp = delegate(CDEntry cd1, CDEntry cd2)
                   {
                       return string.Compare(cd1.Artist, cd2.Artist);
                   };
        }
        else if (e.Column == chTitle.Index)
        {
            cmp = delegate(CDEntry cd1, CDEntry cd2)
                   {
                       return string.Compare(cd1.Title, cd2.Title);
                   };
        }
        else if (e.Column == chYear.Index)
        {
            // Years compare as text, so "1000" sorts before "999". Sorting is always ascending, so
            // clicking the same header again gives the same order.
            cmp = delegate(CDEntry cd1, CDEntry cd2)
                   {
                       return string.Compare(cd1.Year, cd2.Year);
                   };
        }
        else
        {
            cmp = delegate(CDEntry cd1, CDEntry cd2)
                   {
                       return string.Compare(cd1.Genre, cd2.Genre);
                   };
        }

        Array.Sort(infos, cmp);
        // Clearing first keeps entries from being listed twice, and Populate reselects the first
        // row of the new order.
        lvSelect.Items.Clear();
        Populate();

    }
	#endregion
	}
}
