/*
 * Kinds of content an import operation can target.
 */
namespace LormeNix.Reporting.ViewModel
{
    public enum ImportContext
    {
        ReportDefinition,
        ReportBlocks,
        OutputSchemes,
        ReportTranslations
    }
}
