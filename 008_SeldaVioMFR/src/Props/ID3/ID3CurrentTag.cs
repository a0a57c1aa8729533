/*
 * Keeps edits to a file's ID3 version 1 and version 2 tags in two TagData buffers until Apply. It
 * sends reads, writes, deletions and change queries to one or both buffers, chosen by TagVersion.
 * Generic field names are translated to frame ids for version 2 only. Apply replays both buffers
 * onto an ID3OrgTag, version 1 first.
 */
namespace SeldaVio.MFR.Props.ID3
{
    public class ID3CurrentTag
    {
        private TagData mV1;
        private TagData mV2;

        public ID3CurrentTag(bool V1Exist, bool V2Exist)
        {
            this.mV1 = new TagData(V1Exist);
            this.mV2 = new TagData(V2Exist);
        }

        /// <summary>
        /// TagVersion.V1 and V2 read their own buffer. Any other version reads version 2 when that
        /// tag exists, and otherwise falls back to version 1 using the untranslated name.
        /// </summary>
        public string GetFieldValue(TagVersion TagVersion, string FieldID)
        {
            if (TagVersion == TagVersion.V1)
            {
                return this.mV1.GetFieldValue(FieldID);
            }
            // Version 1 stores fields under generic names such as Artist, while version 2 uses
            // frame ids, so the name is mapped only for the version 2 paths.
            string id = this.ReplaceLegacyField(FieldID);
            if (TagVersion == TagVersion.V2)
            {
                return this.mV2.GetFieldValue(id);
            }
            if (this.mV2.Exist)
            {
                return this.mV2.GetFieldValue(id);
            }
            if (this.mV1.Exist)
            {
                string fieldValue = this.mV1.GetFieldValue(FieldID);
                if (fieldValue == null)
                {
                    // A null from the version 1 buffer means that field has no pending value, so
                    // this marker string is returned instead of null.
                    return "@@MFR_Switch_V1";
                }
                return fieldValue;
            }
            // Neither tag exists, so there is no value to report.
            return string.Empty;
        }

        /// <summary>
        /// Clips values to version 1 field widths: a Comment over 28 characters is cut to 28, and
        /// an Artist, Title or Album over 30 is cut to 30. For example, a 29-character Title is
        /// kept whole, but a 29-character Comment loses its last character. Other fields and null
        /// values pass through unchanged.
        /// </summary>
        private static void TrimID3V1FieldValue(string FieldID, ref string Value)
        {
            if ((Value != null) && (Value.Length > 0x1c))
            {
                if (FieldID == "Comment")
                {
                    Value = Value.Substring(0, 0x1c);
                }
                else if (Value.Length > 30)
                {
                    if ((((FieldID == "Artist") || (FieldID == "Title")) || (FieldID == "Album")) && (Value.Length > 30))
                    {
                        Value = Value.Substring(0, 30);
                    }
                }
            }
        }

        public void SetFieldValue(TagVersion TagVersion, string FieldID, string Value)
        {
            if (TagVersion == TagVersion.V1)
            {
                TrimID3V1FieldValue(FieldID, ref Value);
                this.mV1.SetFieldValue(FieldID, Value);
            }
            else if (TagVersion == TagVersion.V2)
            {
                string id = this.ReplaceLegacyField(FieldID);
                this.mV2.SetFieldValue(id, Value);
            }
            else
            {
                // For any version other than V1 or V2, an existing version 1 tag is written first.
                if (this.mV1.Exist)
                {
                    this.SetFieldValue(TagVersion.V1, FieldID, Value);
                }
                // This condition reduces to version 1 existing without version 2. So version 2 is
                // written when it exists or when neither tag exists, and in the second case the
                // write creates it, because TagData.SetFieldValue sets Exist.
                if (!this.mV2.Exist && (this.mV1.Exist || this.mV2.Exist))
                {
                    return;
                }
                this.SetFieldValue(TagVersion.V2, FieldID, Value);
            }
        }

        /// <summary>
        /// Only these seven generic names are mapped; any other name is returned as given.
        /// </summary>
        private string ReplaceLegacyField(string FieldID)
        {
            if (FieldID == "Artist")
            {
                return "FID_TPE1";
            }
            if (FieldID == "Title")
            {
                return "FID_TIT2";
            }
            if (FieldID == "Album")
            {
                return "FID_TALB";
            }
            if (FieldID == "Comment")
            {
                return "FID_COMM";
            }
            if (FieldID == "Year")
            {
                return "FID_TYER";
            }
            if (FieldID == "Genre")
            {
                return "FID_TCON";
            }
            if (FieldID == "Track")
            {
                return "FID_TRCK";
            }
            return FieldID;
        }

        public void Reset(bool V1Exist, bool V2Exist)
        {
            this.mV1.Reset(V1Exist);
            this.mV2.Reset(V2Exist);
        }

        /// <summary>
        /// TagVersion.All deletes both buffers.
        /// </summary>
        public void DeleteTag(TagVersion TagVersion)
        {
            if ((TagVersion == TagVersion.V1) || (TagVersion == TagVersion.All))
            {
                this.mV1.Delete();
            }
            if ((TagVersion == TagVersion.V2) || (TagVersion == TagVersion.All))
            {
                this.mV2.Delete();
            }
        }

        public bool IsTagExist(TagVersion TagVersion)
        {
            if (TagVersion == TagVersion.V1)
            {
                return this.mV1.Exist;
            }
            if (TagVersion == TagVersion.V2)
            {
                return this.mV2.Exist;
            }
            return (this.mV1.Exist || this.mV2.Exist);
        }

        public bool IsTagChanged(TagVersion TagVersion)
        {
            if (TagVersion == TagVersion.V1)
            {
                return this.mV1.Changed;
            }
            if (TagVersion == TagVersion.V2)
            {
                return this.mV2.Changed;
            }
            return (this.mV1.Changed || this.mV2.Changed);
        }

        /// <summary>
        /// Version 1 is applied before version 2, and a buffer with no changes does nothing.
        /// </summary>
        public void Apply(ID3OrgTag OrgTag)
        {
            this.mV1.Apply(TagVersion.V1, OrgTag);
            this.mV2.Apply(TagVersion.V2, OrgTag);
        }
    }
}
