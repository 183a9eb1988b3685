using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// A structure's model taken from another structure (the projects shell, part 182): a linked
    /// structure's copy of its parent's model, a tract structure's model in its master's folder,
    /// and a structure replaced by another's contents.
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// Copies the link parent's model files into the structure's model (its stored model path,
        /// else the model folder its transaction gives it), keeping the parent's saved and synced
        /// times, and saves the structure with the parent's model times. A parent without a model
        /// file, or a copy that fails, breaks a rule and nothing is saved.
        /// </summary>
        public List<BrokenRule> CopyModel(Structure structure, Structure linkParent)
        {
            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            if (linkParent == null)
            {
                throw new ArgumentNullException(nameof(linkParent));
            }

            string sourceModelFile = linkParent.ModelId.HasValue ? ModelRetrievalAPI.GetModelPathByModelId(linkParent.ModelId.Value)?.FilePath : null;
            if (string.IsNullOrWhiteSpace(sourceModelFile) || !File.Exists(sourceModelFile))
            {
                return new List<BrokenRule> { new BrokenRule("The structure " + linkParent.Reference + " has no model file to copy.") };
            }

            if (!structure.ModelId.HasValue)
            {
                structure.ModelId = Guid.NewGuid();
            }

            string targetModelFile = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value)?.FilePath;
            if (string.IsNullOrWhiteSpace(targetModelFile))
            {
                OrderTransaction orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId, structure.TransactionsDbId);
                targetModelFile = GenerateStructureFolderPath(structure, orderTransaction, GetProject(orderTransaction), FolderType.StructureModel, false)?.FilePath;
            }

            if (string.IsNullOrWhiteSpace(targetModelFile)
                || !CopyModelFiles(sourceModelFile, targetModelFile, structure.ModelId.Value, linkParent.ModelSyncDateTime, linkParent.ModelSavedDateTime, true, null, nameof(CopyModel)))
            {
                return new List<BrokenRule> { new BrokenRule("The model of " + linkParent.Reference + " could not be copied to " + structure.Reference + ".") };
            }

            structure.ModelSavedDateTime = linkParent.ModelSavedDateTime;
            return Update(structure);
        }

        /// <summary>
        /// Makes the structure a tract structure of the master with the given database id: its
        /// model is the model file chosen in the master's model folder (given back in
        /// <paramref name="modelPath"/>, and stored as the path of the structure's model), and the
        /// structure, which follows the master from then on, is saved.
        /// </summary>
        public List<BrokenRule> SetTractModel(OrderTransaction orderTransaction, Structure structure, long masterDbId, string masterPath, string selectedModel, out DirectoryPath modelPath)
        {
            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            modelPath = null;
            if (string.IsNullOrWhiteSpace(masterPath) || string.IsNullOrWhiteSpace(selectedModel) || !File.Exists(Path.Combine(masterPath, selectedModel)))
            {
                return new List<BrokenRule> { new BrokenRule("The tract master's model " + selectedModel + " is not in " + masterPath + ".") };
            }

            modelPath = new DirectoryPath(masterPath, string.Empty, selectedModel);
            if (!structure.ModelId.HasValue)
            {
                structure.ModelId = Guid.NewGuid();
            }

            ModelRetrievalAPI.UpdateModelPath(new Model(structure.ModelId.Value, modelPath));
            structure.TractMasterStructuresDbId = masterDbId;
            return Update(structure);
        }

        /// <summary>
        /// Saves a structure whose contents were replaced by another structure's (the caller has
        /// moved the items, sets and groups over): the source's model files are copied into the
        /// structure's model, then its transaction is saved. This build keeps no fabrication or shop
        /// drawing comments apart from the structure's notes, so mergeFabAndShopDrawingComments has
        /// nothing more to merge.
        /// </summary>
        public List<BrokenRule> SaveMergedStructureChanges(Structure structure, OrderTransaction orderTransaction, Project project, Structure sourceStructure,
            bool mergeFabAndShopDrawingComments, IDictionary<Guid, Guid> idMap)
        {
            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            if (orderTransaction == null)
            {
                throw new ArgumentNullException(nameof(orderTransaction));
            }

            string sourceModelFile = sourceStructure?.ModelId == null ? null : ModelRetrievalAPI.GetModelPathByModelId(sourceStructure.ModelId.Value)?.FilePath;
            string targetModelFile = structure.ModelId == null ? null : ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value)?.FilePath;
            if (!string.IsNullOrWhiteSpace(sourceModelFile) && File.Exists(sourceModelFile) && !string.IsNullOrWhiteSpace(targetModelFile))
            {
                CopyModelFiles(sourceModelFile, targetModelFile, structure.ModelId.Value, sourceStructure.ModelSyncDateTime, sourceStructure.ModelSavedDateTime, true, null,
                    nameof(SaveMergedStructureChanges));
            }

            return ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Update(orderTransaction);
        }
    }

    public partial interface IStructureManagerBC
    {
        List<BrokenRule> CopyModel(Structure structure, Structure linkParent);

        List<BrokenRule> SetTractModel(OrderTransaction orderTransaction, Structure structure, long masterDbId, string masterPath, string selectedModel, out DirectoryPath modelPath);
    }
}
