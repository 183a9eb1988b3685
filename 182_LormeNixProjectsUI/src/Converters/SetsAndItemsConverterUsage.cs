/*
 * Two contexts for a sets-and-items converter: the project tree or recosting.
 */
namespace LormeNix.Projects.UI.Converters
{
    public enum SetsAndItemsConverterUsage
    {
        ProjectTree,
        Recosting
    }
}
