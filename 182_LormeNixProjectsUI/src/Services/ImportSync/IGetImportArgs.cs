using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Financials;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    /// <summary>
    /// Collects the user's choices before an import starts. Each method returns first whether the
    /// user confirmed the dialog, and callers ignore the other values when it is false.
    /// </summary>
    public interface IGetImportArgs
    {
        (bool ok, ImportModelArgs importModelArgs) GetImportModelArgs(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Facility facility, System.Guid shellId);
        (bool ok, IEnumerable<string> truss) GetImportTrussArgs(string folderPath);
        (bool ok, string mModFileName, string tlsFileName) GetImportTLArgs(Structure structure);
    }
}
