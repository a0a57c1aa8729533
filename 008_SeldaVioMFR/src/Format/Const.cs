/*
 * Choices for formatting: which file date to use, how leading zeros are added, and which size unit
 * to show.
 */
namespace SeldaVio.MFR.Format
{
    public enum DateType
    {
        Creation,
        LastWrite,
        LastAccess,
        PictureTaken
    }

    public enum LeadingZerosMode
    {
        None,
        Auto,
        Custom
    }

    public enum SizeMeasuringUnit
    {
        Auto,
        B,
        KB,
        MB,
        GB,
        TB
    }
}
