/*
 * Presents one merged view of a file's ID3 data by passing every read and write to the "ID3v1" and
 * "ID3v2" property groups of the same rename item. Reads take the v2 field when a v2 tag exists
 * and fall back to v1 otherwise. Writes go to each tag that exists, or to v2 alone when neither
 * exists.
 */
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
  public class DefaultID3PG : SeldaVio.MFR.Props.PropertyGroup
  {
    protected override void onInit()
    {
    }

    /// <summary>
    /// Reads the unpreviewed state, so both the tag-existence check and the field value come from
    /// before any pending edits; GetValue reads the preview state the same way.
    /// </summary>
    public override object GetInitialValue(string pPropertyKey)
    {
      return getValue(pPropertyKey, false);
    }

    public override object GetValue(string pPropertyKey)
    {
      return getValue(pPropertyKey, true);
    }

    public override void SetValue(string pPropertyKey, object pValue)
    {
      // Existence is checked in preview state, so a tag created or removed by an earlier pending
      // edit decides where this value goes; when both tags exist, both receive the value.
      bool isTag1Exist = isTagExist("ID3v1", true);
      bool isTag2Exist = isTagExist("ID3v2", true);
      if (isTag1Exist)
      {
        base.mRenameItem.GetPropStatus("ID3v1", pPropertyKey).SetValue(pValue);
      }

      if (isTag2Exist || !isTag1Exist) // if neither tag exists, add the information to tag2 (which is the more comprehensive tag)
      {
        base.mRenameItem.GetPropStatus("ID3v2", pPropertyKey).SetValue(pValue);
      }
    }

    public override void Apply()
    {
    }

    private object getPropertyValue(string pGroupID, string pField, bool pPreview)
    {
      PropStatus pStatus = (PropStatus)base.mRenameItem.GetPropStatus(pGroupID, pField);
      return pStatus.GetValue(pPreview);
    }

    private bool isTagExist(string pGroupID, bool pPreview)
    {
      return (bool)getPropertyValue(pGroupID, "Exist", pPreview);
    }

    private object getValue(string pField, bool pPreview)
    {
      if (isTagExist("ID3v2", pPreview))
      {
        return getPropertyValue("ID3v2", pField, pPreview);
      }
      else
      {
        return getPropertyValue("ID3v1", pField, pPreview);
      }
    }
  }
}
