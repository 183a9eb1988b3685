/*
 * Wraps a QueryModel for the gadget toolbox, exposing its name and description plus a tree view
 * filter type that raises change notifications.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Dashboard.UI.Docking;

public class GadgetToolboxDisplayModel : ObservableObject
{
    private FilterType _treeViewFilterType;

    public GadgetToolboxDisplayModel(QueryModel queryModel)
    {
        this.QueryModel = queryModel;
    }

    public QueryModel QueryModel { get; }
    /// <summary>
    /// The cast requires QueryModel to be a Query at runtime, or reading Name throws
    /// InvalidCastException.
    /// </summary>
    public string Name => ((Query)QueryModel).Name;
    public string Description => QueryModel.Description;
    public FilterType TreeViewFilterType { get => _treeViewFilterType; set => SetProperty(ref _treeViewFilterType, value); }
}
