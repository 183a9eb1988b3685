/*
 * Declares reading elevations from an options model file; the completion handler can be left out.
 */
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using System.ComponentModel;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public interface IOptionsModelService
    {
        void ReadElevationsFromOptionsModel(string filepath, OrderTransaction orderTransaction, IPricingEngine pricingEngine, RunWorkerCompletedEventHandler onReadCompleted = null);
    }
}
