/*
 * Sets one stored date of an item (creation, last write or last access) to a chosen calendar day
 * while keeping that date's original time of day. Apply maps DateType to a property name, reads
 * that value from the "Extended" group of FilterApplyContext, rebuilds it and writes it back.
 */
using System;
using System.Web;
using System.Windows.Forms;
using System.ComponentModel;

using SeldaVio.MFR.Filters;


namespace SeldaVio.MFR.Filters
{
    public struct BasicAttributes
    {
        public AttrsFieldState ReadOnly;
        public AttrsFieldState Hidden;
        public AttrsFieldState Archive;
        public AttrsFieldState System;

        public override string ToString()
        {
            // Joins the four enum values as integers in the order ReadOnly, Archive, Hidden,
            // System, not the order the fields are declared.
            return "" 
                + (int)ReadOnly 
                + (int)Archive
                + (int)Hidden
                + (int)System;
        }            
    }    

    [FilterInfo("Date Setter", "Attrs", "Set file/folder creation/update date.", "datefilter.html", 10.0)] 
    public class DateSetterFilter : Filter
    {     
        public FileDateType DateType = FileDateType.LastWriteDate;
        public DateTime Date = DateTime.Today ;
        
        public DateSetterFilter() 
        {
            this.mApplyTarget = null;
        }   

        public override void Apply() 
        {
            base.Apply();

            string MFRDateType;

            if (DateType == FileDateType.CreationDate)
            {
                MFRDateType = "CreationDate";
            }
            else if (DateType == FileDateType.LastWriteDate)
            {
                MFRDateType = "LastWriteDate";
            }
            else
            {
                // Any DateType other than the two checked above falls through to the last access
                // date.
                MFRDateType = "LastAccessDate";
            }            
            
            DateTime Oldfd = (DateTime)FilterApplyContext.GetPropertyValue("Extended", MFRDateType);
            // Only hour, minute and second are kept, so an old time of 14:30:15.250 becomes
            // 14:30:15 on the chosen day.
            DateTime newfd = new DateTime(Date.Year, Date.Month, Date.Day, Oldfd.Hour, Oldfd.Minute, Oldfd.Second);

            FilterApplyContext.SetPropertyValue("Extended", MFRDateType, newfd);
        }        
        
        /// <summary>
        /// Left empty, so this filter never changes the item's name.
        /// </summary>
        public override void Apply(ref string CurrentName) 
        {                       
        }  

        protected override Control CreateEditor()
        {
            return new DateSetterFilterEditor(this);
        }

    }
}
