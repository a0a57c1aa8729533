/*
 * Lets a file name use any ID3v2 frame picked by frame ID, with "TIT2" unless set. The ID
 * round-trips through the format string and is looked up in the "ID3v2" group on Apply.
 */
using System;
using System.Windows.Forms;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	[FormattingParameterInfo("ID3v2 Custom Field", "Audio\\ID3", "Use a custom field info from ID3v2 tag of MP3 file" , "id3v2")]
	public class Id3V2FieldFormattingParameter : FormattingParameter
	{
		public string	FrameID = "TIT2";

		protected override Control CreateEditor()
		{
			return new ID3V2FieldFPEditor(this);
		}

		public override string	GetFormatString()
		{
			return String.Format("{0}:{1}", FormattingParameterInfo.Initial, FrameID );
		}
		public override	void  SetFormatString(string Text)
		{
			FormatStringReader fsr = new FormatStringReader(Text);

			fsr.ReadInitial(FormattingParameterInfo.Initial);
			FrameID = fsr.ReadSimpleParam("frame-id");
		}
		public override string Apply()
		{
			object val = FilterApplyContext.GetPropertyValue("ID3v2", FrameID);
			if (val == null)
				return null;
			return  val.ToString();
		}
	}
	internal class ID3V2Field : System.IComparable
	{
		string mID;
		string mDesc;

		public ID3V2Field(string ID, string Desc)
		{
			mID = ID;
			mDesc = Desc;
		}
		public override string ToString()
		{
			// For example, ID "TIT2" with description "Title" gives "(TIT2)  Title", so sorting by
			// this text orders entries mainly by frame ID.
			return "(" + mID + ")  " + mDesc;
		}
		public string ID
		{
			get { return mID; }
		}
		public string Desc
		{
			get { return mDesc; }
		}
		public int CompareTo(object obj)
		{
			// Casts obj to ID3V2Field, so comparing against any other type throws
			// InvalidCastException.
			return System.String.Compare(this.ToString(), ((ID3V2Field)obj).ToString());
		}
	}
}
