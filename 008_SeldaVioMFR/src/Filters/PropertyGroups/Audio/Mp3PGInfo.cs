/*
 * Declares the "MPEG" property group of MP3 header fields. Init sets the group's identity and
 * builds fifteen PropInfo entries, and CreatePropertyGroup makes an Mp3PG to supply their values.
 * Each key here has a matching branch in Mp3PG.GetInitialValue, which throws NotSupportedException
 * for any other key on a parsed file, so a new key must be added in both places. The list is not
 * sorted, so mPropInfos keeps the written order.
 */
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
	public class Mp3PGInfo : PropGroupInfo
	{
		public override void Init()
		{
			mOrderValue = 2;
			mID = "MPEG";
			mName = "MP3 Properties";


			System.Collections.ArrayList ar = new System.Collections.ArrayList();
			// Every title gets this suffix, as in "Bitrate [MP3]". Descriptions are plain text
			// without it.
			const string tagPropertyTitle = " [MP3]";
			PropInfo propInfo;

			propInfo = new PropInfo(mName, "Bitrate", 
				"Bitrate" + tagPropertyTitle, 
				"MP3 file Bitrate",
				PropertyType.TYPE_STRING,
				40);
			// Bitrate, Frequency, Samples and VBRQuality are the only entries marked
			// UseNumericSort.
			propInfo.UseNumericSort = true;
			ar.Add(propInfo);

			ar.Add(new PropInfo(mName, "Copyright", 
				"Copyright" + tagPropertyTitle, 
				"MP3 file copyrighted",
				PropertyType.TYPE_STRING, 
				40));

			ar.Add(new PropInfo(mName, "DurationSecs", 
				"Duration (Sec)" + tagPropertyTitle, 
				"MP3 file duration",
				PropertyType.TYPE_STRING, 
				60));

			ar.Add(new PropInfo(mName, "Duration", 
				"Duration" + tagPropertyTitle, 
				"MP3 file duration",
				PropertyType.TYPE_STRING, 
				60));
				
			// The VBR key is shown as "Encoding", and Mp3PG returns the encoding enum for it.
			ar.Add(new PropInfo(mName, "VBR", 
				"Encoding" + tagPropertyTitle, 
				"MP3 file VBR encoded",
				PropertyType.TYPE_STRING, 
				40));

			ar.Add(new PropInfo(mName, "Emphasis", 
				"Emphasis" + tagPropertyTitle, 
				"MP3 file VBR encoded",
				PropertyType.TYPE_STRING, 
				40));

			propInfo = new PropInfo(mName, "Frequency", 
				"Frequency" + tagPropertyTitle, 
				"MP3 file frequency",
				PropertyType.TYPE_STRING, 
				40);
				
			propInfo.UseNumericSort = true;
			ar.Add(propInfo);
				
			ar.Add(new PropInfo(mName, "Layer", 
				"Layer" + tagPropertyTitle, 
				"MP3 file layer",
				PropertyType.TYPE_STRING, 
				60));
				
			// The Level key is titled "MPEG version" because Mp3PG returns MPEGVersion for it.
			ar.Add(new PropInfo(mName, "Level", 
				"MPEG version" + tagPropertyTitle, 
				"MP3 file MPEG version",
				PropertyType.TYPE_STRING, 
				60));
				
			ar.Add(new PropInfo(mName, "Mode", 
				"Channel Mode" + tagPropertyTitle, 
				"MP3 file Channel Mode",
				PropertyType.TYPE_STRING, 
				50));

			ar.Add(new PropInfo(mName, "Original", 
				"Original" + tagPropertyTitle, 
				"MP3 file Channel Mode",
				PropertyType.TYPE_STRING, 
				40));
				
			ar.Add(new PropInfo(mName, "Protection", 
				"Protection" + tagPropertyTitle, 
				"MP3 file Channel Mode",
				PropertyType.TYPE_STRING, 
				50));
				
			ar.Add(new PropInfo(mName, "Private", 
				"Private" + tagPropertyTitle, 
				"MP3 file Channel Mode",
				PropertyType.TYPE_STRING, 
				50));

			propInfo = new PropInfo(mName, "Samples",
				"Samples" + tagPropertyTitle,
				"MP3 file frequency",
				PropertyType.TYPE_STRING,
				40);
				
			propInfo.UseNumericSort = true;
			ar.Add(propInfo);

			// Mp3PG returns an empty string for this key when the VBR scale is negative.
			propInfo = new PropInfo(mName, "VBRQuality", 
				"VBR Quality" + tagPropertyTitle, 
				"For VBR encoding: rating of the quality of the encoding. 0 - 100.",
				PropertyType.TYPE_STRING, 
				40);

			propInfo.UseNumericSort = true;
			ar.Add(propInfo);
				
			mPropInfos = (PropInfo[])ar.ToArray(typeof(PropInfo));
		}

		public override PropertyGroup CreatePropertyGroup()
		{
			// Each call returns a new Mp3PG.
			return new Mp3PG();
		}
	}
}
