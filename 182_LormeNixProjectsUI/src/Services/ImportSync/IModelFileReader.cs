/*
 * Declares reads of model files for import, sync, single trusses, site-specific options and
 * multi-model TMDL or options files. It also declares updating the structure's stored model path
 * and name. Import and sync reads return IModelInfo. Multi-model reads return IMultiModelInfo, and
 * a single truss read returns ITruss.
 */
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.TrussBase;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public interface IModelFileReader
    {
        /// <summary>
        /// This overload takes its import pattern from the caller, and copyModelFilesOnly is
        /// required. The overload below takes neither.
        /// </summary>
        IModelInfo ReadModelFileForImport(string file, Structure structure, OrderTransaction orderTransaction,
            bool copyModelFilesOnly, string importPatternXML);

        /// <summary>
        /// Reads another model file into the structure by the structure's own import pattern;
        /// with retainReferenceAndLinkedModel the structure keeps its stored model name and path.
        /// </summary>
        IModelInfo ReadModelFileForImport(string file, Structure structure, OrderTransaction orderTransaction, bool retainReferenceAndLinkedModel);

        /// <summary>
        /// May return null, as the nullable result shows. It reports through out parameters the
        /// file it used and whether the read was canceled, and it takes a caller-owned brokenRules
        /// list. structure may be null, and importPatternXML is optional.
        /// </summary>
        IModelInfo? ReadModelFileForSync(OrderTransaction orderTransaction, Structure? structure, List<BrokenRule> brokenRules, out string file, out bool isCanceled, string importPatternXML = null);

        /// <summary>
        /// errorInfo is passed by ref, so the callee can replace the caller's BrokenRule and the
        /// caller should inspect it after the call.
        /// </summary>
        ITruss ReadTruss(string filepath, ref BrokenRule errorInfo);

        IModelSiteSpecificOptionsInfo ReadModelFileForSiteSpecifics(Structure structure, OrderTransaction orderTransaction);

        /// <summary>
        /// fileToCopy is optional and nullable; useTMDLExtension defaults to false.
        /// </summary>
        void UpdateModelPathAndName(Structure structure, OrderTransaction orderTransaction, bool useTMDLExtension = false, string? fileToCopy = null);

        /// <summary>
        /// Yields strings of the same type as the specificFramingModels sequence that
        /// ReadTMDLForImportOrSync takes.
        /// </summary>
        IEnumerable<string> ReadTMDLForAvaiableTractGroups(string filepath, OrderTransaction orderTransaction);

        IMultiModelInfo ReadTMDLForImportOrSync(string filepath, OrderTransaction orderTransaction, IEnumerable<string> specificFramingModels);

        IMultiModelInfo ReadElevationsFromOptionsModel(string filepath, OrderTransaction orderTransaction);
    }
}
