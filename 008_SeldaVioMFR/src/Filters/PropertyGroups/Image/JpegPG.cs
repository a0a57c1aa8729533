/*
 * Reads JPEG metadata once per init and serves values for keys of the form
 * "DirectoryType*tagNumber". JpegPGBase loads the metadata or records why it could not, and once
 * loading has failed it returns that exception for every request. Subclasses map a key to a value
 * through GetValueTemplate, and JpegPG passes the key straight to the EXIF lookup. String results
 * are flattened to a single line.
 */
using System;
using System.Collections.Generic;

using System.IO;
using com.drew.metadata;

namespace SeldaVio.MFR.Filters.PropertyGroups.Image
{
  public class JpegPG : JpegPGBase
  {
   protected override object GetValueTemplate(string pPropertyKey)
   {
     return this.GetExifValue(pPropertyKey);
   }
  }

  public abstract class JpegPGBase : SeldaVio.MFR.Props.PropertyGroup
  {
    private System.Exception mImageException;
    private com.drew.metadata.Metadata mMetadata;

    protected override void onInit()
    {
      mImageException = null;
      if(mRenameItem.IsFolder)
      {
        mImageException = new Exception("Jpeg data not valid for folders");
        return;
      }

      if(!IsValidExt())
      {
        mImageException = new Exception("Filename does not have a valid extension: .jpg, .jpeg, .jpe");
        return;
      }

      if(!mRenameItem.Exists)
      {
        mImageException = Props.PropertyGroup.RenameItemNotFoundException;
        return;
      }

      FileInfo file = new FileInfo(mRenameItem.FullPath);
      try
      {
        mMetadata = com.drew.imaging.jpg.JpegMetadataReader.ReadMetadata(file);
      }
      catch(Exception ex)
      {
        mImageException = ex;
      }
    }

    private bool IsValidExt()
    {
      string fileExt = Path.GetExtension(mRenameItem.FullPath).ToUpper();
      if(fileExt == ".JPG" || fileExt == ".JPEG" || fileExt == ".JPE")
        return true;
      return false;
    }

    public override void OnPreviewStarted()
    {
    }

    private bool Valid
    {
      get { return mImageException == null ? true : false; }
    }

    public override object GetInitialValue(string pPropertyKey)
    {
      if(pPropertyKey == null)
        throw new ArgumentNullException("Value");

      if(pPropertyKey == "Error" || !Valid)
        return mImageException;

      object val = GetValueTemplate(pPropertyKey);
      if(val is string)
      {
        // Line breaks become spaces and trailing spaces are dropped, so "a\r\nb \n" becomes "a b".
        val = ((string)val).Replace("\r\n"," ").Replace("\r"," ").Replace("\n"," ");
        val = ((string)val).TrimEnd(' ');
      }
      return val;
    }

    protected abstract object GetValueTemplate(string pPropertyKey); 

    protected object GetExifValue(string PropertyKey)
    {
      // For example, "GpsDirectory*2" selects the directory class named GpsDirectory and tag 2. A
      // key without exactly one "*" gives null, and a non-numeric tag part throws FormatException.
      string[] values = PropertyKey.Split('*');
      if(values.Length != 2) return null;
      string directoryName = values[0];
      int tagKey = Int32.Parse(values[1]);

      System.Collections.IEnumerator it = mMetadata.GetDirectoryIterator();
      while(it.MoveNext())
      {
        AbstractDirectory dir = (AbstractDirectory)it.Current;

        // Directories are matched by their short runtime type name, and only the first match is
        // consulted.
        string dirFullName = dir.GetType().Name;
                
        if(dirFullName != directoryName)
          continue;
        return dir.GetDescription(tagKey);
      }
      // Also null when the file has no directory of that type.
      return null;   
    }

    public override object GetValue(string PropertyKey)
    {
      return GetInitialValue(PropertyKey);
    }

    public override void SetValue(string PropertyKey,object Value)
    {
      throw new NotSupportedException();
    }

    public override void Apply() { }
  }
}
