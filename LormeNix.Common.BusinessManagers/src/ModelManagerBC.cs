using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers
{
    /// <summary>
    /// The contract of <see cref="ModelManagerBC"/> as the projects screens (part 182) are handed it.
    /// </summary>
    public interface IModelManagerBC
    {
        Model Get(Guid id = default(Guid), long? databaseId = null);

        Model Get(Guid id, long? databaseId, bool safe);

        List<BrokenRule> Update(Model entity);
    }

    /// <summary>
    /// The manager controller of the stored models (their files through <c>ModelBC</c>).
    /// </summary>
    public class ModelManagerBC : RootEntityManagerBC<Model, ModelManagerBC>, IModelManagerBC
    {
        /// <summary>
        /// A model holds no child entities: it is realized as read.
        /// </summary>
        protected override bool Realize(Model entity)
        {
            return true;
        }
    }
}
