/*
 * Declares the model import, sync and remove operations that the service layer drives, plus the
 * TL, TMDL and options-model variants. Each operation returns a ResultInfo or takes a caller-owned
 * error list. Import, Sync and SyncTMDL take a BackgroundWorker, so they are shaped to run inside
 * one. ResultInfo is written with its namespace so that the name resolves to the validation type
 * despite the other imported namespaces.
 */
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.StructureLocations;
using LormeNix.Common.BusinessEntities.Messengers.Requests;
using LormeNix.Foundation.Validation;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Projects.UI.OptionsModel;
using LormeNix.Projects.UI.TractGroups;
using System.ComponentModel;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public interface IModelImporter
    {
        /// <summary>
        /// structure is nullable here while Sync requires one. copyModelFilesOnly and moveModel are
        /// both required flags.
        /// </summary>
        Foundation.Validation.ResultInfo Import(string file, Structure? structure, OrderTransaction orderTransaction,
            IPricingEngine pricingEngine, string importPatternXML,
            BackgroundWorker worker, bool copyModelFilesOnly, bool moveModel);

        /// <summary>
        /// Returns the component items it produced and collects problems in the caller's errors
        /// list rather than in a ResultInfo. tlFileLocation may be null.
        /// </summary>
        IEnumerable<ComponentItem> ImportTL(Structure structure, OrderTransaction orderTransaction, Project project,
            IPricingEngine pricingEngine, string mmdlFileLocation,
            string? tlFileLocation, List<BrokenRule> errors);

        /// <summary>
        /// Both flags are required here. IImportSyncService.RemoveModelFromStructure exposes
        /// clearStructure as an optional nullable bool instead.
        /// </summary>
        Foundation.Validation.ResultInfo Remove(Structure structure, OrderTransaction orderTransaction,
            IPricingEngine pricingEngine, bool removeManualComponentItems, bool clearStructure);

        Foundation.Validation.ResultInfo Sync(Structure structure, OrderTransaction orderTransaction,
            IPricingEngine pricingEngine, string importPatternXML, BackgroundWorker worker);

        /// <summary>
        /// Returns nothing, so the errors list is the only channel for problems.
        /// </summary>
        void SyncTL(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine,
            string mmdlFileLocation, List<BrokenRule> errors);

        IEnumerable<string> ReadAvailableTractGroups(string filename, OrderTransaction orderTransaction);

        IMultiModelInfo ReadElevationsFromOptionsModel(string filename, OrderTransaction orderTransaction);

        Foundation.Validation.ResultInfo ImportTMDL(ImportTractGroupArgs importTractGroupArgs, IEnumerable<string> specificFramingModels);

        /// <summary>
        /// Takes several structures and one file path, unlike Sync, which handles one structure.
        /// </summary>
        Foundation.Validation.ResultInfo SyncTMDL(List<Structure> structures, string filepath, IPricingEngine pricingEngine, BackgroundWorker worker);

        Foundation.Validation.ResultInfo ImportOptionsModel(IMultiModelInfo multiModelInfo, ReadOptionsModelArgs optionsModelArgs, Structure parentStructure);

        /// <summary>
        /// The parameter order differs from IModelFileReader.UpdateModelPathAndName: filepath comes
        /// before useTMDLExtension here. Positional callers must not assume the two signatures line
        /// up.
        /// </summary>
        void UpdateModelPathAndName(Structure structure, OrderTransaction orderTransaction, string? filepath = null, bool useTMDLExtension = false);
    }
}
