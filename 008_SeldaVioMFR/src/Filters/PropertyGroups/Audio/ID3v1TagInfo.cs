/*
 * Wraps a file's ID3v1 tag: it loads the tag if the file has one and takes field edits through the
 * base class. On apply it writes an ID3v1.1 tag, removes a tag that existed before, or does
 * nothing if there were no changes. Clone gives the copy its own tag object.
 */
using System;
using ID3Sharp;
using ID3Sharp.Frames;
using ID3Sharp.Exceptions;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
  public class ID3v1TagInfo : ID3TagInfo
  {
    public ID3v1TagInfo()
      : base()
    {
    }

    public ID3v1TagInfo(string pFilePath)
      : base(pFilePath)
    {
    }

    protected override void initTag(string pFileName)
    {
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
      // There is no fallback to raw frame IDs here, so any field the base class does not recognise
      // raises ArgumentException.
      if (!base.SetFieldValue(pFieldID, pValue))
        throw new System.ArgumentException("FieldID not recognized" + pFieldID);
      return true;
    }

    public override void ApplyChanges(string pFileName)
    {
      if (!mChanged)
        return;
      if (this.TagExist)
      {
        mTag.WriteTag(pFileName, ID3Versions.v1_1);
        mOriginalExist = true;
      }
      else
      {
        if (mOriginalExist) // Only remove the tag if it already existed
          ID3v1Tag.RemoveTag(pFileName);
      }
      // Clearing the flag makes a second call without further edits do nothing.
      mChanged = false;
    }

    protected override void createTag()
    {
      mTag = new ID3v1Tag();
      mChanged = true;
    }

    public override object Clone()
    {
      ID3v1TagInfo info = new ID3v1TagInfo();
      copyTo(info);
      return info;
    }

    protected override void copyTo(ID3TagInfo pTarget)
    {
      if (!(pTarget is ID3v1TagInfo))
        throw new ArgumentException();
      base.copyTo(pTarget);
      if (mTag != null)
        ((ID3v1TagInfo)pTarget).mTag = new ID3v1Tag(mTag);
    }
  }
}
