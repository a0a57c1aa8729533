/*
 * Describes the "Basic" property group: its sort order 0, its id, its display name and nine
 * properties. CreatePropertyGroup makes BasicPG instances. The property keys match the keys that
 * BasicPG.GetValue handles.
 */
using System.Drawing;
using System.IO;
using System.Reflection;

namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// Summary description for BasicPGInfo.
	/// </summary>
	public class BasicPGInfo : PropGroupInfo
	{
		public override void Init()
		{
			this.mOrderValue = 0;
			this.mID = "Basic";
			this.mName = "File Name";

			// The array size of 9 must match the entries 0 through 8 that are filled in below.
			this.mPropInfos = new PropInfo[9];

			// Name, Extension, FullName, Folder and FullPath are editable strings. ItemType and
			// FileNameNumeric are plain numeric. The two length entries use the editable drop-down
			// numeric type.
			PropertyType Numeric = PropertyType.Numeric;
			PropertyType RW_Numeric = PropertyType.EditableDropDownNumeric;
			PropertyType RW_String = PropertyType.EditableString;

			this.mPropInfos[0] = new PropInfo(this.mName, "Name", "File Name", "File name without extension", RW_String, 150);
			this.mPropInfos[1] = new PropInfo(this.mName, "Extension", "File Extension", "File extension", RW_String, 100);

			this.mPropInfos[2] = new PropInfo(this.mName, "FullName", "Full File Name", "File name including extension", RW_String, 180);
			this.mPropInfos[2].Icon = this.GetEmbeddedImage("FileName.gif");

			this.mPropInfos[3] = new PropInfo(this.mName, "Folder", "Parent Folder", "Parent folder w/o file name", RW_String, 180);
			this.mPropInfos[3].Icon = this.GetEmbeddedImage("Path.gif");

			this.mPropInfos[4] = new PropInfo(this.mName, "FullPath", "Full File Path", "full file path", RW_String, 180);
			this.mPropInfos[5] = new PropInfo(this.mName, "ItemType", "File/Folder", "File or Folder", Numeric, 50);

			this.mPropInfos[6] = new PropInfo(this.mName, "FileNameNumeric", "File Name Numeric Value", "File name first numeric value", Numeric, 50);
			this.mPropInfos[7] = new PropInfo(this.mName, "FileNameLength", "File Name Length", "File name length incl. extension", RW_Numeric, 40);
			this.mPropInfos[8] = new PropInfo(this.mName, "FullPathLength", "Full Path Name Length", "File name length incl. extension", RW_Numeric, 40);
		}

		public override PropGroup CreatePropertyGroup()
		{
			return new BasicPG();
		}

		/// <summary>
		/// Loads an image from a resource embedded in this class's assembly. The resource name is
		/// the prefix "SeldaVio.MFR.Filters.GFX." plus FN, for example
		/// "SeldaVio.MFR.Filters.GFX.Path.gif".
		/// </summary>
		public System.Drawing.Image GetEmbeddedImage(string FN)
		{
			Stream S = this.GetType().Assembly.GetManifestResourceStream("SeldaVio.MFR.Filters.GFX." + FN);
			return Image.FromStream(S);
		}
	}
}
