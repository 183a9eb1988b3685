/*
 * Declares the top-level entry points for importing a model into a structure, syncing a structure
 * to its model, removing the model, and importing trusses or TL files. Most operations come in
 * pairs: one takes the bare context (structure, order transaction, pricing engine, shell id), and
 * a Perform variant takes fully resolved inputs plus a RunWorkerCompletedEventHandler. That
 * handler type is the completion callback of System.ComponentModel's BackgroundWorker. The two
 * read-write audit properties are state held on the implementing instance.
 */
using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using System.ComponentModel;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public interface IImportSyncService
    {
        void SyncModelToStructure(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Guid shellId, RunWorkerCompletedEventHandler? onSyncCompleted = null);

        /// <summary>
        /// Settable, so the wrapper used for auditing belongs to the service instance and is shared
        /// by every call made on it.
        /// </summary>
        StructureWrapper AuditStructureWrapper { get; set; }

        AuditManager AuditManager { get; set; }

        void ImportModel(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Facility facility, Guid shellId);

        /// <summary>
        /// Takes the ImportModelArgs value that IGetImportArgs.GetImportModelArgs produces from the
        /// same structure, order, pricing engine, facility and shell id inputs that ImportModel
        /// takes. onImportCompleted may be omitted.
        /// </summary>
        void PerformModelImport(ImportModelArgs args, RunWorkerCompletedEventHandler onImportCompleted = null);

        void ManuallyImportTrusses(IItemContainer parent, Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Guid shellId, bool isUpdateDesign);

        /// <summary>
        /// isCancelEnabled and trussFileProvider are the inputs that ManuallyImportTrusses does not
        /// take. isUpdateDesign is optional here but required there.
        /// </summary>
        void PerformTrussImport(IItemContainer parent, Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Guid shellId, bool isCancelEnabled, TrussFileProvider trussFileProvider, RunWorkerCompletedEventHandler onImportCompleted, bool isUpdateDesign = false);

        void ImportTL(Structure structure, OrderTransaction orderTransaction, Project project, IPricingEngine pricingEngine, Guid shellId);

        /// <summary>
        /// The two file locations have the same shape as the file-name pair returned by
        /// IGetImportArgs.GetImportTLArgs.
        /// </summary>
        void PerformTLImport(Structure structure, OrderTransaction orderTransaction, Project project, IPricingEngine pricingEngine, string mmdlFileLocation, string tlFileLocation, Guid shellId, RunWorkerCompletedEventHandler onImportCompleted);

        /// <summary>
        /// clearStructure is a nullable bool, so callers can pass true, false, or leave it null;
        /// the null case is distinct from both explicit choices. The bool result reports the
        /// outcome to the caller.
        /// </summary>
        bool RemoveModelFromStructure(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Guid shellId, bool performManualAudit = false, bool removeManualComponentItems = false, bool? clearStructure = null);

        void RemoveModelInfoFromCommonPathStructure(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Guid shellId, string originalDirectory);
    }
}
