/*
 * Describes the "Basic" property group: its id, its display name and the nine properties for a
 * file's path parts, and it creates the BasicPG that serves them. The key given as each PropInfo's
 * second argument must match a key tested in BasicPG.GetValue. Two of the entries get icons loaded
 * from images embedded in the assembly.
 */
using System.IO;
using System.Reflection;
using System.Drawing;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Fille
{
	using Image = System.Drawing.Image;

	public class BasicPGInfo : PropGroupInfo
	{
		public override void Init()
		{
			mOrderValue = 0;
			mID = "Basic";

			mName = "File Name";


			// The array size must equal the number of entries assigned below.
			mPropInfos = new PropInfo[9];

			mPropInfos[0] = new PropInfo(mName, "Name",				"File Name",		"File name without extension",	PropertyType.Text, 150);
			mPropInfos[1] = new PropInfo(mName, "Extension",		"File Extension",	"File extension",				PropertyType.Text, 100);
			
			mPropInfos[2] = new PropInfo(mName, "FullName",			"Full File Name",	"File name including extension",PropertyType.Text, 180);
			mPropInfos[2].Icon = GetEmbeddedImage("FileName.gif");

			mPropInfos[3] = new PropInfo(mName, "Folder",			"Parent Folder",	"Parent folder w/o file name",	PropertyType.Text, 180);
			mPropInfos[3].Icon = GetEmbeddedImage("Path.gif");

			mPropInfos[4] = new PropInfo(mName, "FullPath",			"Full File Path",	"full file path",				PropertyType.Text, 180);
			// Entries 5 and 6 are ReadOnly, and BasicPG.SetValue ignores those keys anyway.
			mPropInfos[5] = new PropInfo(mName, "ItemType",			"File/Folder",		"File or Folder",				PropertyType.ReadOnly, 50);
			mPropInfos[6] = new PropInfo(mName, "FileNameNumeric",	"File Name Numeric Value", "File name first numeric value", PropertyType.ReadOnly, 50);
			mPropInfos[7] = new PropInfo(mName,"FileNameLength",	"File Name Length",	"File name length incl. extension", PropertyType.Numeric, 40);
			mPropInfos[8] = new PropInfo(mName,"FullPathLength",	"Full Path Name Length","File name length incl. extension", PropertyType.Numeric, 40);
		
		}
		public override PropertyGroup CreatePropertyGroup()
		{
			return new BasicPG();
		}
		/// <summary>
		/// FN is appended to a fixed namespace prefix, so the image must be embedded under exactly
		/// that manifest resource name.
		/// </summary>
		public Image GetEmbeddedImage(string FN)
		{
			Assembly asm = GetType().Assembly;

			Stream im = asm.GetManifestResourceStream("SeldaVio.MFR.Filters.GFX." + FN);
			return Image.FromStream(im);
		}
	}
}
