/*
 * Chooses whether validation runs on source, dependency, or both sides.
 */
namespace LormeNix.Foundation.UI.Validation
{
    public enum DependencyValidationType
    {
        SourceSide,
        DependencySide,
        BothSides
    }
}
