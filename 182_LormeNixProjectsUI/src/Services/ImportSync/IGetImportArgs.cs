using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Financials;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    /// <summary>
    /// Collects the user's choices before an import starts. Each method returns a canceled flag
    /// first, and callers should ignore the other values when it is true.
    /// </summary>
    public interface IGetImportArgs
    {
        (bool canceled, ImportModelArgs args) GetImportModelArgs(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Facility facility, System.Guid shellId);
        (bool canceled, IEnumerable<string> modelTrusses) GetImportTrussArgs(string folderPath);
        (bool canceled, string tlFilepath, string? mmdlFilepath) GetImportTLArgs(Structure structure);
    }
}
