using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessLogic;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers
{
    /// <summary>
    /// Where a stored model's files are, by its owner's database id or by its id; the projects
    /// screens (part 182) are handed it by their container.
    /// </summary>
    public interface IModelRetrievalAPI
    {
        DirectoryPath GetModelPath(long ownerId);

        DirectoryPath GetModelPath(Guid modelId);
    }

    /// <summary>
    /// Where the stored model files are, read through the model controller's functions.
    /// </summary>
    public partial class ModelRetrievalAPI : IModelRetrievalAPI
    {
        public DirectoryPath GetModelPath(long ownerId) => GetModelPathByOwnerId(ownerId);

        public DirectoryPath GetModelPath(Guid modelId) => GetModelPathByModelId(modelId);

        /// <summary>
        /// The stored path of the model owned by the structure with this database id.
        /// </summary>
        public static DirectoryPath GetModelPathByOwnerId(long ownerId)
        {
            var pathAndModelId = TransactionManager.DefaultInstance.ExecuteCustomFunction<Tuple<DirectoryPath, Guid>, Model>(
                ModelBC.CustomFunction.GetModelPathByOwnerId, ownerId);
            return pathAndModelId?.Item1;
        }

        /// <summary>
        /// The stored path of the model with this id.
        /// </summary>
        public static DirectoryPath GetModelPathByModelId(Guid modelId)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<DirectoryPath, Model>(
                ModelBC.CustomFunction.GetModelPathByModelId, modelId);
        }

        /// <summary>
        /// Stores the model's new path (the model sync's rename, part 182), through the model
        /// controller's function (part 122's DAC, to its stored procedure).
        /// </summary>
        public static void UpdateModelPath(Model model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            TransactionManager.DefaultInstance.ExecuteCustomFunction(ModelBC.CustomFunction.UpdateModelPath, typeof(Model), model);
        }
    }
}
