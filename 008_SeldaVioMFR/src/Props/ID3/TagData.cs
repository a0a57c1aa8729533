/*
 * Buffers pending changes to one tag version: whether the tag should exist, whether it was
 * deleted, and a table of edited field values keyed by field id. ID3CurrentTag reads and writes
 * it, and Apply replays the buffered state onto an ID3OrgTag.
 */
using System;
using System.Collections;

namespace SeldaVio.MFR.Props.ID3
{
    internal class TagData
    {
        private bool mExist = false;
        private bool mDeleted = false;
        /// <summary>
        /// Holds only edited fields; the Hashtable indexer yields null for a missing key, which
        /// means the field is untouched.
        /// </summary>
        protected Hashtable mFields = null;

        public TagData(bool Exist)
        {
            mFields = new Hashtable();
            this.Reset(Exist);
        }

        public void Reset(bool Exist)
        {
            mExist = Exist;
            mDeleted = false;
			mFields.Clear();
        }

        public void Delete()
        {
            // Reset clears mDeleted, so the flag must be set after it.
            this.Reset(false);
            mDeleted = true;
        }

        /// <summary>
        /// Returns empty when the tag is absent, or when it was deleted and the field has no new
        /// value. Returns null when the field simply has no pending edit.
        /// </summary>
        public string GetFieldValue(string FieldID)
		{
            if (!Exist)
            {
                return string.Empty;
            }
            string MyValue = (string)mFields[FieldID];
            if (MyValue != null)
            {
                return MyValue;
            }
            if (mDeleted)
            {
                return string.Empty;
            }
			return null;
		}

        public void SetFieldValue(string FieldID, string Value)
		{
			if (Value == null)
				throw new ArgumentNullException("Value");

			// a little workaround for "empty" track & year - usually people prefer to see empty fileds instead of '0'
			if (Value == "0")
			{
				if((FieldID == "Track") || (FieldID == "FID_TRCK") || (FieldID == "Year") || (FieldID == "FID_TYER"))
				{
					Value = string.Empty; 
				}
			}

			// Values are trimmed, so an all-blank value is stored as empty. Setting Exist clears
			// the table only if the tag did not already exist.
			Value = Value.Trim();
			this.Exist = true;
			mFields[FieldID] = Value;
		}

		public bool Exist
		{
			get
			{
				return mExist;
			}

			set
			{
				// Only a real change of state discards the edited fields.
				if (value == mExist)
					return;

				mExist = value;
				mFields.Clear();
			}
		}

		public bool Changed
		{
			get
			{
				return (mDeleted) || (mFields.Count > 0);
			}
		}

        public void Apply(TagVersion AsVer, ID3OrgTag OrgTag)
        {
			if (!this.Changed)
				return;

            // Deletion is sent before creation, so a tag that was deleted and then written is
            // removed and recreated before its fields are set.
            if (mDeleted)
            {
                OrgTag.DeleteTag(AsVer);
            }

            if (mExist)
            {
                OrgTag.CreateTag(AsVer);
            }

            foreach (string FieldID in mFields.Keys)
            {
                OrgTag.SetFieldValue(AsVer, FieldID, (string)mFields[FieldID]);
            }
        }

    }
}
