/*
 * Base for format parts that insert an ID3 tag field into a name. Its only setting is which tag
 * version to read, kept in the format string as the initial, a colon and the version number.
 */
using System;
using System.Windows.Forms;
using SeldaVio.MFR.Filters;
using ID3Sharp;

namespace SeldaVio.MFR.Format {
	public abstract class ID3FieldFP : Fp {
		public ID3Version VersionToUse;
		protected readonly String FieldID;

		protected override Control CreateEditor() {
			return new ID3FieldFPEditor(this);
		}

		private void InitializeValues() {
			VersionToUse = ID3Version.Default;
		}

		public override String GetFormatString() {
			return String.Format("{0}:{1}", Info.Initial, (int)VersionToUse);
		}

		public override void SetFormatString(String Text) {
			var fsr = new FormatStringReader(Text);
			if(fsr.IsInitialOnly(Info.Initial)) {
				InitializeValues();
				return;
			}

			fsr.ReadInitial(Info.Initial);
			int t = fsr.ReadNumericParam("id3-tag-version", 0, 2);
			VersionToUse = (ID3Version)t;
		}

		/// <summary>
		/// V1 reads the "ID3v1" group, V2 reads "ID3v2", and any other version reads "ID3". A
		/// missing value yields null rather than text.
		/// </summary>
		protected String getID3Field(String pFieldID) {
			if (VersionToUse == ID3Version.V1) {
				return getID3Field("ID3v1", pFieldID);
			}
			if(VersionToUse == ID3Version.V2) {
				return getID3Field("ID3v2", pFieldID);
			}
			return getID3Field("ID3", pFieldID);
		}

		private String getID3Field(String pGroupId, String pFieldID) {
			var o = FilterApplyContext.GetPropertyValue(pGroupId, pFieldID);
			if(o == null)
				return null;

			return o.ToString();
		}
	}
}
