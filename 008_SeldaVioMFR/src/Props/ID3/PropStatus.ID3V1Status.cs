/*
 * ID3v2PG is an Id3PG whose tag info is an ID3v2TagInfo for the given full name.
 */
namespace SeldaVio.MFR.Props.ID3
{
    public class ID3v2PG : Id3PG
    {
        protected override ID3TagInfo createTagInfo(string pFullName)
        {
            return new ID3v2TagInfo(pFullName);
        }
    }  
}
