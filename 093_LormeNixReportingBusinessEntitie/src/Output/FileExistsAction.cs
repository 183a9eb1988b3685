/*
 * What to do when an output file already exists: overwrite, fail or append.
 */
namespace LormeNix.Reporting.BusinessEntities.Output
{
    public enum FileExistsAction
    {
        OverwriteTheExistingFile,
        FailTheProcessingOfTheReport,
        AppendTheNewData
    }
}
