/*
 * Declares the creation and copying operations for projects, order transactions and structures.
 * Every method returns a ResultInfo. Each method that produces a new transaction or structure
 * hands it back through an out parameter. C# requires an out value to be assigned before a normal
 * return, so it is set even when the ResultInfo reports a problem, though it may then hold a
 * default. The AuditManager and AuditCopyOperationWrapper properties are settable, so a caller can
 * supply its audit objects before starting a copy.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessEntities.Shared;

namespace LormeNix.Projects.UI.Services
{
	public interface IJobCreatorService
	{
		CopyOperationWrapper AuditCopyOperationWrapper { get; set; }
		AuditManager AuditManager { get; set; }
		/// <summary>
		/// The out transaction comes before the source project here. The other copy methods put
		/// their out parameters last.
		/// </summary>
		ResultInfo CopyNewProjectUsingDialog(out OrderTransaction newTransaction, Project originalProject);
		ResultInfo CopyStructureToNewTransaction(Structure structure, Project project, out Structure newStructure, out OrderTransaction newTransaction);
		ResultInfo CopyStructureToTransactionUsingDialog(Structure sourceStructure, OrderTransaction orderTransaction, Project project, out Structure newStructure);
		ResultInfo CopyTransactionToProjectUsingDialog(OrderTransaction orderTransaction, Project project, bool isMultiQuote, long? multiQuoteId, out OrderTransaction newTransaction);
		/// <summary>
		/// Administration here resolves under the enclosing LormeNix namespace, so the customer
		/// type is the Administration CompanyProfile and not a ProjectManagement entity.
		/// </summary>
		ResultInfo CreateNewOrderTransactionUsingDialog(Project project, Administration.BusinessEntities.InquiriesQuotesOrders.CompanyProfile customer, out OrderTransaction newTransaction);
		ResultInfo CreateNewOrderTransactionFromExportFileUsingDialog(Project project, Administration.BusinessEntities.InquiriesQuotesOrders.CompanyProfile customer, ImportExportDetails dataToImportDetails, out OrderTransaction newTransaction);
		ResultInfo CreateNewProjectUsingDialog(bool isTractProject, out OrderTransaction newTransaction);
		ResultInfo CreateNewProjectFromExportFileUsingDialog(ImportExportDetails dataToImportDetails, out OrderTransaction newTransaction);
		ResultInfo CreateNewStructureUsingDialog(OrderTransaction orderTransaction, out Structure newStructure);
	}
}
