/*
 * An attribute that describes a formatting parameter class with a display name, group, short
 * description and the initial that starts its format string. GetFPInfo reads it from a type, and
 * FpList uses it to decide which parameter classes to list.
 */
using System;

namespace SeldaVio.MFR.Format
{

    public class FormattingParameterInfoAttribute : System.Attribute
    {
        private String mName;
        private String mGroup;
        private String mShortDesc;
        private String mInitial;

        public Type FPType;

        /// <summary>
        /// Name and Initial are required. A null or empty group becomes "General", and a null
        /// description becomes empty.
        /// </summary>
        public FormattingParameterInfoAttribute(String Name, String Group, String ShortDesc, String Initial)
        {
            if (Name == null)
                throw new ArgumentNullException("Name");
            this.mName = Name;

            if (Initial == null)
                throw new ArgumentNullException("Initial");
            this.mInitial = Initial;

            this.mGroup = Group;
            if (this.mGroup == null || this.mGroup.Length == 0)
                this.mGroup = "General";

            this.mShortDesc = ShortDesc;
            if (this.mShortDesc == null)
                this.mShortDesc = String.Empty;
        }

        public String Name
        {
            get { return this.mName; }
        }

        public String Initial
        {
            get { return this.mInitial; }
        }

        public String Group
        {
            get { return this.mGroup; }
        }

        public String ShortDesc
        {
            get { return this.mShortDesc; }
        }

        public static FormattingParameterInfoAttribute GetFPInfo(Type t)
        {
            // Inherited attributes count, so a subclass without its own attribute reports its base
            // class's; the first one found is returned.
            Object[] attrs = t.GetCustomAttributes(typeof(FormattingParameterInfoAttribute), true);

            if (attrs.Length == 0)
                return null;

            return ((FormattingParameterInfoAttribute)attrs[0]);
        }
    }
}
