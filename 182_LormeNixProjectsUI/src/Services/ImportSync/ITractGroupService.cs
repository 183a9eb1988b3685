/*
 * Declares reading the tract group names available in a file and running a tract group import. The
 * import takes the caller's tract group option data and a delivery and production flag, and
 * reports completion through a RunWorkerCompletedEventHandler.
 */
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.StructureLocations;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Projects.UI.TractGroups;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public interface ITractGroupService
    {
        /// <summary>
        /// Returns the names directly and also accepts an optional completion handler, which may be
        /// null.
        /// </summary>
        IEnumerable<string> ReadAvailableTractGroups(string filepath, OrderTransaction orderTransaction, RunWorkerCompletedEventHandler onReadCompleted = null);

        /// <summary>
        /// tractGroupData is an ObservableCollection, so the collection type carries change
        /// notification. onImportCompleted has no default here.
        /// </summary>
        void PerformTractGroupImport(string filepath, OrderTransaction orderTransaction, IPricingEngine pricingEngine, 
                                     ObservableCollection<TractGroupOptionDefinition> tractGroupData, 
                                     bool includeDeliveryProduction, RunWorkerCompletedEventHandler onImportCompleted);
        
    }
}
