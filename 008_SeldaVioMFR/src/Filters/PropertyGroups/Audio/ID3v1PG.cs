/*
 * Hands Id3PG an ID3v1TagInfo reader; Id3PG does all the reading, editing and applying.
 */
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
    /// <summary>
    /// ID3 версии 1
    /// </summary>
    public class ID3v1PG : Id3PG
    {
        protected override ID3TagInfo createTagInfo(string pFullName)
        {
            return new ID3v1TagInfo(pFullName);
        }
    }
}
