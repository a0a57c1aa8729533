/*
 * Describes the "MPEG" property group: sort order 2, its id, its display name and its list of MP3
 * properties. CreatePropertyGroup makes MpegPG instances. The entries are added to an ArrayList in
 * display order, all with the Numeric type, and each caption ends in " [MP3]". After the Bitrate,
 * Frequency, Samples and VBRQuality entries, the following line sets UseNumericSort on the entry
 * just added (L[L.Count-1]). At the end, the list is converted to a PropInfo array.
 */
namespace SeldaVio.MFR.Props.ID3
{
	/// <summary>
	/// Summary description for MpegPGInfo.
	/// </summary>
	public class MpegPGInfo :  PropGroupInfo
	{
		public override void Init()
		{
			this.mOrderValue = 2;
			this.mID = "MPEG";
			this.mName = "MP3: MPEG";

			System.Collections.ArrayList L = new System.Collections.ArrayList();

			string Ext = " [MP3]";

			// The values in this group are sorted as numbers only where UseNumericSort is set on
			// the line after an entry.
			L.Add(new PropInfo(mName, "Bitrate", "Bitrate" + Ext, "MP3 file Bitrate", PropertyType.Numeric, 40));
			((PropInfo)L[L.Count-1]).UseNumericSort = true;

			L.Add(new PropInfo(mName, "Copyright", "Copyright" + Ext, "MP3 file copyrighted", PropertyType.Numeric, 40));
			L.Add(new PropInfo(mName, "DurationSecs", "Duration (Sec)" + Ext, "MP3 file duration", PropertyType.Numeric, 60));
			L.Add(new PropInfo(mName, "Duration", "Duration" + Ext, "MP3 file duration", PropertyType.Numeric, 60));
			L.Add(new PropInfo(mName, "VBR", "Encoding" + Ext, "MP3 file VBR encoded", PropertyType.Numeric, 40));
			L.Add(new PropInfo(mName, "Emphasis", "Emphasis" + Ext, "MP3 file VBR encoded", PropertyType.Numeric, 40));
			L.Add(new PropInfo(mName, "Frequency", "Frequency" + Ext, "MP3 file frequency", PropertyType.Numeric, 40));
			((PropInfo)L[L.Count-1]).UseNumericSort = true;
			L.Add(new PropInfo(mName, "Layer", "Layer" + Ext, "MP3 file layer", PropertyType.Numeric, 60));
			L.Add(new PropInfo(mName, "Level", "MPEG version" + Ext, "MP3 file MPEG version", PropertyType.Numeric, 60));
			L.Add(new PropInfo(mName, "Mode", "Channel Mode" + Ext, "MP3 file Channel Mode", PropertyType.Numeric, 50));
			L.Add(new PropInfo(mName, "Original", "Original" + Ext, "MP3 file Channel Mode", PropertyType.Numeric, 40));
			L.Add(new PropInfo(mName, "Protection", "Protection" + Ext, "MP3 file Channel Mode", PropertyType.Numeric, 50));
			L.Add(new PropInfo(mName, "Private", "Private" + Ext, "MP3 file Channel Mode", PropertyType.Numeric, 50));
			L.Add(new PropInfo(mName, "Samples", "Samples" + Ext, "MP3 file frequency", PropertyType.Numeric, 40));
			((PropInfo)L[L.Count-1]).UseNumericSort = true;
			L.Add(new PropInfo(mName, "VBRQuality", "VBR Quality" + Ext, "For VBR encoding: rating of the quality of the encoding. 0 - 100.", PropertyType.Numeric,40));
			((PropInfo)L[L.Count-1]).UseNumericSort = true;

			this.mPropInfos = (PropInfo[]) L.ToArray(typeof(PropInfo));
		}

		public override PropGroup CreatePropertyGroup()
		{
			return new MpegPG();
		}
	} // class
}
