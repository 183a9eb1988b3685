namespace LormeNix.Reporting.RawDataAccess.EntityTranslations
{
    /// <summary>
    /// Whose translation values are meant: the supplier's (LormeNix), the operating company's, or
    /// any owner's.
    /// </summary>
    public enum TranslationOwnerType
    {
        None,
        LormeNix,
        OperatingCompany,
        Any,
    }
}
