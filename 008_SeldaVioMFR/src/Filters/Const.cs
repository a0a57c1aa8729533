namespace SeldaVio.MFR.Filters
{
    public static class Constants
    {
        /// <summary>
        /// Folder of the filter icons named by FilterInfo's Image, relative to the program folder.
        /// </summary>
        public const string ICON_DIR = @"Icons\";
    }

    public enum FileDateType
    {
        CreationDate,
        LastWriteDate,
        LastAccessDate
    }

    /// <summary>
    /// Three-state value: Ignore is distinct from both Off and On.
    /// </summary>
    public enum AttrsFieldState
    {
        Off,
        On,
        Ignore
    }

    public enum LettersCaseStyle
    {
        Capitalize,
        UpperCase,
        LowerCase,
        SentenceCase,
        FirstLetterUp,
        ToggleCase,
        WeirdCase
    }

    public enum TimeUnit
    {
        Day,
        Hour,
        Minute,
        Second,
        Millisecond
    }
}
