/*
 * Lets the user pick one CDEntry from a details list view. The constructor that takes entries
 * fills the rows and preselects the first one. A double-click or OK closes the dialog with OK, and
 * SelectedCd then reads the chosen entry from that row's Tag. Clicking a column header sorts the
 * shared entries array by that column's text and rebuilds the rows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Freedb;
using System.Collections.Generic;

namespace SeldaVio.MFR.Filters
{
	public class AlbumSelectForm : Form
	{
		readonly CDEntry[] infos;
		Button btnCancel;
		Button btnOK;
		ColumnHeader chArtist;
		ColumnHeader chGenre;
		ColumnHeader chTitle;
		ColumnHeader chYear;
		readonly Container components;
		ListView lvSelect;

		public AlbumSelectForm()
		{
			InitializeComponent();
		}

		public AlbumSelectForm(CDEntry[] CdInfos) : this()
		{
			infos = CdInfos;
			Populate();
		}

		/// <summary>
		/// This reads the Tag of the first selected row, so a row must be selected; MultiSelect is
		/// off, so there is at most one.
		/// </summary>
		public CDEntry SelectedCd => (CDEntry) lvSelect.SelectedItems[0].Tag;

		void Populate()
		{
			foreach (var t in infos)
			{
				var item = new ListViewItem {Text = t.Artist};
				item.SubItems.Add(t.Title);
				item.SubItems.Add(t.Year);
				item.SubItems.Add(t.Genre);
				item.Tag = t;
				lvSelect.Items.Add(item);
			}
			// Preselecting the first row gives SelectedCd a value, and it needs at least one
			// entry.
			lvSelect.Items[0].Selected = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void lvSelect_DoubleClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

        void lvSelect_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            Comparison<CDEntry> cmp;
            if (e.Column == chArtist.Index)
            {
                cmp = (cd1, cd2) => string.Compare(cd1.Artist, cd2.Artist);
            }
            else if (e.Column == chTitle.Index)
            {
                cmp = (cd1, cd2) => string.Compare(cd1.Title, cd2.Title);
            }
            else if (e.Column == chYear.Index)
            {
                cmp = (cd1, cd2) => string.Compare(cd1.Year, cd2.Year);
            }
            else
            {
                cmp = (cd1, cd2) => string.Compare(cd1.Genre, cd2.Genre);
            }

            // Because infos is sorted in place and then repopulated, row order follows the array
            // and the first row is selected again.
            Array.Sort(infos, cmp);
            lvSelect.Items.Clear();
            Populate();
        }

		void InitializeComponent()
		{
			lvSelect = new ListView();
			chArtist = new ColumnHeader();
			chTitle = new ColumnHeader();
			chGenre = new ColumnHeader();
			btnOK = new Button();
			btnCancel = new Button();
			chYear = new ColumnHeader();
			SuspendLayout();
			lvSelect.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			lvSelect.Columns.AddRange(new[] {chArtist, chTitle, chYear, chGenre});
			lvSelect.FullRowSelect = true;
			lvSelect.Location = new Point(8, 8);
			lvSelect.MultiSelect = false;
			lvSelect.Name = "lvSelect";
			lvSelect.Size = new Size(552, 276);
			lvSelect.TabIndex = 0;
			lvSelect.UseCompatibleStateImageBehavior = false;
			lvSelect.View = View.Details;
			lvSelect.ColumnClick += lvSelect_ColumnClick;
			lvSelect.DoubleClick += lvSelect_DoubleClick;
			chArtist.Text = "Artist";
			chArtist.Width = 136;
			chTitle.Text = "Album";
			chTitle.Width = 181;
			chGenre.DisplayIndex = 2;
			chGenre.Text = "Category";
			chGenre.Width = 75;
			btnOK.Anchor = AnchorStyles.Bottom;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.FlatStyle = FlatStyle.System;
			btnOK.Location = new Point(202, 292);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 1;
			btnOK.Text = "&OK";
			btnCancel.Anchor = AnchorStyles.Bottom;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.FlatStyle = FlatStyle.System;
			btnCancel.Location = new Point(290, 292);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 23);
			btnCancel.TabIndex = 2;
			btnCancel.Text = "&Cancel";
			chYear.DisplayIndex = 3;
			chYear.Text = "Year";
			AcceptButton = btnOK;
			AutoScaleBaseSize = new Size(5, 13);
			CancelButton = btnCancel;
			ClientSize = new Size(572, 322);
			Controls.Add(btnCancel);
			Controls.Add(btnOK);
			Controls.Add(lvSelect);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			Name = "AlbumSelectForm";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Album Select";
			ResumeLayout(false);
		}
	}
}
