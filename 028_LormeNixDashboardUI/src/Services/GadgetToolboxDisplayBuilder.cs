/*
 * Turns a query model into one toolbox display entry for each of the analysis-builder, pick-list
 * and member-groups filter types it carries, in that order.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.UI.Docking;
using LormeNix.Common.UI.Shared;
using LormeNix.Dashboard.UI.Docking;


namespace LormeNix.Dashboard.UI.Services
{
    public class GadgetToolboxDisplayBuilder :  IGadgetToolboxDisplayBuilder
    {
        private readonly IEnumerable<FilterType> _validFilterTypes = new List<FilterType>
            {
                FilterType.AnalysisBuilder,
                FilterType.PickList,
                FilterType.MemberGroups
            };

        public IEnumerable<GadgetToolboxDisplayModel> Build(QueryModel queryModel)
        {
            foreach (FilterType filterType in _validFilterTypes)
            {
                // The filter type is tested as flags. For example, a model with PickList and
                // MemberGroups yields two entries. The entries are built lazily, and new ones are
                // created on each enumeration.
                if (queryModel.FilterType.HasFlag(filterType))
                {
                    yield return new GadgetToolboxDisplayModel(queryModel) { TreeViewFilterType = filterType };
                }
            }
        }
    }
}
