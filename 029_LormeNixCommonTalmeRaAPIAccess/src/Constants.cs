namespace LormeNix.Common.TalmeRaAPIAccess
{
    /// <summary>
    /// The punctuation the cloud (TalmeRa) callers put between the parts of file names, paths and
    /// messages (part 020's TalmeRaCommandHandler).
    /// </summary>
    public static class Constants
    {
        public const string EmptyString = "";
        public const string Space = " ";
        public const string BackSlash = "\\";
        public const string UnderScore = "_";
        public const string QuestionMark = "?";
    }
}
