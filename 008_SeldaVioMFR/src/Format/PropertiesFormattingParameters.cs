/*
 * Formatting parameters drawn from file properties: a date of a chosen type, the drive letter, the
 * folder's file count, a parent folder name and the file size. The configurable ones keep their
 * settings in public fields. GetFormatString writes them as the initial followed by
 * comma-separated values, and SetFormatString reads them back, restoring defaults when only the
 * initial is given. Apply runs for each item and reads what it needs from the current
 * FilterApplyContext.
 */
using System;
using System.IO;

using System.Windows.Forms;

using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	#region DateFormattingParameter
	[FormattingParameterInfoAttribute("Date/Time", "File Properties", "Use the file's creation date and/or time", "file-date")]
	public class DateFormattingParameter : FormattingParameter
	{	
		/// <summary>
		/// This is a .NET custom DateTime format used by Apply, and also the default restored when
		/// the format string holds only the initial.
		/// </summary>
		public string DateFormatString = "dd-MM-yyyy";

		public DateType DateType;

		protected override Control CreateEditor()
		{
			return new DateFPEditor(this);
		}
		
		public override string GetFormatString()
		{
			// The values are written as initial:format,type. They must stay in the order
			// SetFormatString reads them: the format string first, then the date type as its
			// integer.
			return String.Format("{0}:{1},{2}", this.FormattingParameterInfo.Initial, FilterUtils.EscapeFormattingParameterLiteral(this.DateFormatString), (int) this.DateType);
		}
		
		public override void SetFormatString(string Text)
		{
			FormatStringReader Reader = new FormatStringReader(Text);
			if (Reader.IsInitialOnly(this.FormattingParameterInfo.Initial))
			{
				this.DateFormatString = "dd-MM-yyyy";
				this.DateType = DateType.Creation;
			}
			else
			{
				Reader.ReadInitial(this.FormattingParameterInfo.Initial);

				this.DateFormatString = Reader.ReadString("date-format-string");

				// Only integers 0 to 3 are accepted for the date type.
				this.DateType = (DateType) Reader.ReadNumericParam("date-type", 0, 3);
			}
		}


		public override string Apply()
		{
			DateTime dt = DateTime.MinValue;			
			if (this.DateType == DateType.PictureTaken)
			{
				// The picture date is read as a string from the Jpeg property group, and a missing
				// one yields null instead of a formatted date.
				object oDTOrig = this.FilterApplyContext.GetPropertyValue("Jpeg", "ExifDirectory*36867");
				if (oDTOrig == null) return null;

				string DTOrig = (string)oDTOrig;

				// The substrings below rely on a fixed 19-character layout: a four-digit year,
				// then month, day, hour, minute and second in two digits each, with separators at
				// positions 4, 7, 10, 13 and 16. Any other length is reported as a formatting
				// error.
				if (DTOrig.Length != 19) this.ThrowFormattingException("Invalid Picure Date: " + DTOrig);

				// An all-zero stamp cannot be built into a DateTime, since year 0 is out of range,
				// so it is treated as no date.
				if (DTOrig == "0000:00:00 00:00:00") return null;

				string year = DTOrig.Substring(0, 4);
				string month = DTOrig.Substring(5, 2);
				string day = DTOrig.Substring(8, 2);
				string hour = DTOrig.Substring(11, 2);
				string minute = DTOrig.Substring(14, 2);
				string second = DTOrig.Substring(17, 2);

				try
				{					
					dt = new DateTime(
						Int32.Parse(year),
						Int32.Parse(month),
						Int32.Parse(day),

						Int32.Parse(hour),
						Int32.Parse(minute),
						Int32.Parse(second)
						);
				}
				catch(Exception E)
				{
					// Non-numeric digits or an out-of-range month, day or time end up here, and
					// the error carries the original text.
					ThrowFormattingException("Failed to Parse Picture Date: " + DTOrig, E);
				}
			}
			else
			{
				string fieldId;				
				switch (this.DateType)
				{
					case DateType.Creation:
						fieldId = "CreationDate";
						break;

					case DateType.LastAccess:
						fieldId = "LastAccessDate";
						break;

					case DateType.LastWrite:
						fieldId = "LastWriteDate";
						break;

					// A date type with no matching Extended field produces null.
					default:
						return null;
				}

				dt = (DateTime)this.FilterApplyContext.GetPropertyValue("Extended", fieldId);
			}
			return dt.ToString(this.DateFormatString);
		}
	}
	#endregion

	#region DriveFormattingParameter
	[FormattingParameterInfoAttribute("Drive Letter", "File Properties", "Use the drive letter on which the file is located", "drive-letter")]
	public class DriveFormattingParameter : SimpleFormattingParameter
	{
		public override string Apply()
		{
			string FullPath = (string)this.FilterApplyContext.GetPropertyValue("Basic", "FullPath");
			if (FullPath == null) return null;
			string Root = Path.GetPathRoot(FullPath);

			// A root that starts with a backslash, like the UNC root \\server\share, has no drive
			// letter, so $ is returned. Otherwise the first character of a root such as c:\ is
			// returned upper-cased as C.
			if (Root.StartsWith(@"\")) return "$";			
			return Root[0].ToString().ToUpper();
		}
	}
	#endregion

	#region FileCountFormattingParameter
	[FormattingParameterInfoAttribute("Folder File Count", "File Properties", "Use the count of files in the item's folder", "file-count")]
	public class FileCountFormattingParameter : SimpleFormattingParameter
	{
		public override string Apply()
		{
			// The count becomes text through its own ToString, with no formatting.
			return this.FilterApplyContext.GetPropertyValue("Extended", "FileCount").ToString();
		}
	}
	#endregion

	#region FolderFormattingParameter
	[FormattingParameterInfoAttribute("Parent Folder", "File Name", "Use a parent folder name in which the file is located", "parent-folder")]
	public class FolderFormattingParameter : FormattingParameter
    {
        private static string GetParentFolder(string FullPath, int Level)
        {
            // Level 0 returns the last component of the path it is given, and each further level
            // first drops one component. For C:\a\b\f.txt, level 1 gives b and level 2 gives a.
            if (Level == 0) return Path.GetFileName(FullPath);
            return GetParentFolder(Path.GetDirectoryName(FullPath), Level - 1);
        }

        /// <summary>
        /// The default of 1 is the folder directly containing the file; SetFormatString accepts 1
        /// to 20.
        /// </summary>
        public int Level = 1;
		
		protected override Control CreateEditor()
		{
			return new FolderFPEditor(this);
		}
		
	    public override string GetFormatString()
	    {
	        return String.Format("{0}:{1}", this.FormattingParameterInfo.Initial, this.Level);
	    }
	    
		public override void SetFormatString(string Text)
		{
            FormatStringReader Reader = new FormatStringReader(Text);
            if (Reader.IsInitialOnly(this.FormattingParameterInfo.Initial)) this.Level = 1;
            else
            {
                Reader.ReadInitial(this.FormattingParameterInfo.Initial);
                this.Level = Reader.ReadNumericParam("level", 1, 20);
            }
		}
		
		public override string Apply()
		{
			string FullPath = (string)this.FilterApplyContext.GetPropertyValue("Basic", "FullPath");
			if (FullPath == null) return null;
			return GetParentFolder(FullPath, this.Level);
		}
	}
	#endregion

	#region SizeFormattingParameter
	[FormattingParameterInfoAttribute("Size", "File Properties", "Use the file's size", "file-size")]
	public class SizeFormattingParameter : FormattingParameter
	{
        public SizeMeasuringUnit SizeMeasuringUnit;
        public int Digits;

        /// <summary>
        /// These defaults are shared by the constructor and by SetFormatString when only the
        /// initial is present: no decimals and automatic unit choice.
        /// </summary>
        void InitializeValues()
        {
            this.Digits = 0;
            this.SizeMeasuringUnit = SizeMeasuringUnit.Auto;
        }

        public SizeFormattingParameter()
        {
            this.InitializeValues();
        }

		protected override Control CreateEditor()
		{
			return new SizeFPEditor(this);
		}

        public override string GetFormatString()
        {
            return String.Format("{0}:{1},{2}", this.FormattingParameterInfo.Initial, (int)this.SizeMeasuringUnit, this.Digits);
        }

		public override void SetFormatString(string Text)
		{
            FormatStringReader Reader = new FormatStringReader(Text);
            if (Reader.IsInitialOnly(this.FormattingParameterInfo.Initial)) this.InitializeValues();
            else
            {
                Reader.ReadInitial(this.FormattingParameterInfo.Initial);

                // Units are read as integers 0 to 4. Apply handles Auto separately and treats any
                // other unit's integer as a power of 1024.
                this.SizeMeasuringUnit = (SizeMeasuringUnit)Reader.ReadNumericParam("size-measuring-unit", 0, 4);

                this.Digits = Reader.ReadPositiveNumber("digits-after-point");
            }
		}

		public override string Apply()
		{
			object oFileSize = this.FilterApplyContext.GetPropertyValue("Extended", "Size");
			if (oFileSize == null) return null;

			long FileSize = (long)oFileSize;
			string SizeFormat = "0";
			// With Digits 2 the format becomes 0.##, which shows up to two decimals and drops
			// trailing zeros.
			if (this.Digits > 0)
			{
				SizeFormat = "0.";
				for (int loop = 0; loop < this.Digits; loop++) SizeFormat += "#";
			}

			double Size;
			
			if (SizeMeasuringUnit == SizeMeasuringUnit.Auto)
			{
				Size = (double)FileSize;
				int PostFix = 1;
				// The size is divided by 1024 until it is below 1024, counting from 1 in PostFix.
				// For 3,500,000 bytes, one division gives 3417.97 and two give 3.34, so PostFix is
				// 3 and the output with Digits 2 is 3.34.
				while (Size >= 1024) 
				{
					Size /= 1024.0;
					PostFix++;
				}
				// The name of the unit whose integer equals PostFix is added to the format string,
				// so it appears after the number. Above 5, no name is added.
				if (PostFix <= 5) SizeFormat += ((SizeMeasuringUnit)PostFix).ToString();
			}
			else
			{
				// The fixed unit's integer minus one is the power of 1024: value 2 divides by
				// 1024, and value 3 divides by 1048576.
				long Divider = (long)Math.Pow(1024.0, (int)SizeMeasuringUnit - 1);				
				Size = (double)FileSize / (double)Divider;
			}
						
			return Size.ToString(SizeFormat);
		}
	}
	#endregion
}
