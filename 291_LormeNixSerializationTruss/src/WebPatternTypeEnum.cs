namespace LormeNix.Serialization.Truss
{
    public enum WebPatternTypeEnum
    {
        /// <summary>
        /// Spaced by 10 so patterns can be added between existing ones.
        /// </summary>
        Warren = 10,
        KWeb = 20,
        PosiStrut = 30, /* Changed to 30 to make room for additional patterns between 20 and 30. */
        Howe = 40
    }
}
