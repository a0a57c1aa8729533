using System.IO;
using SeldaVio.MFR.Apply;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Fille
{
	public class ContentsPG : PropertyGroup
	{
		private string mOrgText;
		private string mCurText;
		private System.Text.Encoding mEncoding = System.Text.Encoding.Default;
		protected override void onInit()
		{
			mOrgText = null;
			OnPreviewStarted();
		}
		public override void OnPreviewStarted()
		{
			// The original text is kept during preview so repeated previews do not reread the
			// file; outside preview it is read again.
			if (! ApplyContext.Current.RenameInfo.IsPreview)
			{
				mOrgText = null;
			}
			mCurText = null;
		}
		/// <summary>
		/// FirstCharsOnly is not read; the preview flag of the current context alone picks between
		/// the two modes.
		/// </summary>
		public string ReadText(bool FirstCharsOnly)
		{
			// Read entire file, unless we are previewing, in which case get first 200 chars.
			// If the file is too large it might be too slow to preview
			// On the other hand, we want the preview to show the entire file 
			// and not just the first N characters, so only apply this policy to the preview

			using (StreamReader sr = new StreamReader(mRenameItem.FullPath, System.Text.Encoding.Default))
			{
				sr.Peek();
				mEncoding = sr.CurrentEncoding;
				if (ApplyContext.Current.RenameInfo.IsPreview)
				{
					// In preview at most 200 characters are shown, for example 200 of a
					// 5000-character file.
					const int charlimit = 200;
					char[] buf = new char[charlimit];
					int res = sr.Read(buf, 0, charlimit);
					System.Text.StringBuilder sb = new System.Text.StringBuilder(charlimit);
					sb.Append(buf, 0, res);
					return sb.ToString();
				}
				else
				{
					return sr.ReadToEnd();
				}
			}
		}
		public override object GetInitialValue(string pPropertyKey)
		{
			if (mOrgText == null)
				mOrgText = ReadText(true);
			return mOrgText;
		}
		public override object GetValue(string PropertyKey)
		{
			if (mCurText == null)
				mCurText = (string) GetInitialValue(PropertyKey);
			return mCurText;
		}
		public override void SetValue(string PropertyKey, object Value)
		{
			mCurText = (string) Value;
		}
		/// <summary>
		/// Make changes permanent
		/// </summary>
		public override void Apply()
		{
			if (mCurText == mOrgText)
				return;

			// Overwrites the whole file using the encoding detected when it was read.
			StreamWriter sw = new StreamWriter(mRenameItem.FullPath, false, mEncoding);
			sw.Write(mCurText);
			sw.Close();
			// Resets both texts, so the next read loads what was just written.
			onInit();
		}
		public override bool IsValueChanged(string pPropertyKey, object OldVal, object NewVal)
		{
			// Both arguments are ignored; the comparison is between the stored original and
			// current text.
			return (string) GetInitialValue(pPropertyKey) != (string) GetValue(pPropertyKey);
		}
	}
}
