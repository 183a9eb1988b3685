namespace LormeNix.Reporting.Services.DeliveryService.Helper
{
    /// <summary>
    /// Fields for simbol substitution in delivery operation
    /// </summary>
    internal enum DeliverySymbolField : int
    {
        FileName,
        FilePath,
        CommandLine,
        EmailAddress,
        EmailSubject,
        EmailBody
    }
}
