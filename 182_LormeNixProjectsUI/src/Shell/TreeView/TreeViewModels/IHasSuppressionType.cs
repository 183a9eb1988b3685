/*
 * Exposes a read-only feature suppression type for a tree view model.
 */
using LormeNix.Common.BusinessEntities.FeatureSuppression;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public interface IHasSuppressionType
    {
        FeatureSuppressionTypes SuppressionType { get; }
    }
}
