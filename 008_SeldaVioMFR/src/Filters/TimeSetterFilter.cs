using System;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Defines file creation/update/access time.
	/// </summary>
	[FilterInfo("Time Setter", "Attrs", 
		"Set file/folder creation/update time.", "timefilter.html", 11)]
	public class TimeSetterFilter : Filter
	{
		/// <summary>
		/// File date type to update.
		/// </summary>
		public FileDateType DateType = FileDateType.LastWriteDate;

		/// <summary>
		/// Time to set.
		/// Only time part is used. Date part of this DateTime is ignored.
		/// </summary>
		public DateTime Time = DateTime.Now;

		/// <summary>
		/// Creates new TimeSertterFilter instance.
		/// </summary>
		public TimeSetterFilter()
		{
			// can apply to both files and folders
			mApplyTarget = null;
		}

		/// <summary>
		/// Changes file time.
		/// </summary>
		public override void Apply()
		{
			base.Apply();

			// Any DateType other than CreationDate or LastWriteDate is treated as the last access
			// date.
			string dateType;
			if (FileDateType.CreationDate == DateType)
			{
				dateType = "CreationDate";
			}
			else
			if (FileDateType.LastWriteDate == DateType)
			{
				dateType = "LastWriteDate";
			}
			else
			{
				dateType = "LastAccessDate";
			}

			// keeps the date part and replaces the time of day
			DateTime dt = (DateTime)FilterApplyContext.GetPropertyValue("Extended", dateType);
			// Only the date comes from the file and only hour, minute and second from Time.
			// Fractions of a second are dropped and the Kind is Unspecified. For example,
			// 10:15:30.750 on the file's day with Time 08:00:05 becomes 08:00:05.000 on that same
			// day.
			DateTime sdt = new DateTime(
				dt.Year, dt.Month, dt.Day, Time.Hour, Time.Minute, Time.Second);
			FilterApplyContext.SetPropertyValue("Extended", dateType, sdt);
		}

		/// <summary>
		/// Does nothing; this filter doesn't change names.
		/// </summary>
		/// <param name="CurrentName"></param>
		public override void Apply(ref string CurrentName)
		{
		}

		/// <summary>
		/// Creates this filter's editor.
		/// </summary>
		/// <returns></returns>
		protected override Control CreateEditor()
		{
			return new TimeSetterFilterEditor(this);
		}
	}
}
