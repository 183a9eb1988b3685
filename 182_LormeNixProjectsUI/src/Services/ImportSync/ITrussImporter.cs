/*
 * Declares listing the trusses in a model and importing manual trusses, either one at a time, from
 * a TrussFileProvider, or during a sync. ImportManualTruss is the per-truss step. Its ref flags
 * let the caller carry the user's duplicate and overwrite answers from one truss to the next, and
 * it adds to the caller's importedItems and errors lists.
 */
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Validation.Validators.Engines;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.SortEngine.Bundling.Contracts;
using LormeNix.TrussBase;
using System.ComponentModel;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public interface ITrussImporter
    {
        /// <summary>
        /// includePath and mmdlFile are optional, defaulting to false and the empty string.
        /// </summary>
        List<string> GetListOfAllModelTrusses(IFramingModel framingModel, bool includePath = false, string mmdlFile = "");
        List<string> GetModelTrusses(Structure structure, bool useAlternateDesignPath);

        /// <summary>
        /// trussQuantity is nullable, so the caller may leave the count unset.
        /// suppressDuplicateWarnings and overwriteAllManualTrusses are passed by ref, so changes
        /// made during one call are seen by the caller and by the next call. The latter is a
        /// nullable bool, which gives it three states.
        /// </summary>
        void ImportManualTruss(ITruss truss, int? trussQuantity, IItemContainer parent, Structure structure,
            IPricingEngine pricingEngine, bool isUpdateDesign, BrokenRule readingTrussError, List<BrokenRule> errors,
            ref bool suppressDuplicateWarnings, ref bool? overwriteAllManualTrusses, List<string> modelTrusses, List<ComponentItem> importedItems);

        /// <summary>
        /// worker is nullable, so this can run without a BackgroundWorker. Imported items are
        /// returned, and problems go into errors.
        /// </summary>
        List<ComponentItem> ImportManualTrusses(TrussFileProvider trussFileProvider, IItemContainer parent, Structure structure, OrderTransaction order,
            IPricingEngine pricingEngine, bool isUpdateDesign, BackgroundWorker? worker, List<BrokenRule> errors);

        /// <summary>
        /// Returns plain Item values rather than ComponentItem, and reads from a single filePath.
        /// </summary>
        List<Item> ImportManualTrussesDuringSync(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine,
            StructureModel structureModel, string filePath);
    }
}
