using System;

using ID3Sharp;

namespace SeldaVio.MFR.Props.ID3
{
    public class ID3v1TagInfo : ID3TagInfo
    {
        // constructors
        public ID3v1TagInfo()
            : base()
        {
        }

        public ID3v1TagInfo(string pFilePath)
            : base(pFilePath)
        {
        }

        // overrided methods
        protected override void initTag(string pFileName)
        {
            // With no tag in the file, mTag stays null until a field is set.
            if (ID3v1Tag.HasTag(pFileName))
            {
                mTag = ID3v1Tag.ReadTag(pFileName);
                mOriginalExist = true;
            }
            else
            {
                mTag = null;
                mOriginalExist = false;
            }
        }

        public override bool SetFieldValue(string pFieldID, string pValue)
        {
            bool result = base.SetFieldValue(pFieldID, pValue);
            if (!result)
            {
                // ID3v1 has only the base fields, so an unknown field is an error instead of
                // falling through.
                throw new ArgumentException("FieldID not recognized" + pFieldID);
            }
            else
                return true;
        }


        /// <summary>
        /// Convenience method. Applies the changes
        /// to the file, if the chagnes have been made
        /// In addition, if the tag is set to not exist,
        /// then it will be removed.
        /// Note: this will change the timestamp of the file.
        /// </summary>
        /// <param name="pFileName"></param>
        public override void ApplyChanges(string pFileName)
        {
            if (!mChanged)
                return;

            if (TagExist)
            {
                // Always written as version 1.1, whatever version was read.
                mTag.WriteTag(pFileName, ID3Versions.V1_1);
                mOriginalExist = true;
            }
            else
            {
                // Remove the tag if it exists
                if (mOriginalExist)
                    ID3Sharp.ID3v1Tag.RemoveTag(pFileName);
            }

            // Cleared only after a successful write; if the write throws, the changes stay
            // pending.
            mChanged = false;
        }

        protected override void createTag()
        {
            mTag = new ID3v1Tag();
            mChanged = true;
        }

		/// <summary>
		/// Implement the cloning overidable methods
		/// </summary>
		/// <returns></returns>
		public override object Clone() 
		{
			ID3v1TagInfo newVersion = new ID3v1TagInfo();
			copyTo(newVersion);
			return newVersion;
		}

		protected override void copyTo(ID3TagInfo pTarget) 
		{
			if (!(pTarget is ID3v1TagInfo))
				throw new ArgumentException();

			base.copyTo(pTarget); // let the base class method do it's thing

			if (mTag != null) 
			{
				ID3v1TagInfo tag = (ID3v1TagInfo)pTarget;
				// The tag is copied, so changes to the clone do not reach the original.
				tag.mTag = new ID3v1Tag(mTag);
			}
		}
	}
}
