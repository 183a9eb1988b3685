using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessLogic;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers
{
    public partial class ModelRetrievalAPI
    {
        /// <summary>
        /// The stored path of the model owned by the structure with this database id, with the
        /// model's id (part 020's open of a management job keeps both). When no model is stored the
        /// path is null and modelId is left as it was.
        /// </summary>
        public static DirectoryPath GetModelPathByOwnerId(long ownerId, ref Guid modelId)
        {
            var pathAndModelId = TransactionManager.DefaultInstance.ExecuteCustomFunction<Tuple<DirectoryPath, Guid>, Model>(
                ModelBC.CustomFunction.GetModelPathByOwnerId, ownerId);
            if (pathAndModelId == null)
            {
                return null;
            }

            modelId = pathAndModelId.Item2;
            return pathAndModelId.Item1;
        }
    }
}
