/*
 * Hands Id3PG an ID3v2TagInfo reader; Id3PG does all the reading, editing and applying.
 */
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
    /// <summary>
    /// ID3 версии 2
    /// </summary>
    public class ID3v2PG : Id3PG
    {
        protected override ID3TagInfo createTagInfo(string pFullName)
        {
            return new ID3v2TagInfo(pFullName);
        }
    }
}
