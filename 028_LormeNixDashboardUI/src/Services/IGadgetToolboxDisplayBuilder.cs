/*
 * Turns a QueryModel into a sequence of GadgetToolboxDisplayModel items for the gadget toolbox.
 */
namespace LormeNix.Dashboard.UI.Services
{
    using Common.BusinessEntities.FilterConfiguration;
    using LormeNix.Dashboard.UI.Docking;
    using System.Collections.Generic;

    public interface IGadgetToolboxDisplayBuilder
    {
        IEnumerable<GadgetToolboxDisplayModel> Build(QueryModel queryModel);
    }
}
