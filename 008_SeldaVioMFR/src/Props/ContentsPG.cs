/*
 * Property group holding a file's text as one value. The original is read lazily with the system
 * default encoding and cached, and the current value defaults to it. Apply overwrites the file
 * only when the two differ, then clears both caches. During preview only the first 200 characters
 * are read.
 */
using System.IO;
using System.Text;
using SeldaVio.MFR.Apply;

namespace SeldaVio.MFR.Props
{
	public class ContentsPG : PropGroup
	{
		private string mOrgText;
		private string mCurText;

		protected override void onInitValues()
		{
			mOrgText = null;
            OnPreviewStarted();
		}

        public override void OnPreviewStarted()
        {
            // Outside preview the original is dropped so it is reread in full, replacing a
            // truncated preview copy.
            if (!ApplyContext.Current.RenameInfo.IsPreview) mOrgText = null;
            mCurText = null;
        }

		/// <summary>
		/// FirstCharsOnly is not consulted; preview mode alone picks the 200-character prefix.
		/// </summary>
		public string ReadText(bool FirstCharsOnly)
		{
			using (StreamReader sr = new StreamReader(mRI.FullPath, Encoding.Default))
			{
                if (ApplyContext.Current.RenameInfo.IsPreview)
                {
                    char[] chars = new char[200];
                    int read = sr.Read(chars, 0, 200);

                    StringBuilder sb = new StringBuilder(200);
                    sb.Append(chars, 0, read);

                    return sb.ToString();
                }
                else return sr.ReadToEnd();
			}
		}

		public override object GetInitialValue(string PropertyKey)
		{
			if (mOrgText == null) mOrgText = ReadText(true);
			return mOrgText;
		}

		public override object GetValue(string PropertyKey)
		{
			if (mCurText == null) mCurText = (string)GetInitialValue(PropertyKey);
			return mCurText;
		}

		public override void SetValue(string PropertyKey, object Value)
		{
			mCurText = (string)Value;
		}

		public override void Apply()
		{
			// String == compares contents, so identical text skips the write.
			if (mCurText == mOrgText) return; // No change

			StreamWriter sw = new StreamWriter(mRI.FullPath, false, Encoding.Default);
			sw.Write(mCurText);

			sw.Close();
			// Clears the caches so later reads reflect the file as written.
			onInitValues();
		}

		/// <summary>
		/// Ignores OldVal and NewVal and compares the cached original with the current text.
		/// </summary>
		public override bool IsValueChanged(string PropertyKey, object OldVal, object NewVal)
		{
			return ((string)GetInitialValue(PropertyKey)) != ((string)GetValue(PropertyKey));
		}
	}
}
