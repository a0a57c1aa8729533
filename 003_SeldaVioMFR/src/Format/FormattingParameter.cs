/*
 * Abstract base for a formatting parameter: a piece of a format string that converts to and from
 * text, produces text through Apply, and may offer a WinForms editor control. Subclasses supply
 * CreateEditor, Apply and the format-string pair. The base caches the editor and attribute info,
 * raises Changed, and offers regex parsing of "Initial: a, b" style strings. It also gives access
 * to the shared apply context.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using SeldaVio.MFR.Apply;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
    public abstract class FormattingParameter
    {
		#region Virtual API
		protected Control mEditor;
		protected abstract Control CreateEditor();
		/// <summary>
		/// The editor is created once and cached. A non-null editor that does not implement
		/// IFormattingParameterEditor raises FormattingException, and a null result is tried again
		/// on each call.
		/// </summary>
		public virtual Control GetEditor()
		{
			if(this.mEditor == null)
			{
				mEditor = CreateEditor();
				if(mEditor != null && !(mEditor is IFormattingParameterEditor))
					throw new FormattingException("Formatting parameter editor must be IFormattingParameterEditor");
			}
			return mEditor;
		}

		public abstract String Apply();

		public abstract String GetFormatString();
		public abstract void SetFormatString(String Text);

		public virtual void BeforeGroupApply(){}
		public virtual void AfterGroupApply(){}

		#endregion


        #region ctor/factory/utils

        public FormattingParameter()
        {
        }

        /// <summary>
        /// Creates an instance through the type's public parameterless constructor; a type without
        /// one makes InvokeMember throw.
        /// </summary>
        public static FormattingParameter CreateFormattingParameterFromType(Type FPType)
        {
            if (FPType == null)
                throw new ArgumentNullException("FPType");
            
            return (FormattingParameter)FPType.InvokeMember(
                null,
                BindingFlags.CreateInstance,
                null,
                null,
                new Object[] { }
                );

        }

        private FormattingParameterInfoAttribute GetFPInfo()
        {
            return FormattingParameterInfoAttribute.GetFPInfo(this.GetType());
        }

        protected FormattingParameterInfoAttribute mInfo = null;
        public FormattingParameterInfoAttribute FormattingParameterInfo
        {
            get
            {
                if (mInfo == null)
                    mInfo = this.GetFPInfo();

                return mInfo;
            }
        }

        public bool Enabled = true;

        #endregion
        /// <summary>
        /// Reading this creates the editor if it does not exist yet.
        /// </summary>
        public bool Editable
        {
            get { return GetEditor() != null; }
        }

        public override string ToString()
        {
            return "<" + GetFormatString() + ">";
        }


        #region Event Handling

        public event EventHandler Changed;

        public void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        public void SyncEditorUI()
        {
            ((IFormattingParameterEditor)this.GetEditor()).SyncUI();
        }

        #endregion

        #region utils for child classes

        /// <summary>
        /// Builds an anchored, case-insensitive pattern and returns one value per parameter, or
        /// null when nothing matches. For Initial "N" and ParamCount 2 the pattern is ^N: *([^,]+),
        /// *([^,]+) *$, and "n: 3, 5" gives ["3", "5"]. Values cannot contain commas, and Initial
        /// is used as pattern text.
        /// </summary>
        protected String[] GetFormatStringParams(String FormatString, String Initial, int ParamCount)
        {
            if (FormatString == null)
                throw new ArgumentNullException("FormatString");

            if (ParamCount <= 0 || ParamCount > 20)
                throw new ArgumentException("ParamCount must be between 1 and 20");

            StringBuilder sb = new StringBuilder(30);
            sb.Append("^");
            sb.Append(Initial);
            sb.Append(": *");

            String ValidText = "([^,]+)";
            String Sep = ", *";
            int i;
            for (i = 0; i < ParamCount - 1; i++)
            {
                sb.Append(ValidText);
                sb.Append(Sep);
            }

            sb.Append(ValidText);
            sb.Append(" *$");

            Regex re = new Regex(sb.ToString(), RegexOptions.IgnoreCase);
            Match m = re.Match(FormatString);

            if (!m.Success)
                return null;

            String[] p = new String[m.Groups.Count - 1];

            for (i = 1; i < m.Groups.Count; i++)
                p[i - 1] = m.Groups[i].Value;

            return p;

        }

        /// <summary>
        /// Returns the ambient ApplyContext.Current, which all parameters share rather than each
        /// holding its own.
        /// </summary>
        protected IFilterApplyContext FilterApplyContext
        {
            get { return ApplyContext.Current; }
        }

		protected void ThrowFormattingException(String Message)
		{
			throw new FormattingException(Message);
		}

		protected void ThrowFormattingException(String Message, Exception InnerEx)
		{
			throw new FormattingException(Message, InnerEx);
		}

		#endregion
    }

}
