/*
 * Loads JPEG metadata for the current item and answers property requests from it, leaving
 * subclasses to map keys to values in GetValueTemplate. onInitValues must run first: it rejects
 * folders, non-JPEG extensions and missing files, then reads the metadata, storing any failure in
 * mImageException. While that exception is set, GetInitialValue returns it instead of values;
 * otherwise it post-processes the subclass result. GetExifValue lets subclasses read a tag
 * description by directory type name.
 */
using System;
using System.Collections.Generic;
using com.drew.imaging.jpg;
using com.drew.metadata;
using com.drew.metadata.exif;
using System.IO;
using System.Collections;

namespace SeldaVio.MFR.Props
{
    public abstract class JpegPGBase : PropertyGroup
    {
        #region Variables
        private Exception mImageException;
        private Metadata mMetadata;
        #endregion
        #region Initialization
        protected override void onInitValues()
        {
            // Reset before the checks so an item that loads fine is not reported with an earlier
            // item's error.
            mImageException = null;
            if (mRI.IsFolder)
            {
                mImageException = new Exception("Jpeg data not valid for folders");
                return;
            }
            if (!IsValidExt())
            {
                mImageException = new Exception("Filename does not have a valid extension: .jpg, .jpeg, .jpe");
                return;
            }

            if (!mRI.Exists)
            {
                mImageException = RenameItemNotFoundException;
                return;
            }
            FileInfo fi = new FileInfo(mRI.FullPath);
            try
            {
                mMetadata = JpegMetadataReader.ReadMetadata(fi);
            }
            catch (Exception e)
            {
                // Reader exceptions are kept rather than thrown, so the failure surfaces as a
                // property value.
                mImageException = e;
            }
        }


        private bool IsValidExt()
        {
            // Upper-casing makes the check case-insensitive, so .Jpg and .jpeg both pass.
            string Ext = Path.GetExtension(mRI.FullPath).ToUpper();
            if (Ext == ".JPG" || Ext == ".JPEG" || Ext == ".JPE")
                return true;
            return false;
        }
        public override void OnPreviewStarted()
        {
            
        }
        #endregion
        #region Info Access 
        private bool Valid
        {
            get
            {
                return mImageException == null;
            }
        }
        public override object GetInitialValue(string PropertyKey)
        {
            if (PropertyKey == null)
                throw new ArgumentNullException("Value");

            // The "Error" key returns the stored exception, which is null when loading succeeded.
            if (PropertyKey == "Error" || !Valid)
            {
                return mImageException;
            }

            object retVal = GetValueTemplate(PropertyKey);
            if ((retVal is string) && retVal != null)
            {
                // Multi-line descriptions are flattened to one line with trailing spaces removed;
                // non-string results pass through unchanged.
                retVal = ((string)retVal).Replace("\n", " ");
                retVal = ((string)retVal).TrimEnd(' ');
            }
            return retVal;
        }

        protected abstract object GetValueTemplate(string pPropertyKey);

        protected object GetExifValue(string PropertyKey)
        {
            // Keys have the form DirectoryTypeName*TagNumber, e.g. "GpsDirectory*2"; any other
            // number of '*' parts returns null, and a non-numeric tag part makes int.Parse throw.
            string[] values = PropertyKey.Split('*');
            if (values.Length != 2)
                return null;
            string DirName = values[0];
            int wantedDescTag = int.Parse(values[1]);
            IEnumerator enumerator = mMetadata.GetDirectoryIterator();
            while (enumerator.MoveNext())
            {
                AbstractDirectory curDir = (AbstractDirectory)enumerator.Current;
                // Directories are matched by their simple runtime type name, and only the first
                // match is consulted.
                if (curDir.GetType().Name != DirName)
                    continue;
                string desc = curDir.GetDescription(wantedDescTag);
                return desc;
            }
            return null;
        }
        
        public override object GetValue(string PropertyKey)
        {
            return GetInitialValue(PropertyKey);
        }
        public override void SetValue(string PropertyKey, object Value)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region Apply & Disapply
        public override void Apply()
        {
        }
        #endregion
    }
}
