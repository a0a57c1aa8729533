/*
 * Provides the ID3 formatting parameters, each inserting one tag field such as artist or title,
 * and the editor that picks which tag version they read. Each subclass's Apply hands a field name
 * to getID3Field, which chooses the "ID3v1", "ID3v2" or "ID3" property group from VersionToUse and
 * looks the field up through FilterApplyContext. VersionToUse is the shared state: SetFormatString
 * and the editor write it, while GetFormatString and Apply read it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Base class for all ID3-related formatting parameters.
	/// </summary>
	public abstract class Id3FieldFormattingParameter : FormattingParameter
	{
		public ID3Version	VersionToUse;
		protected readonly string	FieldID;

		/// <summary>
		/// Each call builds a new editor bound to this instance, so its radio buttons write this
		/// object's VersionToUse.
		/// </summary>
		protected override Control CreateEditor()
		{
			return new ID3FieldFPEditor(this);
		}

		/// <summary>
		/// Runs when the text holds only the initial, so a bare initial resets the version rather
		/// than keeping the old one.
		/// </summary>
		protected virtual void InitializeValues()
		{
			VersionToUse = ID3Version.Default;
		}

		/// <summary>
		/// Writes the initial, a colon and the version as an integer, which is the layout
		/// SetFormatString reads back.
		/// </summary>
		public override string	GetFormatString()
		{
			return String.Format("{0}:{1}", 
				FormattingParameterInfo.Initial, 
				(int)VersionToUse );
		}
		public override	void  SetFormatString(string Text)
		{
			FormatStringReader fsr = new FormatStringReader(Text);

			// Checked before ReadInitial so that text without a parameter part falls back to
			// defaults instead of being parsed.
			if (fsr.IsInitialOnly(FormattingParameterInfo.Initial))
			{
				InitializeValues();
				return;
			}
			fsr.ReadInitial(FormattingParameterInfo.Initial);

			VersionToUse = (ID3Version)fsr.ReadNumericParam("id3-tag-version", 0, 2);
		}

		protected string getID3Field(string pFieldID)
		{
			// Default, and any value other than V1 or V2, reads the combined "ID3" group, which
			// the editor labels as V2, or V1 if empty.
			if (VersionToUse == ID3Version.V1)
				return getID3Field("ID3v1", pFieldID);
			if (VersionToUse == ID3Version.V2)
				return getID3Field("ID3v2", pFieldID);
			return getID3Field("ID3", pFieldID);
		}

		private string getID3Field(string pGroupId, string pFieldID)
		{
			// A missing field stays null rather than becoming an empty string; other values become
			// text through ToString.
			object val = FilterApplyContext.GetPropertyValue(pGroupId, pFieldID);
			if (val == null)
				return null;
			return  val.ToString();
		}
	}

	/// <summary>
	/// ID3-related parameter editor.
	/// </summary>
	public class ID3FieldFPEditor : System.Windows.Forms.UserControl, IFormattingParameterEditor
	{
		private System.ComponentModel.Container components;
		private Id3FieldFormattingParameter mFormattingParameter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rbDefault;
		private System.Windows.Forms.RadioButton rbV2;
		private System.Windows.Forms.RadioButton rbV1;
		/// <summary>
		/// Set while SyncUI changes the radio buttons, so the CheckedChanged events this raises do
		/// not write back to the parameter or call OnChanged.
		/// </summary>
		private bool mBlockSyncFilter;

		public ID3FieldFPEditor()
		{
			InitializeComponent();
		}

		public ID3FieldFPEditor(Id3FieldFormattingParameter pFormattingParameter) : this()
		{
			mFormattingParameter = pFormattingParameter;
			SyncUI();
		}

		#region IFormattingParameterEditor Members

		public void SyncUI()
		{
			mBlockSyncFilter = true;
			switch (mFormattingParameter.VersionToUse)
			{
				case ID3Version.Default:
					rbDefault.Checked = true;
					break;
				case ID3Version.V1:
					rbV1.Checked = true;
					break;
				case ID3Version.V2:
					rbV2.Checked = true;
					break;
			}

			mBlockSyncFilter = false;
		}
		/// <summary>
		/// CheckedChanged is wired on all three buttons, so one click can run this twice, once for
		/// the button turning on and once for the one turning off. Each run re-reads the buttons,
		/// and any state with neither rbDefault nor rbV1 checked is stored as V2.
		/// </summary>
		public void SyncFilter()
		{
			if (mBlockSyncFilter) return;
			if (rbDefault.Checked) mFormattingParameter.VersionToUse = ID3Version.Default;
			else if (rbV1.Checked) mFormattingParameter.VersionToUse = ID3Version.V1;
			else mFormattingParameter.VersionToUse = ID3Version.V2;
			mFormattingParameter.OnChanged();
		}

		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer Code
		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.rbDefault = new System.Windows.Forms.RadioButton();
			this.rbV2 = new System.Windows.Forms.RadioButton();
			this.rbV1 = new System.Windows.Forms.RadioButton();

			this.SuspendLayout();

			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(208, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "ID3 tag version to use:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			this.rbDefault.Checked = true;
			this.rbDefault.Location = new System.Drawing.Point(8, 32);
			this.rbDefault.Name = "rbDefault";
			this.rbDefault.Size = new System.Drawing.Size(208, 24);
			this.rbDefault.TabIndex = 1;
			this.rbDefault.TabStop = true;
			this.rbDefault.Text = "V2, or V1 if empty";
			this.rbDefault.CheckedChanged += new System.EventHandler(this.ValueChanged);

			this.rbV2.Location = new System.Drawing.Point(8, 80);
			this.rbV2.Name = "rbV2";
			this.rbV2.Size = new System.Drawing.Size(208, 24);
			this.rbV2.TabIndex = 3;
			this.rbV2.Text = "V2 only";
			this.rbV2.CheckedChanged += new System.EventHandler(this.ValueChanged);

			this.rbV1.Location = new System.Drawing.Point(8, 56);
			this.rbV1.Name = "rbV1";
			this.rbV1.Size = new System.Drawing.Size(208, 24);
			this.rbV1.TabIndex = 2;
			this.rbV1.Text = "V1 only";
			this.rbV1.CheckedChanged += new System.EventHandler(this.ValueChanged);

			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.rbV1);
			this.Controls.Add(this.rbV2);
			this.Controls.Add(this.rbDefault);
			this.Controls.Add(this.label1);
			this.Name = "ID3FieldFPEditor";
			this.Size = new System.Drawing.Size(232, 112);

			this.ResumeLayout(false);
		}
		#endregion

		private void ValueChanged(object sender, System.EventArgs e)
		{
			SyncFilter();
		}
		#endregion
	}


	/// <summary>
	/// Each subclass only names the tag field; the version choice, format string and editor come
	/// from the base class.
	/// </summary>
	[FormattingParameterInfo("Artist", "Audio\\ID3", "Use Artist info from ID3 tag of MP3 file" , "id3-artist")]
	public class Id3ArtistFormattingParameter : Id3FieldFormattingParameter
	{
		public override string Apply()
		{
			return getID3Field("Artist");
		}
	}

	[FormattingParameterInfo("Track Number", "Audio\\ID3", "Use Track number info from ID3 tag of MP3 file" , "id3-track")]
	public class Id3TrackFormattingParameter : Id3FieldFormattingParameter
	{
		public override string Apply()
		{
			return getID3Field("Track");
		}
	}
	[FormattingParameterInfo("Title", "Audio\\ID3", "Use Title info from ID3 tag of MP3 file" , "id3-title")]
	public class Id3TitleFormattingParameter : Id3FieldFormattingParameter
	{
		public override string Apply()
		{
			return getID3Field("Title");
		}
	}
	[FormattingParameterInfo("Album", "Audio\\ID3", "Use Album info from ID3 tag of MP3 file" , "id3-album")]
	public class Id3AlbumFormattingParameter : Id3FieldFormattingParameter
	{
		public override string Apply()
		{
			return getID3Field("Album");
		}
	}
	[FormattingParameterInfo("Year", "Audio\\ID3", "Use Year info from ID3 tag of MP3 file" , "id3-year")]
	public class Id3YearFormattingParameter : Id3FieldFormattingParameter
	{
		public override string Apply()
		{
			return getID3Field("Year");
		}
	}
	[FormattingParameterInfo("Genre", "Audio\\ID3", "Use Genre info from ID3 tag of MP3 file" , "id3-genre")]
	public class Id3GenreFormattingParameter : Id3FieldFormattingParameter
	{
		public override string Apply()
		{
			return getID3Field("Genre");
		}
	}
	[FormattingParameterInfo("Comment", "Audio\\ID3", "Use Comment info from ID3 tag of MP3 file" , "id3-comment")]
	public class Id3CommentFormattingParameter : Id3FieldFormattingParameter
	{
		public override string Apply()
		{
			return getID3Field("Comment");
		}
	}
}
